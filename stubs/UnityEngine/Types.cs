// Unityエンジンのスタンドイン（代役）。値の型、保存、リソース、音、アニメーション。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public static Vector3 operator *(Vector3 v, float f)
        {
            return new Vector3(v.x * f, v.y * f, v.z * f);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public static class Mathf
    {
        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public enum TextAnchor
    {
        UpperLeft,
        MiddleCenter,
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
    }

    /// <summary>
    /// カレントディレクトリのPlayerPrefs.txtに1行1つ「key=value」で保存する
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FILE_NAME = "PlayerPrefs.txt";

        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if(values == null)
                {
                    values = new Dictionary<string, string>();
                    var lines = File.Exists(FILE_NAME) ? File.ReadAllLines(FILE_NAME) : new string[0];
                    foreach(var pair in lines.Select(line => line.Split('=', 2)).Where(pair => pair.Length == 2))
                    {
                        values[pair[0]] = pair[1];
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return HasKey(key) ? int.Parse(Values[key]) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return HasKey(key) ? Values[key] : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            File.WriteAllLines(FILE_NAME, Values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }
    }

    /// <summary>
    /// 実行ファイルの隣のResourcesフォルダから読む
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// .txt/.csvはTextAsset、.wavはAudioClip、MonoBehaviourのクラス名はそのプレハブ
        /// </summary>
        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var name = Path.GetFileName(path);
            var textFile = new[] { file + ".txt", file + ".csv" }.FirstOrDefault(File.Exists);
            if(textFile != null)
            {
                return new TextAsset { name = name, text = File.ReadAllText(textFile) };
            }
            if(File.Exists(file + ".wav"))
            {
                return new AudioClip { name = name };
            }

            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null && t.IsSubclassOf(typeof(MonoBehaviour)));
            if(type == null)
            {
                return null;
            }

            // プレハブはシーンに置かない（Instantiateで置く）
            GameObject.loadingPrefab = true;
            var prefab = new GameObject(name, typeof(Animator), type);
            GameObject.loadingPrefab = false;
            return prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            Console.WriteLine("♪ " + this.clip.name);
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// クリップは1つで、どのステートでも使う。パラメータが変わった後のUpdateで最後まで再生する
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> parameters = new Dictionary<string, int>();

        private bool isChanged;

        public RuntimeAnimatorController runtimeAnimatorController { get; } = new RuntimeAnimatorController();

        public void SetInteger(string name, int value)
        {
            int oldValue;
            this.parameters.TryGetValue(name, out oldValue);
            this.isChanged |= oldValue != value;
            this.parameters[name] = value;
        }

        public void Update(float deltaTime)
        {
            if(!this.isChanged)
            {
                return;
            }

            this.isChanged = false;
            foreach(var animationEvent in this.runtimeAnimatorController.animationClips.SelectMany(clip => clip.events))
            {
                this.gameObject.SendMessage(animationEvent.functionName);
            }
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; } = { new AnimationClip() };
    }

    public class AnimationClip : Object
    {
        private readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

        public float length { get; } = 0.5f;

        public AnimationEvent[] events
        {
            get { return this.eventList.ToArray(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            this.eventList.Add(evt);
        }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }
}
