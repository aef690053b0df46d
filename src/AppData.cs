using UnityEngine.UI;
using UnityEngine;

//シリアライズ
[System.Serializable]
public class AppData
{
    //ボタン
    [SerializeField] public Button button;

    //アプリID
    [SerializeField] public string appId;
    //パッケージID
    [SerializeField] public string packageId;
}
