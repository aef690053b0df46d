/*
 * Base class for popups. Create loads a prefab named after the type, puts it under the popup
 * canvas and calls OnInit. Delete plays the end animation before destroying the object.
 */
using UnityEngine;

public abstract class PopupBase : MonoBehaviour
{
    private RuntimeAnimationEventScript anim;   // アニメーションスクリプト

    public static T Create<T>() where T : PopupBase
    {
        // UI表示命令
        var trans = GameSystem.Instant.Res.GetCanvasRootObject(ResourceManager.CanvasPriority.Popup).transform;
        // The prefab path comes from the type name, e.g. PopupHint loads "Prefabs/PopupHint", so
        // each popup's prefab must have that name.
        var path = string.Format("Prefabs/{0}", typeof(T).Name);
        var obj = Instantiate(Resources.Load(path)) as GameObject; // 実行時にアタッチ
        obj.transform.SetParent(trans, false);
        var script = obj.GetComponent<T>();
        // OnInit sets up anim here; Delete relies on it, so popups need to be made through Create.
        script.OnInit();

        return script;
    }

    /// <summary>
    /// 各スクリプトのAwakeっぽいやつ
    /// </summary>
    protected virtual void OnInit()
    {
        this.anim = ObjectExtensions.InitUIAnimation(this.gameObject);
    }

    /// <summary>
    /// 削除
    /// </summary>
    protected void Delete()
    {
        // Destruction waits until the close animation has finished.
        this.anim.Next(RuntimeAnimationEventScript.STATE_END, () => {
            Destroy(this.gameObject);
        });
    }
}
