using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIを置くキャンバスの管理
/// </summary>
public class ResourceManager : MonoBehaviour
{
    /// <summary>
    /// キャンバスの表示順
    /// </summary>
    public enum CanvasPriority
    {
        Popup,
    }

    private Dictionary<CanvasPriority, GameObject> canvasRoots = new Dictionary<CanvasPriority, GameObject>();

    /// <summary>
    /// 表示順のキャンバスのルート（初回に作る）
    /// </summary>
    public GameObject GetCanvasRootObject(CanvasPriority priority)
    {
        GameObject root;
        if(!this.canvasRoots.TryGetValue(priority, out root))
        {
            root = new GameObject(priority.ToString());
            var canvas = root.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.sortingOrder = (int)priority;
            root.AddComponent<GraphicRaycaster>();  // ボタンのタップを受ける
            this.canvasRoots.Add(priority, root);
        }

        return root;
    }
}
