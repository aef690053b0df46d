/*
 * Shows every given hint as a numbered list in a frame sized to the text, with only a close
 * button; it buys nothing.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PopupHintFull : PopupBase
{
    [SerializeField] private RectTransform frame;
    [SerializeField] private Text contents;
    [SerializeField] private Button cancelButton;

    public static PopupHintFull Create()
    {
        return PopupBase.Create<PopupHintFull>();
    }

    public void Setup(string[] hints)
    {
        var sb = new StringBuilder();
        sb.AppendLine("<ヒント>");
        for (int index = 0; index < hints.Length; index++)
        {
            var text = hints[index];
            sb.AppendLine(string.Format("{0}.「{1}」", index + 1, text));
        }

        this.contents.text = sb.ToString();
        // Here the padding is 160 rather than 260, because this popup has no OK row.
        this.frame.sizeDelta = new Vector2(this.frame.sizeDelta.x, 160 + contents.preferredHeight);    // とりまパディング調整

        // Cleared first, so calling Setup again does not add a second handler.
        this.cancelButton.onClick.RemoveAllListeners();
        this.cancelButton.onClick.AddListener(() => {
            this.Delete();
        });
    }
}
