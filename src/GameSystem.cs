/*
 * Starts the game and switches between screens. Awake registers the static instance and adds the
 * model and resource components. Start loads the sound effects, initialises every scene
 * controller, starts the music, opens the title screen and schedules an interstitial ad. Next
 * turns on the controller whose array position equals the Mode value and turns off all the others,
 * then frees unused assets. The interstitial coroutine tries to show an ad every frame until one
 * is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSystem : MonoBehaviour
{
    /// <summary>
    /// Delay before the first interstitial is tried after start-up.
    /// </summary>
    private const float SHOW_FIRST_INTERSTITIAL_SECS = 3f;

    /// <summary>
    /// The order of this array must match the Mode enum, because Next compares each position with
    /// (int)mode.
    /// </summary>
    [SerializeField] private SceneBaseCtrl[] ctrls;
    [SerializeField] private AdmobManager admob;

    private Mode mode;

    public static GameSystem Instant { get; private set; }
    public ResourceManager Res { get; private set; }
    public GameModel Model { get; private set; }

    private void Awake()
    {
        // The components are added in Awake, so popups and controllers can reach Model and Res
        // through Instant from their own Start or later.
        GameSystem.Instant = this;
        this.Model = gameObject.AddComponent<GameModel>();
        this.Res = gameObject.AddComponent<ResourceManager>();
    }

    private void Start()
    {
        // SEのロード
        Sound.Instance.SetupSE(
            new string[]
            {
                "SoundSe/clear",
                "SoundSe/hinto-1",
                "SoundSe/hinto-2",
                "SoundSe/hinto-3",
                "SoundSe/huseikai-1",
                "SoundSe/huseikai-2",
                "SoundSe/huseikai-3",
                "SoundSe/huseikai-4",
                "SoundSe/huseikai-5",
                "SoundSe/huseikai-6",
                "SoundSe/huseikai-7",
                "SoundSe/issyouni-todeiro",
                "SoundSe/musumenoosusume",
                "SoundSe/rebyu-no",
                "SoundSe/rebyu-sentakuzi",
                "SoundSe/rebyu-teizimae",
                "SoundSe/rebyu-yes",
                "SoundSe/seikai-1",
                "SoundSe/seikai-2",
                "SoundSe/seikai-3",
                "SoundSe/seikai-4",
                "SoundSe/yasinatteyaruyo",
            },
            () => {
                // 初期化が完了したタイミングで呼ばれます
                Debug.Log("SE読み込み完了");
                });

        // コントローラの初期化
        foreach(var ctrl in this.ctrls)
        {
            // Init must come before Next, because OnActive in the controllers reads Game.
            ctrl.Init(this);
        }

        Sound.Instance.PlayBGM("SoundBgm/bgm", true);

        this.Next(Mode.Title);

        StartCoroutine(this.StartShowFirstInterstitial(SHOW_FIRST_INTERSTITIAL_SECS));
    }

    /// <summary>
    /// 次のシーンに遷移する
    /// </summary>
    public void Next(Mode newMode, object param1 = null)
    {
        this.mode = newMode;
        for(int index = 0; index < this.ctrls.Length; index++)
        {
            // For example, Mode.Main is 2, so only ctrls[2] becomes active.
            var isActive = index == (int)this.mode;
            var ctrl = this.ctrls[index];
            ctrl.gameObject.SetActive(isActive);

            if(isActive)
            {
                // Any non-null param1 makes the story scene show the ending; with null it shows
                // the tutorial. Setup runs before OnActive, because OnActive reads the flag.
                if(ctrl is SceneAdvCtrl)
                {
                    // param1があればエンディング表示するためのフラグをセットする
                    var isEnding = param1 != null;
                    (ctrl as SceneAdvCtrl).Setup(isEnding);
                }
                ctrl.OnActive();
            }
            else
            {
                ctrl.OnDeactive();
            }
        }

        // Assets are freed after every screen change.
        StartCoroutine(this.StartUnloadAssets());
    }

    /// <summary>
    /// インタースティシャル広告を表示する
    /// </summary>
    public void ShowInterstitial()
    {
        // Uses the same coroutine with no delay.
        StartCoroutine(this.StartShowFirstInterstitial(0));
    }

    private IEnumerator StartShowFirstInterstitial(float secs)
    {
        yield return new WaitForSeconds(secs);  // 秒数待ってから

        // Without an assigned AdmobManager no ad is tried.
        if(admob)
        {
            bool waitingForReady = true;
            // Tries once per frame until ShowInterstitialAd returns true, so the loop keeps
            // running for as long as no ad has loaded.
            while (waitingForReady)
            {
                // 広告が表示できるまで
                waitingForReady = !admob.ShowInterstitialAd();
                yield return null;
            }
        }
    }

    /// <summary>
    /// 使用されていなアセットを解放する（SEの解放は除く）
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartUnloadAssets()
    {
        // Waits for the unload operation to finish before logging.
        var ao = Resources.UnloadUnusedAssets();
        yield return ao;

        if (ao.isDone)
        {
            Debug.Log("リソースを解放");
        }
    }
}

/// <summary>
/// The value order is the index into GameSystem's controller array.
/// </summary>
public enum Mode
{
    Title,
    Select,
    Main,
    OP,
    ED,
    Explanation,
}
