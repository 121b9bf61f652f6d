/*
 * Starts the host at a scene index and drives the menus through script lines: the first-launch
 * cutscene and its PlayerPrefs flag, the loading screen, settings sliders, save files and their
 * stats pages, lore unlocking, credits and links, and the host's replies to bad lines. Save writes
 * a file straight into the test's data folder, so a test can give the menu known dates and stats
 * before Host.Start reads them. Many checks read the printed host output, such as "scene N
 * loaded", next to object state.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : HostTest
{
    /// <summary>
    /// Save(1, d, "11,3,2,7,1") writes savefile1.json holding that date, movSensi 1 and
    /// "stats":[11,3,2,7,1].
    /// </summary>
    void Save(int idx, string date, string stats)
    {
        File.WriteAllText(Path.Combine(folder, "savefile" + idx + ".json"), "{\"dateCreated\":\"" + date + "\",\"movSensi\":1,\"stats\":[" + stats + "]}");
    }

    [Fact]
    public void TheFirstLaunchPlaysTheCutsceneAndLaterOnesGoToTheMenu()
    {
        Host.Start(0);
        Run("wait 5");
        // Five seconds in, the disclaimer must be fully shown, alpha 1 to two decimals.
        Assert.Equal(1, Find<CanvasGroup>("Disclaimer").alpha, 2);
        Run("wait 3.6");
        Assert.Equal(2, GameObject.Find("loading_bar").transform.localScale.x);
        Run("wait 4.5");
        Assert.EndsWith("scene 1 loaded\n", output.ToString());
        // The first launch must store HasSeenCutscene as 1, so the second start of scene 0 goes to
        // scene 2 instead of 1 after the same 13.1 seconds.
        Assert.Equal(1, PlayerPrefs.GetInt("HasSeenCutscene"));
        Host.Start(0);
        Run("wait 13.1");
        Assert.EndsWith("scene 2 loaded\n", output.ToString());
    }

    [Fact]
    public void TheCutsceneEndsInTheMenuWhichFadesOutItsMusic()
    {
        Host.Start(1);
        Run("wait 5.1");
        Assert.EndsWith("scene 2 loaded\n", output.ToString());
        // The music is still fading just after the menu loads, between 0.5 and 0.99, and the Music
        // object is gone 2.3 seconds later.
        Assert.InRange(Find<AudioSource>("Music").volume, 0.5f, 0.99f);
        Run("wait 2.3");
        Assert.Null(GameObject.Find("Music"));
    }

    [Fact]
    public void StartShowsATipAndTheGrowingBarThenLoadsTheGame()
    {
        Host.Start(2);
        Run("click StartMenuCanvas/StartButton");
        Assert.Contains(Text("tips_text"), new[] { "Default Senstivity is set to 1, you can change it during play time!", "Force Quitting the game won't save your scores!" });
        Run("wait 1.5");
        Assert.Equal(2, GameObject.Find("loading_bar").transform.localScale.x);
        Run("wait 4.6");
        // Scene 3 loads about 6.1 seconds after Start, the same wait StartGame uses.
        Assert.Contains("scene 3 loaded", output.ToString());
    }

    [Fact]
    public void SettingsSlidersSetTheVolumesAndSensitivityAndControlsOpenAndClose()
    {
        Host.Start(2);
        Run("click StartMenuCanvas/SettingsButton", "slide StartMenuCanvas/Settings/volSlider 0.3", "slide StartMenuCanvas/Settings/uiVolSlider 0.4", "slide StartMenuCanvas/Settings/MovSensi 0.6");
        EternalScript eternal = EternalScript.eternalInstance;
        Assert.Equal((0.3f, 0.4f, 0.6f), (eternal.bgVolume, eternal.uiVolume, eternal.movSensi));
        // The background slider must also reach the Main Camera's audio source.
        Assert.Equal(0.3f, Find<AudioSource>("Main Camera").volume);
        Run("click StartMenuCanvas/Settings/Back", "click StartMenuCanvas/ControlsButton");
        Assert.NotNull(GameObject.Find("Controls"));
        Run("click StartMenuCanvas/Controls/Back");
        // The controls panel closes again from its own Back button.
        Assert.Null(GameObject.Find("Controls"));
    }

    [Fact]
    public void EachSaveFileShowsItsDateAndFigures()
    {
        Save(1, "2026-01-02 10:00:00", "11,3,2,7,1");
        Save(2, "2026-02-03 12:00:00", "20,5,4,60,2");
        Host.Start(2);
        Run("click StartMenuCanvas/HighScoreButton");
        Assert.Equal(("2026-01-02 10:00:00", "2026-02-03 12:00:00"), (Text("datecreatedSave1"), Text("datecreatedSave2")));
        Run("click StartMenuCanvas/ViewHighScore/ViewStats1");
        // From 11,3,2,7,1 the page must show 11 coins, 3 powerups, 7 books, level 2 and 1 hour.
        Assert.Equal("Total Coins Collected: 11\nTotal Powerups Collected: 3\nTotal Books Collected: 7\nMaximum Level: 2\nTime Played: 1 hrs ", Text("viewstats"));
        Assert.Equal(60, EternalScript.eternalInstance.stats[4]);
        Run("click StartMenuCanvas/StatsPage/Back", "click StartMenuCanvas/ViewHighScore/ViewStats2");
        Assert.StartsWith("Total Coins Collected: 20\nTotal Powerups Collected: 5\nTotal Books Collected: 60", Text("viewstats"));
    }

    [Fact]
    public void EachSaveMovesTheOlderFileAndTheNewerLoadsLast()
    {
        Host.Start(2);
        EternalScript.eternalInstance.stats[0] = 5;
        EternalScript.eternalInstance.SaveDataInFile();
        EternalScript.eternalInstance.stats[0] = 9;
        EternalScript.eternalInstance.SaveDataInFile();
        // After two saves the first one's 5 is expected in savefile1.json, and a fresh start must
        // load the later 9.
        Assert.Contains("\"stats\":[5,", File.ReadAllText(Path.Combine(folder, "savefile1.json")));
        Host.Start(2);
        Assert.Equal(9, EternalScript.eternalInstance.stats[0]);
    }

    [Fact]
    public void TheBookTotalUnlocksLorePagesAndTheScrollbarScrolls()
    {
        Save(2, "2026-02-03 12:00:00", "0,0,0,60,0");
        Host.Start(2);
        Run("click StartMenuCanvas/LoreButton", "slide StartMenuCanvas/Lore/Scrollbar 0.25");
        Transform[] covers = Enumerable.Range(0, 3).Select(i => GameObject.Find("Panel").transform.GetChild(i).Find("content_wrapper")).ToArray();
        // With 60 books, the content_wrapper is hidden on the first two lore pages and shown on
        // the third, whose text reads 60 of 80.
        Assert.Equal(new[] { false, false, true }, covers.Select(c => c.gameObject.activeSelf));
        Assert.Equal("Collect Books to unlock 60/80", covers[2].Find("collect_text").GetComponent<TextMeshProUGUI>().text);
        // The scroll position is the bar's value inverted: 0.25 on the bar gives 0.75.
        Assert.Equal(0.75f, Find<ScrollRect>("Scroll").verticalNormalizedPosition);
    }

    [Fact]
    public void CreditsHideAboutMeTogglesLinksOpenAndExitQuits()
    {
        Host.Start(2);
        Run("click StartMenuCanvas/CreditsButton");
        Assert.NotNull(GameObject.Find("Credits"));
        Run("wait 9.5");
        // The credits hide themselves within 9.5 seconds.
        Assert.Null(GameObject.Find("Credits"));
        Run("click StartMenuCanvas/AboutMeButton", "click StartMenuCanvas/AboutMe/Twitter", "click StartMenuCanvas/AboutMe/Youtube", "click StartMenuCanvas/AboutMe/Linkedin", "click StartMenuCanvas/AboutMeButton");
        Assert.Null(GameObject.Find("AboutMe"));
        // Each of the three link buttons prints one OpenURL line; the second AboutMe click closes
        // the panel.
        Assert.Equal(3, output.ToString().Split('\n').Count(l => l.StartsWith("OpenURL: https://")));
        Run("click StartMenuCanvas/ExitButton", "wait 3");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void AMistakenLineGetsOneLineAndTheNextIsRead()
    {
        Host.Start(2);
        Run("dance", "click StartMenuCanvas/Nowhere", "wait soon", "show StartMenuCanvas/StartButton");
        // Each bad line gets exactly one reply and the host still reads the next; show prints the
        // object's name and kind.
        Assert.EndsWith("unknown command: dance\nno such active object: StartMenuCanvas/Nowhere\ncannot read: wait soon\nStartButton: button\n", output.ToString());
    }
}
