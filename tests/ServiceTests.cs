/*
 * Checks what the game hands to storage and to outside services: the encoded save file and the
 * play-time counter across restarts, achievement reports from clears, scores and levels, and
 * analytics events, banner ads and the rate button around pause and level clear. Logs from Run and
 * DropAt carry tagged lines such as [play games], [dataeye], [admob] and [app], which the asserts
 * search.
 */
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;
using static Block.eType;

/// <summary>Records and play time, achievements and boards, analytics and ads.</summary>
public class ServiceTests
{
    [Fact]
    public void RecordsAndPlayTimeAreSavedEncodedAndReadBackOnTheNextStart()
    {
        Player p = Game.InGame();
        p.Chain();
        // The 20 s spent paused are not counted, so the saved cc lies within a few seconds of the
        // real time at quit minus 20.
        p.Run("pause", "wait 20", "resume", "press continueGame", "wait 1");
        float now = Time.realtimeSinceStartup;
        p.Run("quit");
        string file = File.ReadAllText(Path.Combine(Game.Dir, "can.txt"), Encoding.ASCII);
        // Read as ASCII, the saved file does not hold the key name in plain text.
        Assert.DoesNotContain("maxScore", file);

        p = Game.Start(true);
        p.Run("wait 1");
        // A key that was never saved reads as 0.
        Assert.Equal(0, SaveData.getInt("noSuchKey"));
        int played = SaveData.getInt("cc");
        Assert.InRange(played, (int)now - 22, (int)now - 19);
        Assert.Contains("text maxScoreTxt: 9", p.Show());
        p.Run("press showStatusPanel");
        string screen = p.Show();
        foreach (string text in new[] { "ttcount: 6", "maxCombo: 2", "highScore: 9", "highLv: 0", "onceNum: 3" })
            Assert.Contains("text " + text, screen);
        // The status panel adds the second waited after this start to the saved cc.
        Assert.Contains("text tttime: 00:00:" + (played + 1).ToString("00"), screen);
    }

    [Fact]
    public void ClearsScoresAndLevelsReportAchievements()
    {
        Game.Preset(("isNewUser", 1), ("curClearNum", 57), ("score", 998));
        Player p = Game.InGame(true);
        p.Colour(A, A, A);
        string log = p.DropAt(2);
        // 998 + 3 passes 1000 for SCORE1, and 57 + 3 reaches level 1's target of 60 for LV1.
        Assert.Contains("[play games] achievement ACHIEVEMENT_ID_CCOUNT1 +3 = 3", log);
        Assert.Contains("[play games] achievement ACHIEVEMENT_ID_CCOUNT8 +1 = 1", log);
        Assert.Contains("[play games] achievement ACHIEVEMENT_ID_SCORE1 unlocked", log);
        Assert.DoesNotContain("ACHIEVEMENT_ID_SCORE2", log);
        Assert.Contains("[play games] achievement ACHIEVEMENT_ID_LV1 unlocked", log);
        Assert.DoesNotContain("ACHIEVEMENT_ID_LV2", log);
    }

    [Fact]
    public void AnalyticsBannersAndTheRateButtonAfterTenMinutes()
    {
        Game.Preset(("cc", 600), ("curClearNum", 57));
        Player p = Game.Start(true);
        // The preset cc of 600 s, ten minutes of play, is what brings the rate button after the
        // level clear below.
        string log = p.Run("wait 1", "press gotoGameScene", "wait 0.2", "press onCloseTutorial");
        Assert.Contains("[dataeye] event TT_START", log);
        Assert.Contains("[dataeye] level begin 1", log);
        log = p.Run("pause");
        // Pause reports the level as failed and shows a banner; resuming begins the level again
        // and hides the banner.
        Assert.Contains("[dataeye] level fail 1 pause", log);
        Assert.Contains("[admob] banner shown", log);
        log = p.Run("resume", "press continueGame");
        Assert.Contains("[dataeye] level begin 1", log);
        Assert.Contains("[admob] banner hidden", log);

        p.Colour(A, A, A);
        log = p.DropAt(2) + p.Run("wait 3");
        Assert.Contains("[dataeye] level complete 1", log);
        Assert.Contains("[admob] banner shown", log);
        Assert.Contains("buttons: startNextLevel rateGame", p.Show());
        Assert.Contains("[app] open market://details?id=", p.Run("press rateGame"));
        // Rating opens the market page, saves rateGame as 1 and removes the button.
        Assert.Equal(1, SaveData.getInt("rateGame"));
        Assert.DoesNotContain("rateGame", p.Show());
    }
}
