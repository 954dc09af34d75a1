/*
 * Holds one slot's item id, occupied flag and icon name. Refresh shows the icon as a sprite loaded
 * from Resources under Sprites. Reset empties the slot and restores the icon's scale, position and
 * colour. Contains tests whether a point falls inside the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotScript : MonoBehaviour
{
    public int itemID;
    public bool isOccupied;

    public string icon;
    public GameObject Icon;

    public Image image;
    // Start is called before the first frame update
    void Start()
    {
        image=Icon.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Refresh()
    {
        if (isOccupied)
        {
            Icon.SetActive(true);
            image.sprite = Resources.Load<Sprite>("Sprites/" + icon);
        }
        else
        {
            // An empty slot only loses its sprite here, and the icon object stays active until
            // Reset hides it.
            image.sprite = null;
        }
    }

    public void Reset()
    {
        isOccupied = false;
        itemID = 0;
        icon = "";
        Icon.SetActive(false);
        Icon.GetComponent<RectTransform>().localScale = Vector3.one;
        Icon.transform.localPosition = Vector3.zero;
        Icon.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }

    public bool Contains(Vector3 position)
    {
        float left = transform.position.x - GetComponent<RectTransform>().rect.width / 2;
        float right = transform.position.x + GetComponent<RectTransform>().rect.width / 2;
        float bottom = transform.position.y - GetComponent<RectTransform>().rect.height / 2;
        float top = transform.position.y + GetComponent<RectTransform>().rect.height / 2;
        // The bounds use the unscaled rect size centred on the transform position, and a point
        // exactly on an edge counts as outside.
        if (position.x > left && position.x < right && position.y > bottom && position.y < top)
        {
            return true;
        }
        return false;
    }
}
