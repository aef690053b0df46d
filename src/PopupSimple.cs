/*
 * Message popup with a single close button that runs an optional callback once and then closes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シンプルポップアップ
/// </summary>
public class PopupSimple : PopupBase
{
    [SerializeField] private Text contents;
    [SerializeField] private Button cancelButton;

    public static PopupSimple Create()
    {
        return PopupBase.Create<PopupSimple>();
    }

    public void Setup(string text, UnityEngine.Events.UnityAction closeAction = null)
    {
        this.contents.text = text;

        this.cancelButton.onClick.RemoveAllListeners();
        this.cancelButton.onClick.AddListener(() => {
            // A second tap during the close animation doesn't run closeAction again.
            this.cancelButton.onClick.RemoveAllListeners();
            // With a null callback the button only closes the popup.
            if (closeAction != null)
            {
                closeAction.Invoke();
            }
            this.Delete();
        });
    }
}
