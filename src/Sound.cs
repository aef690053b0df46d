using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// サウンド管理（初めて使うときに自分のGameObjectを作る）
/// </summary>
public class Sound : MonoBehaviour
{
    private static Sound instance;

    /// <summary>
    /// 読み込んだSE
    /// </summary>
    private List<AudioClip> seClips = new List<AudioClip>();

    /// <summary>
    /// BGM用のAudioSource
    /// </summary>
    private AudioSource bgmSource;

    public static Sound Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new GameObject("Sound").AddComponent<Sound>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        this.bgmSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// SEの読み込み
    /// </summary>
    public void SetupSE(string[] paths, UnityAction callback)
    {
        foreach(var path in paths)
        {
            this.seClips.Add(Resources.Load<AudioClip>(path));
        }

        callback.Invoke();
    }

    /// <summary>
    /// BGMの再生（前のBGMは差し替える）
    /// </summary>
    public void PlayBGM(string path, bool isLoop)
    {
        this.bgmSource.clip = Resources.Load<AudioClip>(path);
        this.bgmSource.loop = isLoop;
        this.bgmSource.Play();
    }
}
