/*
 * Story screen that shows the tutorial or ending text one line at a time, adding a line every
 * three seconds or when the player taps. After the last line, the tutorial marks itself seen and
 * goes to stage select. The ending instead shows a closing mark, then a thank-you popup, and
 * returns to the title with the normal music. The isEnding flag must be set through Setup before
 * OnActive.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SceneAdvCtrl : SceneBaseCtrl
{
    private const float AUTO_NEXT_SECS = 3f;
    [SerializeField] private Button nextButton;
    [SerializeField] private Text contentText;

    private string[] data;

    private StringBuilder sb;

    private int index;

    private bool isEnding;

    private void Awake()
    {
        // Added once in Awake rather than in OnActive, so turning the screen on again does not add
        // a second listener.
        this.nextButton.onClick.AddListener(this.OnNextClick);
    }

    public override void OnActive()
    {
        base.OnActive();

        // The "textED" or "textOP" text resource is chosen by the flag that GameSystem.Next sets
        // just before this runs.
        var text = Resources.Load<TextAsset>(isEnding ? "textED" : "textOP");    // チュートリアルテキスト読み込む
        // Splits on the platform newline and drops empty lines, so blank lines in the text give no
        // step.
        this.data = text.text.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        this.sb = new StringBuilder();
        this.index = 0;

        this.contentText.fontSize = 20;
        this.contentText.alignment = TextAnchor.UpperLeft;

        if (isEnding)
        {
            Sound.Instance.PlayBGM("SoundBgm/bgm_ed", true); // Ending
        }

        this.Next();
    }

    /// <summary>
    /// エンディングを表示するかどうかの設定
    /// </summary>
    public void Setup(bool isEnding)
    {
        this.isEnding = isEnding;
    }

    /// <summary>
    /// 次のテキストを表示する
    /// </summary>
    private void Next()
    {
        // Cancels the pending auto step, so a tap restarts the three-second timer instead of
        // firing twice.
        CancelInvoke("Next");
        if (index < data.Length)
        {
            this.sb.AppendLine(data[index++]);
            this.contentText.text = this.sb.ToString();

            Invoke("Next", AUTO_NEXT_SECS);
        }
        else if(index == data.Length)
        {
            // Steps past the last line, so later taps don't run the end again.
            index++;
            // Runs once, on the step after the last line is shown.
            if(isEnding)
            {
                this.contentText.text = "完";
                this.contentText.fontSize = 80;
                this.contentText.alignment = TextAnchor.MiddleCenter;

                Invoke("ShowLastPopup", 1.5f);
            }
            else
            {
                // The tutorial is marked as seen before leaving, so IsShowOP is false from then
                // on.
                Game.Model.ShowOP();
                Game.Next(Mode.Select);
            }
        }
    }

    /// <summary>
    /// 最終ポップアップ表示
    /// </summary>
    private void ShowLastPopup()
    {
        var sb = new StringBuilder();
        sb.AppendLine("ここまでプレイしていただきありがとうございました。");
        sb.AppendLine();
        sb.AppendLine("今後もアップデートで問題の追加や、");
        sb.AppendLine("謎解きクイズアプリの続編などを作っていきますので、");
        sb.AppendLine("楽しみにしててください。");
        sb.AppendLine("よろしければレビューなどをしていただけると、");
        sb.AppendLine("とても嬉しいです。");

        // Closing the popup restores the normal music that the ending replaced, then returns to
        // the title.
        PopupSimple.Create().Setup(sb.ToString(), () => {
            Sound.Instance.PlayBGM("SoundBgm/bgm", true);
            Game.Next(Mode.Title);
            });
    }

    private void OnNextClick()
    {
        this.Next();
    }
}
