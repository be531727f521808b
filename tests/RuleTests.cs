/*
 * Checks single rules without playing them out. Game.Put places a block of a colour at (x, y), and
 * Slots.instance.matchCheck returns the blocks matched from the given new ones. Game.Set, Game.Get
 * and Game.Call reach private fields and methods of Slots and BlockGroup, so score, level targets
 * and the colour range can be set and read directly. Achievement tests call
 * AchievementMgr.instance and read its log lines and dumpData, which holds progress for each tier.
 */
using System.Collections;
using UnityEngine;
using Xunit;
using static Block.eType;

/// <summary>The rules that play rests on: matches, score, level targets, moves, achievements.</summary>
public class RuleTests
{
    /// <summary>
    /// Only the block at (2,5) is passed to matchCheck, so a line must be found whether that block
    /// ends it or sits inside it, and exactly its three blocks are returned.
    /// </summary>
    [Theory]
    [InlineData(3, 5, 4, 5)]   // across, the new block at the left end
    [InlineData(1, 5, 3, 5)]   // across, in the middle
    [InlineData(2, 6, 2, 7)]   // up, at the bottom
    [InlineData(2, 4, 2, 6)]   // up, in the middle
    [InlineData(1, 4, 0, 3)]   // diagonal rising to the right, at the top end
    [InlineData(1, 6, 3, 4)]   // diagonal falling to the right, in the middle
    public void ThreeOfAColourInAnyDirectionMatch(int x1, int y1, int x2, int y2)
    {
        Game.InGame();
        Block b = Game.Put(2, 5, C);
        Game.Put(x1, y1, C);
        Game.Put(x2, y2, C);
        Assert.Equal(3, Slots.instance.matchCheck(new[] { b }).Count);
    }

    [Fact]
    public void TwoInALineOrOtherColoursDoNotMatch()
    {
        Game.InGame();
        Block b = Game.Put(2, 5, C);
        Game.Put(3, 5, C);
        Game.Put(4, 5, D);
        Game.Put(2, 6, D);
        Game.Put(2, 7, C);
        // The C at (3,5) makes only two across before the D at (4,5), and the D at (2,6) separates
        // the two C blocks upward, so nothing matches.
        Assert.Empty(Slots.instance.matchCheck(new[] { b }));
    }

    [Fact]
    public void ScoreIsOneABlockWithoutComboAndGrowsWithIt()
    {
        Game.InGame();
        Slots s = Slots.instance;
        Game.Set(s, "clearAmount", 3);
        // Three blocks with no combo score 3, one each; four blocks at combo 3 score 16, four
        // times four.
        Assert.Equal(3, Game.Call(s, "calScore"));
        Game.Set(s, "clearAmount", 4);
        Game.Set(s, "comboCount", 3);
        Assert.Equal(16, Game.Call(s, "calScore"));
        // curLvClear is 7 because each calScore added its clearAmount, 3 then 4.
        Assert.Equal(7, Game.Get(s, "curLvClear"));
    }

    [Fact]
    public void LevelTargetsStartAgainAtElevenAndThirtyOne()
    {
        Game.InGame();
        Slots s = Slots.instance;
        // Targets run from 60 at level 1 to 150 at level 10, ten more per level, then restart at
        // 70 for levels 11 and 31; 260 at level 30 keeps the same step.
        foreach (var (level, target) in new[] { (1, 60), (10, 150), (11, 70), (30, 260), (31, 70) })
        {
            Game.Set(s, "level", level);
            Game.Call(s, "updateTargetLvClear");
            Assert.Equal(target, Game.Get(s, "targetLvClear"));
        }
    }

    [Fact]
    public void MoreColoursComeInAtLevelsElevenAndThirtyOne()
    {
        Game.InGame();
        BlockGroup piece = Game.Falling();
        // Each level draws a hundred three-block pieces. The highest colour seen must be the last
        // one allowed: E up to level 10, F from 11 and G from 31. Equality also shows that no
        // colour above it appears.
        foreach (var (level, last) in new[] { (10, E), (11, F), (30, F), (31, G) })
        {
            Game.Set(Slots.instance, "level", level);
            Block.eType max = A;
            for (int i = 0; i < 100; i++)
            {
                Game.Call(piece, "randomType");
                foreach (Block b in piece.blocks) if (b.type > max) max = b.type;
            }
            Assert.Equal(last, max);
        }
    }

    [Fact]
    public void MoveIsRefusedIntoAFullOrTallerColumn()
    {
        Player p = Game.InGame();
        // Column 3 is filled to 13 rows and column 5 to 7, with colours cycling so that neither
        // column matches.
        for (int y = 0; y < 13; y++) Game.Put(3, y, (Block.eType)(y % 3));
        for (int y = 0; y < 7; y++) Game.Put(5, y, (Block.eType)(y % 3));
        BlockGroup piece = Game.Falling();
        // A move left into the full column is refused, leaving the piece in column 4.
        p.Run("key left");
        Assert.Equal(4 * Slot.SIZE, piece.transform.localPosition.x);
        // After 6 s the piece has fallen low enough that column 5 stands taller, so a move right
        // is refused too.
        p.Run("wait 6", "key right");
        Assert.Equal(4 * Slot.SIZE, piece.transform.localPosition.x);
    }

