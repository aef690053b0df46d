/*
 * Base for screen controllers: GameSystem passes itself through Init, then calls OnActive or
 * OnDeactive whenever it switches screens.
 */
using UnityEngine;

public abstract class SceneBaseCtrl : MonoBehaviour
{
    protected GameSystem Game { get; private set; }

    public void Init(GameSystem game)
    {
        this.Game = game;
    }

    /// <summary>
    /// このコントローラが有効になった時に呼ばれる
    /// </summary>
    public virtual void OnActive()
    {
    }

    /// <summary>
    /// このコントローラが無効になった時に呼ばれる
    /// </summary>
    public virtual void OnDeactive()
    {
    }
}
