/*
 * Each test drives the game the way a player does: it builds the scene, runs frames and clicks or
 * types into named objects through Player. It then checks the rendered screen text, the saved
 * PlayerPrefs values and the lines written to the console for music and ads. The constructor wipes
 * the static engine state and the prefs before every test. Boot resets only the engine, so calling
 * it again inside one test acts as a restart that keeps the saved progress.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// エンジンの状態は静的なので、テストは1つずつ走らせる
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// プレイヤーと同じ手順でゲームを動かすテスト
/// </summary>
public class GameTests
{
    /// <summary>
    /// Console output goes here so that CountOutput can see the music, ad and URL lines; xUnit
    /// creates a new instance for each test, so each test gets its own buffer.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // The prefs are cleared here and nowhere else, so any prefs a test sets before Boot count
        // as save data from an earlier session.
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Console.SetOut(this.output);
    }

    private static GameModel Model
    {
        get { return GameSystem.Instant.Model; }
    }

    /// <summary>
    /// プレイヤーと同じく、シーンを作って1フレーム回す（2回目からは再起動）
    /// </summary>
    private static void Boot()
    {
        // Only the engine is reset, so a second Boot in one test is a relaunch that still sees the
        // PlayerPrefs written so far.
        Engine.Reset();
        Player.BuildScene();
        // A zero time step runs one frame without advancing the clock, which lets the start-up
        // code run.
        Engine.Run(0);
    }

    private static void Clicks(params string[] names)
    {
        foreach(var name in names)
        {
            Player.Click(name);
        }
    }

    /// <summary>
    /// オープニングを見た後の起動
    /// </summary>
    private static void BootAfterOpening()
    {
        // A value of 1 marks the opening as already watched, so the start button leads straight to
        // the stage select.
        PlayerPrefs.SetInt("PP_SHOW_OP", 1);
        Boot();
        Clicks("startButton");
    }

    private int CountOutput(string line)
    {
        // The needle includes the newline, so "♪ bgm" does not match "♪ bgm_ed". For example, in
        // "♪ bgm\n♪ bgm_ed\n" the split gives two pieces, which is a count of 1.
        return this.output.ToString().Split(line + Environment.NewLine).Length - 1;
    }

    [Fact]
    public void Start_ShowsTitlePlaysBgmAndInterstitialAfterThreeSeconds()
    {
        Boot();
        Assert.Contains("[Title/startButton]", Player.Screen());
        Assert.Equal(1, this.CountOutput("♪ bgm"));
        // At 2.9 s no ad has shown yet; the next 0.1 s reaches the 3 s mark.
        Engine.Run(2.9f);
        Assert.Equal(0, this.CountOutput("ad: interstitial shown"));
        Engine.Run(0.1f);
        Assert.Equal(1, this.CountOutput("ad: interstitial shown"));
    }

    [Fact]
    public void Opening_OnFirstStartOnly()
    {
        Boot();
        Clicks("startButton");
        Assert.Contains("OP/contentText: ようこそ、なぞなぞの世界へ。", Player.Screen());
        Assert.DoesNotContain("三つのなぞなぞ", Player.Screen());
        Engine.Run(3);
        Assert.Contains("三つのなぞなぞ", Player.Screen());
        // The first two taps turn pages inside the opening, and the third leaves it for the stage
        // select.
        Clicks("nextButton", "nextButton");
        Assert.Contains("[OP/nextButton]", Player.Screen());
        Clicks("nextButton");
        Assert.Contains("[Select/stage1]", Player.Screen());

        Boot();
        Clicks("startButton");
        Assert.Contains("[Select/stage1]", Player.Screen());
    }

    [Fact]
    public void Select_ShowsEachQuestionAndOpensIt()
    {
        BootAfterOpening();
        Assert.Contains("Select/stage3/label: 3", Player.Screen());
        // Only three questions exist.
        Assert.DoesNotContain("stage4", Player.Screen());
        Clicks("stage2");
        Assert.Contains("Main/titleText: 逆さにすると軽くなる海の生き物は？", Player.Screen());
    }

    [Fact]
    public void Answer_WrongThenSecondAcceptedAnswerClearsTheStage()
    {
        BootAfterOpening();
        Clicks("stage1", "answerButton");
        Player.Type("codeInput", "ふらい");
        Clicks("okButton");
        Assert.Contains("contentText: 不正解…", Player.Screen());

        Clicks("okButton", "answerButton");
        Player.Type("codeInput", "フライパン");
        Clicks("okButton");
        Assert.Contains("contentText: 正解！", Player.Screen());
        // Starting from zero points, one clear is worth 20.
        Assert.Equal(20, Model.Point);
        Clicks("okButton");
        Assert.Contains("Select/stage1/label: 1 クリア", Player.Screen());
        Assert.Equal(1, this.CountOutput("ad: interstitial shown"));
        // 閉じた広告の後も、起動3秒後の広告が出る
        Engine.Run(3);
        Assert.Equal(2, this.CountOutput("ad: interstitial shown"));
    }

    [Fact]
    public void Hint_BuysTheFirstThenPointsRunShortThenShowsAllAtOnce()
    {
        // This is exactly the price of the first hint, so the buy leaves 0 points for the later
        // shortage check.
        PlayerPrefs.SetInt("PP_POINT", 10);
        BootAfterOpening();
        Clicks("stage1", "hintButton");
        Assert.Contains("contents: ヒントを1つ解放する？\n\n（10ポイントでヒント解放するの？）", Player.Screen());
        // 閉じるアニメーション中の2回目のタップでは買わない
        var okButton = GameObject.FindObjectsOfType<Button>().Last(b => b.gameObject.name == "okButton");
        okButton.onClick.Invoke();
        okButton.onClick.Invoke();
        Assert.Contains("PopupHintFull(Clone)/contents: <ヒント>\n1.「台所にあります」", Player.Screen());
        Assert.DoesNotContain("ポイントが足りません", Player.Screen());

        Clicks("cancelButton", "hintButton");
        // The second hint costs 20 while the player has 0 points, so the purchase fails and the
        // balance stays at 0.
        Assert.Contains("contents: <ヒント>\n1.「台所にあります」\n\n（20ポイントでヒント解放するの？）", Player.Screen());
        Clicks("okButton");
        Assert.Contains("ポイントが足りません", Player.Screen());
        Assert.Equal(0, Model.Point);

        // Storing 3 as the opened count unlocks every hint of stage 1, so the popup lists them all
        // and offers no buy button.
        PlayerPrefs.SetInt("PP_HINT_1", 3);
        Clicks("cancelButton", "hintButton");
        Assert.Contains("3.「目玉焼きを焼きます」", Player.Screen());
        Assert.DoesNotContain("okButton", Player.Screen());
    }

    [Fact]
    public void OpenHint_PriceFollowsOpenHintsAndNothingIsWrittenWhenShort()
    {
        // The first hint costs 10 and the second 20, which brings 30 down to 0; the third attempt
        // fails without saving anything.
        PlayerPrefs.SetInt("PP_POINT", 30);
        BootAfterOpening();
        Model.SetupStage(0);
        Assert.True(Model.OpenHint());
        Assert.True(Model.OpenHint());
        Assert.Equal(0, Model.Point);
        Assert.False(Model.OpenHint());
        Assert.Equal(2, Model.GetCurrentHints().Length);
        Assert.Equal(0, PlayerPrefs.GetInt("PP_POINT"));
    }

    [Fact]
    public void CompleteStage_RepeatAddsPointsButCountsOnce()
    {
        BootAfterOpening();
        Model.SetupStage(0);
        Model.CompleteStage();
        Model.CompleteStage();
        Model.SetupStage(1);
        Model.CompleteStage();
        // Three completions of 20 each give 60, because the repeat on stage 0 still pays. The
        // clear count moves only once per stage, so all-clear waits for stage 2.
        Assert.Equal(60, Model.Point);
        Assert.False(Model.IsAllClear());
        Model.SetupStage(2);
        Model.CompleteStage();
        Assert.True(Model.IsAllClear());
    }

    [Fact]
    public void Ending_AfterTheLastClearThenTitle()
    {
        // Stages 1 and 2 are saved as cleared, so clearing stage 3 is the last clear and starts
        // the ending.
        PlayerPrefs.SetInt("PP_COMPLETE_1", 1);
        PlayerPrefs.SetInt("PP_COMPLETE_2", 1);
        PlayerPrefs.SetInt("PP_COMPLETE_COUNT", 2);
        BootAfterOpening();
        Clicks("stage3", "answerButton");
        Player.Type("codeInput", "けしごむ");
        // The first tap submits the answer and the second closes the correct-answer popup.
        Clicks("okButton", "okButton");
        Assert.Equal(1, this.CountOutput("♪ bgm_ed"));
        Assert.Contains("ED/contentText: おめでとう！", Player.Screen());
        Engine.Run(9);
        Assert.Contains("ED/contentText: 完", Player.Screen());
        // 「完」の間と最後のポップアップの後のタップで、ポップアップは増えない
        Clicks("nextButton");
        Engine.Run(1.5f);
        Clicks("nextButton");
        Engine.Run(1.5f);
        Assert.Single(Player.Screen().Split('\n'), line => line.Contains("ありがとうございました"));
        Clicks("cancelButton");
        // One bgm line comes from the boot and one from the return to the title.
        Assert.Equal(2, this.CountOutput("♪ bgm"));
        Assert.Contains("[Title/startButton]", Player.Screen());
        Assert.DoesNotContain("ありがとうございました", Player.Screen());
    }

    [Fact]
    public void Explanation_ShowsPointsAndGoesBack()
    {
        PlayerPrefs.SetInt("PP_POINT", 50);
        Boot();
        Clicks("explanationButton");
        Assert.Contains("Explanation/pointText: ポイント 50", Player.Screen());
        Clicks("backButton");
        Assert.Contains("[Title/startButton]", Player.Screen());
    }

    [Fact]
    public void LoginBonus_OnceOnALaterUtcDayAndNotOnTheFirstStart()
    {
        Boot();
        Assert.DoesNotContain("ログインボーナス", Player.Screen());

        // The first boot stored today, so nothing was granted. Writing yesterday's UTC midnight as
        // ticks makes this boot a later day, which grants 100 points once.
        PlayerPrefs.SetString("PP_LOGIN_BONUS", DateTime.UtcNow.Date.AddDays(-1).Ticks.ToString());
        Boot();
        Assert.Contains("ログインボーナス", Player.Screen());
        Assert.Equal(100, Model.Point);

        Boot();
        Assert.DoesNotContain("ログインボーナス", Player.Screen());
        Assert.Equal(100, Model.Point);
    }

    [Fact]
    public void AppButton_OpensTheStoreLink()
    {
        Boot();
        Clicks("app1");
        Assert.Equal(1, this.CountOutput("open url: market://details?id=com.example.nazonazo2"));
    }

    [Fact]
    public void Logo_WavesAndStandsStillAtTimeScaleZero()
    {
        Boot();
        // The first AnimationWave found is taken to be the logo.
        var logo = GameObject.FindObjectsOfType<AnimationWave>()[0].transform;
        var y = logo.position.y;
        Engine.Run(0.1f);
        Assert.NotEqual(y, logo.position.y);

        // With timeScale at 0 the wave gets no time, so a full second of frames leaves the y
        // position unchanged.
        Time.timeScale = 0;
        y = logo.position.y;
        Engine.Run(1);
        Assert.Equal(y, logo.position.y);
    }
}
