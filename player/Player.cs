// Unityプレイヤーのスタンドイン（代役）。シーンのオブジェクトを組み立ててフレームを回し、
// 標準入力のコマンドでタップを受けて画面を表示する。それ以上のことはしない。
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シーンを組み立ててゲームを動かす
/// </summary>
public static class Player
{
    public static void Main()
    {
        BuildScene();
        Engine.Run(0);
        Console.Write(Screen());

        string line;
        while((line = Console.ReadLine()) != null && line != "quit")
        {
            var words = line.Split(' ', 3);
            var name = words.Length > 1 ? words[1] : string.Empty;
            float seconds;
            if(words[0] == "click")
            {
                Click(name);
            }
            else if(words[0] == "type")
            {
                Type(name, words.Length > 2 ? words[2] : string.Empty);
            }
            else if(words[0] == "wait" && float.TryParse(name, out seconds))
            {
                Engine.Run(seconds);
            }
            else
            {
                Console.WriteLine("unknown command: " + line);
            }
            Console.Write(Screen());
        }
    }

    /// <summary>
    /// シーンのオブジェクトを作る。GameSystemが選ぶまでコントローラは無効
    /// </summary>
    public static void BuildScene()
    {
        var title = CreateCtrl<SceneTitleCtrl>("Title");
        var app = CreateChild(title.gameObject, "app1").AddComponent<Button>();
        Set(title, "apps", new[] { new AppData { button = app, appId = "app1", packageId = "com.example.nazonazo2" } });
        CreateChild(title.gameObject, "logo").AddComponent<AnimationWave>();

        var select = CreateCtrl<SceneSelectCtrl>("Select");
        var stageButtons = Enumerable.Range(1, 10).Select(no => {
            var button = CreateChild(select.gameObject, "stage" + no).AddComponent<Button>();
            CreateChild(button.gameObject, "label").AddComponent<Text>();
            return button;
            });
        Set(select, "stageButtons", stageButtons.ToArray());

        var ctrls = new SceneBaseCtrl[]
        {
            title,
            select,
            CreateCtrl<SceneMainCtrl>("Main"),
            CreateCtrl<SceneAdvCtrl>("OP"),
            CreateCtrl<SceneAdvCtrl>("ED"),
            CreateCtrl<SceneExplanationCtrl>("Explanation"),
        };
        var system = new GameObject("GameSystem");
        system.SetActive(false);
        Set(system.AddComponent<GameSystem>(), "ctrls", ctrls);
        system.SetActive(true);
    }

    /// <summary>
    /// その名前の有効なボタンのうち一番新しいものをタップして、1フレーム回す
    /// </summary>
    public static void Click(string name)
    {
        var button = GameObject.FindObjectsOfType<Button>().LastOrDefault(b => b.gameObject.name == name);
        if(button == null)
        {
            Console.WriteLine("no button: " + name);
            return;
        }

        button.onClick.Invoke();
        Engine.Run(0);
    }

    /// <summary>
    /// その名前の有効な入力欄のうち一番新しいものに入力する
    /// </summary>
    public static void Type(string name, string text)
    {
        var input = GameObject.FindObjectsOfType<InputField>().LastOrDefault(i => i.gameObject.name == name);
        if(input == null)
        {
            Console.WriteLine("no input field: " + name);
            return;
        }

        input.text = text;
    }

    /// <summary>
    /// 画面：有効なテキスト、入力欄、ボタンを作った順に
    /// </summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        sb.AppendLine("---");
        foreach(var component in GameObject.FindObjectsOfType<Component>())
        {
            if(component is Text text)
            {
                sb.AppendLine(string.Format("{0}: {1}", GetPath(component), text.text.TrimEnd()));
            }
            else if(component is InputField input)
            {
                sb.AppendLine(string.Format("{0}: [{1}]", GetPath(component), input.text));
            }
            else if(component is Button)
            {
                sb.AppendLine(string.Format("[{0}]", GetPath(component)));
            }
        }

        return sb.ToString();
    }

    private static T CreateCtrl<T>(string name) where T : SceneBaseCtrl
    {
        var obj = new GameObject(name);
        obj.SetActive(false);
        return obj.AddComponent<T>();
    }

    private static GameObject CreateChild(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// シーンに保存されている値の代わりにprivateなフィールドを設定する
    /// </summary>
    private static void Set(object target, string fieldName, object value)
    {
        target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static string GetPath(Component component)
    {
        var path = component.gameObject.name;
        for(var parent = component.transform.parent; parent != null; parent = parent.parent)
        {
            path = parent.gameObject.name + "/" + path;
        }

        return path;
    }
}
