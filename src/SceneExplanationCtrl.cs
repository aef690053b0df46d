/*
 * Explanation screen: each time it opens it shows the current points, and its back button returns
 * to the title.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneExplanationCtrl : SceneBaseCtrl
{
    [SerializeField] private Button backButton;
    [SerializeField] private Text explanationText;
    [SerializeField] private Text pointText;

    private void Awake()
    {
        this.backButton.onClick.AddListener(this.OnBackClick);
    }

    public override void OnActive()
    {
        base.OnActive();

        // Read on each activation, so the points shown are current when the screen opens.
        this.pointText.text = string.Format("ポイント {0}", Game.Model.Point);
    }

    private void OnBackClick()
    {
        Game.Next(Mode.Title);
    }
}
