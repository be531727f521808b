/*
 * Plays the game scene through the Player helper. Colour fixes the colours of the next piece, and
 * Run feeds keys, touches, presses, pauses and waits. DropAt lands a piece in a column, and Show
 * renders the board rows with the visible texts and buttons so asserts can search them.
 * Game.Cell(x, y) reads the board with row 0 at the bottom, and Game.Falling returns the moving
 * piece. Game.Preset supplies saved values such as level, score, clear count or board before
 * Game.InGame(true), so a test can start mid-game.
 */
using System.Collections;
using UnityEngine;
using Xunit;
using static Block.eType;

/// <summary>Piece control, clearing, levels, game over and pause, resume.</summary>
public class PlayTests
{
    [Fact]
    public void PieceMovesSwitchesAndDropsByKeysAndTouchesAndLocksAfterTheGraceTime()
    {
        Player p = Game.InGame();
        p.Colour(A, B, C);
        BlockGroup piece = Game.Falling();
        // The piece starts in column 4; one key left and one left-joystick touch take it to column
        // 2, and the right joystick moves it back to 3.
        p.Run("key left", "touch JoystickLeft");
        Assert.Equal(2 * Slot.SIZE, piece.transform.localPosition.x);
        p.Run("touch JoystickRight");
        Assert.Equal(3 * Slot.SIZE, piece.transform.localPosition.x);
        p.Run("key up");
        // key up shifts the colours one place, A B C becoming B C A, and the btnJ touch does it
        // again to give C A B.
        Assert.Equal(new[] { B, C, A }, System.Array.ConvertAll(piece.blocks, b => b.type));
        p.Run("touch btnJ");
        Assert.Equal(new[] { C, A, B }, System.Array.ConvertAll(piece.blocks, b => b.type));
        while (piece.transform.localPosition.y > 0) p.Run("wait 0.1");
        // Once the piece has reached row 0 it is still not on the board after 0.8 s, but it is
        // after 0.3 s more, so locking waits a grace time between those.
        p.Run("wait 0.8");
        Assert.Null(Game.Cell(3, 0));
        p.Run("wait 0.3");
        // blocks[0], C, lands in row 0 and the last block, B, in row 2, so the first block is the
        // bottom one; Show prints row 2 with B in the fourth column.
        Assert.Equal(C, Game.Cell(3, 0).type);
        Assert.Equal(B, Game.Cell(3, 2).type);
        Assert.Contains(" 2 |. . . B", p.Show());

        p.Colour(D, E, D);
        // key down drops D E D straight into column 4, locking it within 0.3 s; the btnK touch
        // does the same for E D E, whose bottom E lands on top in row 3.
        p.Run("key down", "wait 0.3");
        Assert.Equal(D, Game.Cell(4, 0).type);
        p.Colour(E, D, E);
        p.Run("touch btnK", "wait 0.3");
        Assert.Equal(E, Game.Cell(4, 3).type);
    }

    [Fact]
    public void ClearThenChainClearRaisesTheComboAndTheScore()
    {
        Player p = Game.InGame();
        // The log returned by Chain is searched later for the clear sound.
        string log = p.Chain();
        Assert.Null(Game.Cell(0, 0));
        HUD hud = HUD.instance;
        Assert.Equal("COMBO 2", hud.comboTxt.shownText);
        string screen = p.Show();
        Assert.Contains("text scoreNum: 9", screen);
        Assert.Contains("text curClearNum: 6/60", screen);
        // Six cleared of level 1's target of 60 puts the bar at 6/60 = 0.1.
        Assert.Equal(0.1f, hud.bar.bar.transform.localScale.y, 3);
        // The records are saved at once: best score 9, best combo 2, onceNum 3 and total cleared
        // 6.
        Assert.Equal(9, SaveData.getInt("maxScore"));
        Assert.Equal(2, SaveData.getInt("maxCombo"));
        Assert.Equal(3, SaveData.getInt("onceNum"));
        Assert.Equal(6, SaveData.getInt("totalCount"));
        Assert.Contains("[audio] play clearsfx", log);
    }

    [Fact]
    public void LevelClearPanelThenTheUniversePieceClearsOneColour()
    {
        // At level 3, the preset 77 plus the three A blocks dropped in column 0 makes 80, enough
        // to clear the level; the B C D and D E D columns match nothing.
        Game.Preset(("isNewUser", 1), ("lv", 3), ("curClearNum", 77));
        Player p = Game.InGame(true);
        // An interstitial is cached first, so one is there to show when the level ends.
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        p.Colour(B, C, D);
        p.DropAt(4);
        p.Colour(D, E, D);
        p.DropAt(7);
        p.Colour(A, A, A);
        string log = p.DropAt(0) + p.Run("wait 3");
        Assert.Contains("[dataeye] level complete 3", log);
        Assert.DoesNotContain("[admob] banner shown", log);
        Assert.Contains("[chartboost] interstitial shown at Default", log);
        // The level particles start in order, the first before the third.
        Assert.True(log.IndexOf("lvParticle1 play") < log.IndexOf("lvParticle3 play"));
        string screen = p.Show();
        Assert.Contains("text levelClearTxt: LEVEL CLEAR", screen);
        Assert.Contains("text lvScoreTxt: 3", screen);
        Assert.Contains("text lvNum: 4", screen);
        // The count restarts at 0 against level 4's target of 90, and no piece falls while the
        // panel is up.
        Assert.Contains("text curClearNum: 0/90", screen);
        Assert.Contains("startNextLevel", screen);
        Assert.Null(Game.Falling());

        log = p.Run("press startNextLevel", "wait 12");
        Assert.Contains("[dataeye] level begin 4", log);
        Assert.Contains("[admob] banner hidden", log);
        // Every D on the board is gone: the top of column 4 and both ends of column 7. E therefore
        // drops to row 0 in column 7, and the three cleared blocks count as 3/90.
        Assert.Null(Game.Cell(4, 2));
        Assert.Equal(E, Game.Cell(7, 0).type);
        Assert.Null(Game.Cell(7, 1));
        Assert.Equal(C, Game.Cell(4, 1).type);
        Assert.Contains("text curClearNum: 3/90", p.Show());
        Assert.NotNull(Game.Falling());
    }

