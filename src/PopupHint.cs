/*
 * Hint-buying popup. It shows the hints already open, or a prompt when none are open, plus the
 * cost of the next hint. The frame grows to fit the text. OK runs the purchase callback once and
 * closes the popup.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PopupHint : PopupBase
{
    [SerializeField] private RectTransform frame;
    [SerializeField] private Text contents;
    [SerializeField] private Button okButton;
    [SerializeField] private Button cancelButton;

    public static PopupHint Create()
    {
        return PopupBase.Create<PopupHint>();
    }

    public void Setup(string[] hints, int nextPoint, UnityEngine.Events.UnityAction okAction)
    {
        // hintNum is one more than the open hints. With none open it is 1, and the prompt asks to
        // open one hint. With two open the two hints are listed as "1.「…」" and "2.「…」".
        var hintNum = hints.Length + 1;
        var sb = new StringBuilder();
        if(hintNum > 1)
        {
            sb.AppendLine("<ヒント>");
            for(int index = 0; index < hints.Length; index++)
            {
                var text = hints[index];
                sb.AppendLine(string.Format("{0}.「{1}」", index + 1, text));
            }
        } 
        else
        {
            sb.AppendLine(string.Format("ヒントを{0}つ解放する？", hintNum));
        }
        sb.AppendLine();
        sb.AppendLine(string.Format("（{0}ポイントでヒント解放するの？）", nextPoint));


        this.contents.text = sb.ToString();
        // The frame height is 260 plus the text's preferred height, so longer text gets a taller
        // frame while the width stays the same.
        this.frame.sizeDelta = new Vector2(this.frame.sizeDelta.x, 260 + contents.preferredHeight);    // とりまパディング調整

        this.cancelButton.onClick.RemoveAllListeners();
        this.cancelButton.onClick.AddListener(() => {
            this.Delete();
            });

        this.okButton.onClick.RemoveAllListeners();
        this.okButton.onClick.AddListener(() => {
            // A second tap during the close animation doesn't buy again.
            this.okButton.onClick.RemoveAllListeners();
            okAction.Invoke();
            this.Delete();
            });

    }
}
