/*
 * Tests drive a Host through typed lines as a player would, then check the printed screen,
 * TempData's fields and PlayerPrefs. Each test builds its own Host on a fresh temporary prefs
 * file. That Host's constructor runs the launch frame, so the menu is already showing. Next,
 * PlayRow and TimeOut read TempData to tap the expected symbols, so the tests never depend on the
 * random row.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time, each with a PlayerPrefs file of its own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// GetTempFileName creates an empty file, which reads as no keys, so every saved value starts
    /// at its default.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    readonly Host host;

    public JobTests() => host = new Host(prefs);

    TempData Data => host.Data;
    /// <summary>
    /// The name of the item at matchNumber, the symbol the round expects to be tapped next.
    /// </summary>
    string Next => Data.gameItemList[Data.matchNumber].name;

    void PlayRow()
    {
        // gameLevel is read once, when the loop starts, so taps that change it don't change how
        // many taps this row gets.
        for (var level = Data.gameLevel; level > 0; level--)
        {
            host.Do("tap " + Next);
        }
    }

    void TimeOut()
    {
        PlayRow();
        // 160 frames of Step, far longer than the clock holds after a row.
        host.Do("wait 20");
    }

    /// <summary>
    /// Captures everything printed while the action runs.
    /// </summary>
    static string Printed(Action action)
    {
        var before = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(before);
        return output.ToString();
    }

    [Fact]
    public void LaunchSetsResolution()
    {
        // Another resolution is set first, so the assertion shows that the new Host's launch frame
        // set it.
        Screen.SetResolution(1, 1, true);
        new Host(prefs);
        Assert.Equal((640, 1136, false), (Screen.width, Screen.height, Screen.fullScreen));
    }

    [Fact]
    public void StartShowsGameViewAndHidesMenu()
    {
        Assert.Equal("shown: MainMenu", host.Show());
        Assert.StartsWith("shown: GameView |", host.Do("start"));
    }

    [Fact]
    public void RoundStartsAndFullRowsScore()
    {
        PlayerPrefs.SetInt("MaxScore", 7);
        Assert.Matches(@"best 7 \| score 0 \| x1.00 \| time 5.00 \| row (Sun|Moon|Star)( Unlock){5}$", host.Do("start"));
        PlayRow();
        Assert.Matches(@"score 1 \| x1.10 \| .* row \w+\* (Sun|Moon|Star)( Unlock){4}$", host.Do("tap " + Next));
        Assert.Matches(@"score 3 \| x1.20 \| .* row ((Sun|Moon|Star) ){3}Unlock Unlock Unlock$", host.Do("tap " + Next));
        // Expects 5 plus row bonuses of 2.5 and 2.45, minus one Step for each of the three frames
        // the clock ran.
        Assert.Equal(5 + 2.5f + 2.45f - 3 * Host.Step, Data.nowTime, 4);
        PlayRow();
        PlayRow();
        // Expects the row scores 1, 2, 3 and 5, totalling 11.
        Assert.Equal(1 + 2 + 3 + 5, Data.curScore);
    }

    [Fact]
    public void WrongTapCostsTimeAndClearsMarkersAndMultiplier()
    {
        host.Do("start");
        PlayRow();
        host.Do("tap " + Next);
        var time = Data.nowTime;
        var screen = host.Do("tap " + new[] { "Sun", "Moon", "Star" }.First(symbol => symbol != Next));
        // A wrong tap costs 0.3 seconds on top of the Step of its own frame.
        Assert.Equal(time - 0.3f - Host.Step, Data.nowTime, 4);
        Assert.Matches(@"x1.00 \| [^*]*$", screen);
    }

    [Fact]
    public void ClockRunsFromFirstTapAndPausesAtZeroWithContinue()
    {
        host.Do("start");
        // The clock stays at 5.00 until the first tap.
        Assert.Contains("time 5.00", host.Do("wait 2"));
        host.Do("tap " + Next);
        host.Do("tap " + Next);
        Assert.Matches(@"GameOverWindow \|.* time 0.00 \| [^*]* continue enabled$", host.Do("wait 10"));
    }

    [Fact]
    public void ContinueAsksForVideoAddsTimeAndSavesBest()
    {
        host.Do("start");
        TimeOut();
        Assert.Equal("ad service asked: requestVideo\n", Printed(() => host.Do("continue")));
        // Continuing resets the clock to 5 and saves the best of 1.
        Assert.Equal((5f, 1), (Data.nowTime, PlayerPrefs.GetInt("MaxScore", 0)));
        Assert.StartsWith("shown: GameView WaitingWindow |", host.Show());
        // Reads 4.88, one Step down from 5.
        Assert.Contains("time 4.88", host.Do("tap " + Next));
    }

    [Fact]
    public void AfterTimeOutTapsDoNothingAndSecondTimeOutHasNoContinue()
    {
        host.Do("start");
        TimeOut();
        host.Do("tap " + Next);
        Assert.Equal((0, GameStateEnum.Pause), (Data.matchNumber, Data.gameState));
        host.Do("continue");
        host.Do("tap " + Next);
        // Once continue has been used, the second time-out leaves its button disabled, and
        // pressing it leaves the clock at 0.00.
        Assert.EndsWith("continue disabled", host.Do("wait 20"));
        Assert.Contains("time 0.00", host.Do("continue"));
    }

    [Fact]
    public void RestartSavesBestThatOutlivesTheProgram()
    {
        host.Do("start");
        TimeOut();
        Assert.Contains("best 1 | score 0 |", host.Do("restart"));
        // A second Host on the same prefs file still shows the saved best.
        Assert.Contains("best 1 | score 0 |", new Host(prefs).Do("start"));
    }

    [Fact]
    public void BestOfHundredPointsASecondOrWithoutPlayTimeIsNotSaved()
    {
        // With time 5, 499 passes and 500, which is 100 a second, fails; a best written with time
        // 0 is not kept.
        Assert.True(Data.JudgeNewMaxScore(499, 5));
        Assert.False(Data.JudgeNewMaxScore(500, 5));
        Data.WriteMaxScore(1, 0);
        Assert.Equal(0, Data.ReadMaxScore());
    }

    [Fact]
    public void TimeBonusStopsAtQuarterSecondAndLevelAtSix()
    {
        host.Do("start");
        for (var row = 0; row < 46; row++)
        {
            // 47 rows in all, after which the level is 6 and the bonus 0.25.
            PlayRow();
        }
        var time = Data.nowTime;
        PlayRow();
        Assert.Equal((6, 0.25f), (Data.gameLevel, Data.addTime));
        Assert.Equal(time + 0.25f - 6 * Host.Step, Data.nowTime, 4);
    }

    [Fact]
    public void WaitingWindowAsksForVideoOnceAndClosesAfterTwelveSecondsEachTime()
    {
        host.Do("start");
        for (var round = 0; round < 2; round++)
        {
            TimeOut();
            host.Do("continue");
            Assert.Empty(Printed(() => host.Do("wait 10")));
            // 15 frames must print showVideo exactly once; the window then closes one frame later.
            Assert.Single(Regex.Matches(Printed(() => host.Do("wait 1.875")), "showVideo"));
            Assert.Contains("WaitingWindow", host.Show());
            Assert.DoesNotContain("WaitingWindow", host.Do("wait 0.125"));
            host.Do("tap " + Next);
            host.Do("wait 20");
            // Restarting lets the loop check that the window behaves the same on a second round.
            host.Do("restart");
        }
    }

    [Fact]
    public void AdButtonsCallTheActivityMethodOfTheirName()
    {
        foreach (var name in new[] { "addBannerAd", "addNativeAd", "requestInstl", "showInstl", "requestVideo", "showVideo" })
        {
            Assert.Equal($"ad service asked: {name}\n", Printed(() => host.Do("ad " + name)));
        }
    }

    [Theory]
    [InlineData("Escape")]
    [InlineData("AndroidBack")]
    public void BackOrEscapeQuits(string key)
    {
        host.Do("key " + key);
        // Either key, pressed for one frame, raises Application.quitting.
        Assert.True(host.Quit);
    }
}
