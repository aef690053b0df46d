/*
 * Result popup: shows a message, and OK runs an optional callback once before the close animation.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 結果ポップアップ
/// </summary>
public class PopupResult : PopupBase
{
    [SerializeField] private Text contentText;
    [SerializeField] private Button okButton;

    public static PopupResult Create()
    {
        return PopupBase.Create<PopupResult>();
    }

    public void Setup(string content, UnityEngine.Events.UnityAction closeAction = null)
    {
        this.contentText.text = content;

        this.okButton.onClick.RemoveAllListeners();
        this.okButton.onClick.AddListener(() => {
            // A second tap during the close animation doesn't run closeAction again.
            this.okButton.onClick.RemoveAllListeners();
            // closeAction is optional; with null, OK only closes the popup.
            if(closeAction != null)
            {
                closeAction.Invoke();
            }
            this.Delete();
        });
    }
}
