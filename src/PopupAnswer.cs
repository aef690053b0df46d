/*
 * Popup for entering an answer code: OK passes the typed text to a callback and closes, while
 * Cancel just closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupAnswer : PopupBase
{
    [SerializeField] private InputField codeInput;
    [SerializeField] private Button okButton;
    [SerializeField] private Button cancelButton;

    public static PopupAnswer Create()
    {
        return PopupBase.Create<PopupAnswer>();
    }

    public void Setup(UnityEngine.Events.UnityAction<string> codeAction)
    {
        // Listeners are cleared before they are added, so calling Setup again replaces the
        // handlers instead of stacking them.
        this.cancelButton.onClick.RemoveAllListeners();
        this.cancelButton.onClick.AddListener(() => {
            this.Delete();
            });

        this.okButton.onClick.RemoveAllListeners();
        this.okButton.onClick.AddListener(() => {
            // The raw input text is passed on once. The popup closes after the callback returns.
            this.okButton.onClick.RemoveAllListeners();
            codeAction.Invoke(this.codeInput.text);
            this.Delete();
            });
    }
}
