using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hover feedback: enlarges to 1.2 times while the pointer is over the object and returns to normal
/// size on exit.
/// </summary>
public class CuteButton : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    Vector3 normalScale;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        normalScale = transform.localScale;
        transform.localScale = normalScale * 1.2f;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.localScale = normalScale;
    }
}
