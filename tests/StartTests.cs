/*
 * Drives the start screen through Game.Start and the Player helper. The tests cover the saved
 * records and play time it shows and the managers it creates. They also cover the help and status
 * panels, muting, the Play Games screens, and entering the game with or without the tutorial.
 */
using UnityEngine;
using Xunit;

/// <summary>The start screen, its panels and buttons, and starting a game.</summary>
public class StartTests
{
    [Fact]
    public void StartScreenShowsRecordsAndPlayTimeAndMakesTheManagersOnce()
    {
        Game.Preset(("maxScore", 120), ("maxLv", 3), ("cc", 700));
        Player p = Game.Start(true);
        string log = p.Run("wait 1");
        string screen = p.Show();
        Assert.Contains("text maxScoreTxt: 120", screen);
        Assert.Contains("text maxLvTxt: 3", screen);
        // 700 saved seconds show as 00:11:40.
        Assert.Contains("text showTxt: 00:11:40", screen);
        Assert.Contains("sprite muteIcon: muteOff", screen);
        Assert.Contains("[audio] play bgm1 (loop)", Game.Log.ToString());
        Assert.Contains("[play games] signed in", log);
        // Sign-in completes within the first second, and TTIME1 is unlocked with the saved 700 s.
        Assert.Contains("[play games] achievement ACHIEVEMENT_ID_TTIME1 unlocked", log);
        Assert.Contains("[dataeye] account level 1", log);
        // Each manager is found by its object name.
        foreach (string manager in new[] { "TotalTime", "SoundMgr", "TrackData", "AchievementMgr" })
            Assert.NotNull(GameObject.Find(manager));
    }

    [Fact]
    public void HelpAndStatusPanelsOpenAndClose()
    {
        Game.Preset(("totalCount", 321), ("cc", 3725), ("maxCombo", 4), ("maxScore", 900), ("maxLv", 6), ("onceNum", 5));
        Player p = Game.Start(true);
        p.Run("wait 1", "press showHelpPanel");
        Assert.Contains("howToPlayTxt", p.Show());
        p.Run("press closeThis");
        Assert.DoesNotContain("howToPlayTxt", p.Show());

        Assert.Contains("[admob] banner shown", p.Run("press showStatusPanel"));
        string screen = p.Show();
        // 3725 saved seconds are 1:02:05, and with the second waited after start the panel shows
        // 01:02:06.
        foreach (string text in new[] { "ttcount: 321", "tttime: 01:02:06", "maxCombo: 4", "highScore: 900", "highLv: 6", "onceNum: 5" })
            Assert.Contains("text " + text, screen);
        // Opening the status panel shows a banner, and closing it hides the banner.
        Assert.Contains("[admob] banner hidden", p.Run("press closeThis"));
        Assert.DoesNotContain("ttcount", p.Show());

        // Minutes later, with no pause, the panel counts this session's seconds too.
        p.Run("wait 120", "press showStatusPanel");
        // 120 s more gives 01:04:06.
        Assert.Contains("text tttime: 01:04:06", p.Show());
    }

    [Fact]
    public void MuteTogglesAndTheServiceScreensOpenOrStartSignIn()
    {
        Player p = Game.Start();
        p.Run("wait 1", "press onToggleBgm");
        // Each toggle switches the listener volume between 0 and 1 and swaps the mute icon.
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("sprite muteIcon: muteOn", p.Show());
        p.Run("press onToggleBgm");
        Assert.Equal(1, AudioListener.volume);
        Assert.Contains("sprite muteIcon: muteOff", p.Show());

        Assert.Contains("[play games] leaderboard screen shown", p.Run("press showLeaderboard"));
        Assert.Contains("[play games] achievements screen shown", p.Run("press showAchievement"));
        AchievementMgr.instance.logout();
        // While signed out, the achievements button starts sign-in instead of opening the screen.
        string log = p.Run("press showAchievement");
        Assert.Contains("[play games] signed in", log);
        Assert.DoesNotContain("achievements screen shown", log);
    }

    [Fact]
    public void NewPlayerSeesTheTutorialBeforeTheFirstPiece()
    {
        Player p = Game.Start();
        // For a new player the tutorial is up after the scene loads, and no piece falls until it
        // is closed.
        p.Run("wait 1", "press gotoGameScene", "wait 3");
        Assert.NotNull(Slots.instance);
        Assert.Contains("howToPlayTxt", p.Show());
        Assert.Null(Game.Falling());
        p.Run("press onCloseTutorial", "wait 0.5");
        Assert.DoesNotContain("howToPlayTxt", p.Show());
        Assert.NotNull(Game.Falling());
    }

    [Fact]
    public void ReturningPlayersFirstPieceFallsAtOnce()
    {
        Player p = Game.InGame();
        Assert.DoesNotContain("howToPlayTxt", p.Show());
        BlockGroup piece = Game.Falling();
        float y = piece.transform.localPosition.y;
        p.Run("wait 1");
        // With no tutorial, the first piece has already fallen a second after entering the game.
        Assert.True(piece.transform.localPosition.y < y);
    }
}
