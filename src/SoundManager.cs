/*
 * Plays sound through three AudioSources that Awake adds: a looping background source, a UI source
 * for overlapping one-shot clicks, and a special source holding one clip at a time. Clips are
 * loaded lazily from Resources/Sound by name and cached. InitSound preloads the six named clips
 * and applies the saved volume, so it needs Awake to have run and GameData's progress to be
 * loaded.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背景音乐循环播放；界面点击音；特殊音效（计时、胜利、失败）新的替换旧的，所以胜利和失败会停掉计时音。
/// </summary>
public class SoundManager : MonoBehaviour
{
    private AudioSource bgSource;
    private AudioSource uiSource;
    private AudioSource specialSource;
    private Dictionary<string, AudioClip> clipDic = new Dictionary<string, AudioClip>();

    void Awake()
    {
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
        uiSource = gameObject.AddComponent<AudioSource>();
        specialSource = gameObject.AddComponent<AudioSource>();
    }

    //加载声音，设置保存的音量
    public void InitSound()
    {
        foreach (string name in new string[] { SoundName.CLICK, SoundName.CLOCK, SoundName.WIN, SoundName.FAIL, SoundName.BG1, SoundName.GAME })
        {
            GetClip(name);
        }
        SetSourceVolume(GameData.Instance.playerData.volume);
    }

    private AudioClip GetClip(string name)
    {
        // A null result is cached too, so a missing clip is not searched for again.
        if (!clipDic.ContainsKey(name))
        {
            clipDic[name] = Resources.Load<AudioClip>("Sound/" + name);
        }
        return clipDic[name];
    }

    //已经在播放的背景音乐不重新开始
    public void PlayBGSound(string name)
    {
        AudioClip clip = GetClip(name);
        // The same clip already playing is left alone; a stopped or different one is set and
        // restarted.
        if (bgSource.clip != clip || !bgSource.isPlaying)
        {
            bgSource.clip = clip;
            bgSource.Play();
        }
    }

    public void CloseBGSound(string name)
    {
        CloseSound(bgSource, name);
    }

    public void PlayUISound(string name)
    {
        uiSource.PlayOneShot(GetClip(name));
    }

    public void PlaySpeicalSound(string name)
    {
        specialSource.Stop();
        specialSource.clip = GetClip(name);
        specialSource.Play();
    }

    public void CloseSpeicalSound(string name)
    {
        CloseSound(specialSource, name);
    }

    //只有正在播放这个声音时才停止
    private void CloseSound(AudioSource source, string name)
    {
        if (source.isPlaying && source.clip == GetClip(name))
        {
            source.Stop();
        }
    }

    //设置所有声音的音量并保存
    public void SetSoundVolume(float value)
    {
        // Saving happens only here; InitSound applies the loaded volume without writing it back.
        SetSourceVolume(value);
        GameData.Instance.SetVolume(value);
    }

    private void SetSourceVolume(float value)
    {
        bgSource.volume = value;
        uiSource.volume = value;
        specialSource.volume = value;
    }
}
