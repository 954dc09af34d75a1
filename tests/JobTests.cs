using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of jobs.md, through the player's scenes and commands.
/// </summary>
public class JobTests : PlayerTest
{
    [Fact]
    public void OpenMenu_FirstStartSavesDefaults()
    {
        Assert.Equal(2, PlayerPrefs.GetInt("Skin"));
        Assert.Equal(2, PlayerPrefs.GetInt("HasSkins"));
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
        Assert.StartsWith("[Menu] background bg_2, BGM bgm_2 volume 1", screen);
        Assert.Contains("Money: 0", screen);
        Assert.Contains(" MusicOn", screen);
        Assert.DoesNotContain("MusicOff", screen);
    }
}