    [Fact]
    public void ClearCountScaleCompoundsOverTheLastTiers()
    {
        Game.Start().Run("wait 1");
        // A single report of 1200 fills the first six tiers with 1200 and the last four with 1000,
        // 500, 100 and 10.
        AchievementMgr.instance.clearCountReport(1200);
        Hashtable data = AchievementMgr.instance.dumpData();
        int[] expected = { 1200, 1200, 1200, 1200, 1200, 1200, 1000, 500, 100, 10 };
        for (int i = 0; i < 10; i++) Assert.Equal(expected[i], ((Hashtable)data["ccount" + (i + 1)])["cur"]);
    }

    [Fact]
    public void TierUnlocksAtItsTargetAndNotBelow()
    {
        Player p = Game.Start();
        p.Run("wait 1");
        // 999 is one short of the first score tier and unlocks nothing, while 1000 unlocks it.
        Assert.DoesNotContain("SCORE1", p.Run("wait 0") + Game.Logged(() => AchievementMgr.instance.maxScore(999)));
        Assert.Contains("ACHIEVEMENT_ID_SCORE1 unlocked", Game.Logged(() => AchievementMgr.instance.maxScore(1000)));
        Assert.Contains("ACHIEVEMENT_ID_COMBO1 unlocked", Game.Logged(() => AchievementMgr.instance.maxCombo(3)));
        // Combo 3 reaches the first combo tier, but 4 does not reach the second.
        Assert.DoesNotContain("COMBO2", Game.Logged(() => AchievementMgr.instance.maxCombo(4)));
    }

    [Fact]
    public void ProgressMadeSignedOutIsSentAfterSignIn()
    {
        Player p = Game.Start();
        p.Run("wait 0.1");
        // Reported before sign-in completes, the progress fails, and gs_diff keeps 1 pending for
        // that tier.
        string log = Game.Logged(() => AchievementMgr.instance.clearCountReport(6));
        Assert.Contains("ACHIEVEMENT_ID_CCOUNT1 failed: signed out", log);
        Hashtable tier = (Hashtable)AchievementMgr.instance.dumpData()["ccount1"];
        Assert.Equal(1, tier["gs_diff"]);
        log = p.Run("wait 1");
        // Sign-in completes within the next second; the pending progress is then sent as a total,
        // 12, and gs_diff drops to 0.
        Assert.Contains("[play games] achievement ACHIEVEMENT_ID_CCOUNT1 progress 12", log);
        Assert.Equal(0, tier["gs_diff"]);

        // Progress already sent is not sent again as an increment; an unlock is retried as one.
        AchievementMgr.instance.clearCountReport(4);
        AchievementMgr.instance.logout();
        AchievementMgr.instance.clearCountReport(5);
        AchievementMgr.instance.maxScore(1000);
        log = Game.Logged(() => AchievementMgr.instance.login());
        // After 6 + 4 + 5 = 15 cleared, the total 30 is sent, just as 12 was after 6; neither the
        // 15 nor the 5 is sent as an increment.
        Assert.Contains("[play games] achievement ACHIEVEMENT_ID_CCOUNT1 progress 30", log);
        Assert.DoesNotContain("+15", log);
        Assert.Contains("[play games] achievement ACHIEVEMENT_ID_SCORE1 unlocked", log);
        Assert.DoesNotContain("ACHIEVEMENT_ID_SCORE1 +", log);
    }

    [Fact]
    public void LeaderboardDumpListsWhatThisRunReported()
    {
        Game.Start().Run("wait 1");
        // Nothing has been reported yet, so the dump prints no leaderboard.
        Assert.DoesNotContain("Leaderboard", Game.Logged(() => AchievementMgr.instance.dumpLeaderboardData()));
        AchievementMgr.instance.reportScore("LEADERBOARD_ID_DUMP", 77);
        string log = Game.Logged(() => AchievementMgr.instance.dumpLeaderboardData());
        // The one score reported is listed with its value.
        Assert.Contains("Got 1 scores", log);
        Assert.Contains("\tplayer 77 ", log);
    }

    [Fact]
    public void NewRecordTipShowsAboveTheSavedBestWithZeroCountingAsOne()
    {
        Game.InGame();
        HUD hud = HUD.instance;
        hud.showScore(1);
        // With no saved best, 1 does not show the tip but 2 does, so a best of zero is treated as
        // one.
        Assert.False(hud.newScore.activeSelf);
        hud.showScore(2);
        Assert.True(hud.newScore.activeSelf);
        SaveData.setInt("maxScore", 10);
        hud.showScore(10, true);
        hud.showScore(10);
        // Against a saved 10, the tip hides at 10 and shows at 11.
        Assert.False(hud.newScore.activeSelf);
        hud.showScore(11);
        Assert.True(hud.newScore.activeSelf);
    }
}