    [Fact]
    public void FullSpawnColumnEndsTheGameAndRestartBeginsAgain()
    {
        Hashtable board = new Hashtable();
        // Thirteen blocks fill column 4, where pieces enter, with colours cycling 0, 1, 2 so no
        // three in a row match.
        for (int y = 0; y < 13; y++) board["4_" + y] = y % 3;
        Game.Preset(("isNewUser", 1), ("slots", board), ("lv", 2), ("score", 40));
        Player p = Game.InGame(true);
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        // With a board saved, onOK takes the offered continue, and the full column ends the game
        // within the 3 s wait.
        string log = p.Run("press onOK", "wait 3");
        Assert.Contains("[chartboost] interstitial shown at Default", log);
        Assert.Contains("[play games] score 40 to LEADERBOARD_ID_SCORE", log);
        Assert.Contains("[play games] score 2 to LEADERBOARD_ID_LEVEL", log);
        Assert.Contains("[dataeye] level fail 2 gameOver", log);
        string screen = p.Show();
        // Row 0 of the full column shows as # on the game over screen.
        Assert.Contains(" 0 |. . . . # . . . .|", screen);
        Assert.Contains("text gameOverTxt: GAME OVER", screen);
        Assert.Contains("GameOverHandler", screen);

        // GameOverHandler starts again on an empty board at level 1 with score 0 and a new falling
        // piece.
        p.Run("press GameOverHandler", "wait 0.2");
        screen = p.Show();
        Assert.Contains(" 0 |. . . . . . . . .|", screen);
        Assert.Contains("text lvNum: 1", screen);
        Assert.Contains("text scoreNum: 0", screen);
        Assert.DoesNotContain("GAME OVER", screen);
        Assert.NotNull(Game.Falling());
    }

    [Fact]
    public void PauseShowsThePanelAndSavesTheBoardThenContinueOrRestart()
    {
        Player p = Game.InGame();
        p.Colour(A, B, C);
        p.DropAt(4);
        // Pausing stops time and saves the board at once.
        p.Run("pause");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(SaveData.getHash("slots"));
        string screen = p.Show();
        Assert.Contains("text pauseTxt: PAUSED", screen);
        Assert.Contains("buttons: continueGame onRestart", screen);
        float y = Game.Falling().transform.localPosition.y;
        // A second of waiting while paused leaves the piece where it was; after continueGame it
        // falls again.
        p.Run("wait 1");
        Assert.Equal(y, Game.Falling().transform.localPosition.y);
        p.Run("press continueGame", "wait 1");
        Assert.True(Game.Falling().transform.localPosition.y < y);
        Assert.DoesNotContain("PAUSED", p.Show());

        // Restarting from pause reports the level as failed, clears the dropped piece and puts
        // timeScale back to 1.
        string log = p.Run("pause", "press onRestart", "wait 0.2");
        Assert.Contains("[dataeye] level fail 1 restart", log);
        Assert.Null(Game.Cell(4, 0));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PausedAndQuitGameIsOfferedOnTheNextStart()
    {
        // Level 2's target is 70, which is shown later beside the preset 5 cleared.
        Game.Preset(("isNewUser", 1), ("lv", 2), ("score", 30), ("curClearNum", 5));
        Player p = Game.InGame(true);
        p.Colour(A, B, C);
        p.DropAt(4);
        // Quitting while paused leaves a saved game, so the next start asks whether to continue
        // and drops no piece until it is answered.
        p.Run("pause", "quit");

        p = Game.InGame(true);
        Assert.Contains("text continueTxt: Continue the last game?", p.Show());
        Assert.Null(Game.Falling());
        // onOK brings back the board, score, level and clear count as they were saved.
        p.Run("press onOK", "wait 0.2");
        string screen = p.Show();
        Assert.Contains(" 0 |. . . . A . . . .|", screen);
        Assert.Contains("text scoreNum: 30", screen);
        Assert.Contains("text lvNum: 2", screen);
        Assert.Contains("text curClearNum: 5/70", screen);
        Assert.NotNull(Game.Falling());
        p.Run("pause", "quit");

        p = Game.InGame(true);
        // onCancel throws the saved game away and starts on an empty board.
        p.Run("press onCancel", "wait 0.2");
        Assert.Contains(" 0 |. . . . . . . . .|", p.Show());
        Assert.NotNull(Game.Falling());
    }
}
