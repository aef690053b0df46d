using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトル画面
/// </summary>
public class SceneTitleCtrl : SceneBaseCtrl
{
    /// <summary>
    /// ストアのアプリページ（広告がAndroidのIDなのでAndroidのストア）
    /// </summary>
    private const string STORE_URL_FORMAT = "market://details?id={0}";

    [SerializeField] private Button startButton;
    [SerializeField] private Button explanationButton;
    [SerializeField] private AppData[] apps;

    private void Awake()
    {
        this.startButton.onClick.AddListener(this.OnStartClick);
        this.explanationButton.onClick.AddListener(this.OnExplanationClick);
        foreach(var app in this.apps)
        {
            var url = string.Format(STORE_URL_FORMAT, app.packageId);
            app.button.onClick.AddListener(() => {
                Application.OpenURL(url);
                });
        }
    }

    public override void OnActive()
    {
        base.OnActive();

        if(Game.Model.ShouldOpenLoginBonus() && Game.Model.HasLoginBonus())
        {
            PopupSimple.Create().Setup("ログインボーナスで100ポイントもらいました！");
        }
    }

    private void OnStartClick()
    {
        // 初回はオープニングから
        Game.Next(Game.Model.IsShowOP() ? Mode.OP : Mode.Select);
    }

    private void OnExplanationClick()
    {
        Game.Next(Mode.Explanation);
    }
}
