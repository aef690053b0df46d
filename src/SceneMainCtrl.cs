using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 問題画面
/// </summary>
public class SceneMainCtrl : SceneBaseCtrl
{
    [SerializeField] private Text titleText;
    [SerializeField] private Button backButton;
    [SerializeField] private Button hintButton;
    [SerializeField] private Button answerButton;

    private void Awake()
    {
        this.backButton.onClick.AddListener(this.OnBackClick);
        this.hintButton.onClick.AddListener(this.OnHintClick);
        this.answerButton.onClick.AddListener(this.OnAnswerClick);
    }

    public override void OnActive()
    {
        base.OnActive();

        this.titleText.text = Game.Model.GetCurrentStage().Title;
    }

    private void OnBackClick()
    {
        Game.Next(Mode.Select);
    }

    private void OnHintClick()
    {
        var hints = Game.Model.GetCurrentHints();
        if(Game.Model.HasNextHint())
        {
            // 次のヒントの値段は開放済みの数で決まる
            PopupHint.Create().Setup(hints, Settings.HintReleasePoints[hints.Length], this.OnHintOk);
        }
        else
        {
            PopupHintFull.Create().Setup(hints);
        }
    }

    private void OnHintOk()
    {
        if(Game.Model.OpenHint())
        {
            PopupHintFull.Create().Setup(Game.Model.GetCurrentHints());
        }
        else
        {
            PopupSimple.Create().Setup("ポイントが足りません");
        }
    }

    private void OnAnswerClick()
    {
        PopupAnswer.Create().Setup(this.OnAnswer);
    }

    private void OnAnswer(string code)
    {
        if(Game.Model.IsCorrectAnswer(code))
        {
            Game.Model.CompleteStage();
            PopupResult.Create().Setup("正解！", this.OnCorrectClose);
        }
        else
        {
            PopupResult.Create().Setup("不正解…");
        }
    }

    private void OnCorrectClose()
    {
        if(Game.Model.IsAllClear())
        {
            Game.Next(Mode.ED, true);
        }
        else
        {
            Game.ShowInterstitial();
            Game.Next(Mode.Select);
        }
    }
}
