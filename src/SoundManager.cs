/*
 * Plays music and sound effects through three AudioSources added to the GameManager object: a
 * looping source for background music, a source for one-shot effects and a looping source for a
 * single repeating effect. Clips are loaded by enum name from the sounds bundle on first use and
 * cached in one dictionary that all play methods share. Volumes are read from the saved settings
 * in Init and written back by the setters.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
public class SoundManager : MonoBehaviour
{
    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // The manager lives on the GameManager object, so it must not be accessed before
                // GameManager.Awake has set GameManager.Instance.
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }
    public AudioListener m_AudioListener;
    public AudioSource m_ASBGM;
    public AudioSource m_ASEffect;
    public AudioSource m_ASEffectLoop;
    private Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();
    /// <summary>
    /// Awake中的代码一定要在GameManager中的Init里面执行
    /// </summary>
    public void Init()
    {
        // All AudioSource fields are null until this runs, so every play, stop and volume method
        // depends on Init having been called first.
        m_AudioListener = gameObject.AddComponent<AudioListener>();
        m_ASBGM = gameObject.AddComponent<AudioSource>();
        m_ASEffect = gameObject.AddComponent<AudioSource>();
        m_ASEffectLoop = gameObject.AddComponent<AudioSource>();
        m_ASEffectLoop.loop = m_ASBGM.loop = true;
        m_ASEffectLoop.playOnAwake = m_ASBGM.playOnAwake = m_ASEffect.playOnAwake = false;
        // The setters save these as invariant-culture strings; a missing entry defaults to "1",
        // which is full volume.
        m_ASBGM.volume = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundBGM,"1").ToFloat();
        m_ASEffect.volume = m_ASEffectLoop.volume=GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundEffect, "1").ToFloat();
    }
    public void SetVolumeBGM(float value)
    {
        m_ASBGM.volume = value;
        // Invariant culture writes 0.5 as "0.5" on every locale, so ToFloat in Init reads it back
        // unchanged.
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundBGM, value.ToString(CultureInfo.InvariantCulture));
    }
    public void SetVolumeEffect(float value)
    {
        m_ASEffect.volume =m_ASEffectLoop.volume= value;
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundEffect, value.ToString(CultureInfo.InvariantCulture));
    }
    public void PlayBGM(SoundName soundName)
    {
        AudioClip ac;
        if (!m_ACDic.TryGetValue(soundName, out ac))
        {
            ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, soundName.ToString());
            m_ACDic.Add(soundName, ac);
        }
        if (m_ASBGM.isPlaying)
        {
            // Asking for the track that is already playing does nothing, so it does not restart
            // from the beginning; any other clip replaces it and starts at once.
            if (m_ASBGM.clip == ac)
            {
                return;
            }
            m_ASBGM.clip = ac;
            m_ASBGM.Play();
        }
        else
        {
            m_ASBGM.clip = ac;
            m_ASBGM.Play();
        }
    }
    public void PlayEffect(SoundName soundName, float volumeScale = 1)
    {
        AudioClip ac;
        if (!m_ACDic.TryGetValue(soundName, out ac))
        {
            ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, soundName.ToString());
            m_ACDic.Add(soundName, ac);
        }
        // PlayOneShot lets overlapping effects mix on one source; volumeScale multiplies the
        // source volume, e.g. an effect volume of 0.8 times 0.5 gives 0.4.
        m_ASEffect.PlayOneShot(ac, volumeScale);
    }
    public void PlayEffectDelay(SoundName soundName, float delay = 1)
    {
        AudioClip ac;
        if (!m_ACDic.TryGetValue(soundName, out ac))
        {
            ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, soundName.ToString());
            m_ACDic.Add(soundName, ac);
        }
        // The clip is loaded now, and only playback waits for the delay, which CoroutineManager
        // runs.
        CoroutineManager.Instance.DelayTime(delay, () =>
        {
            m_ASEffect.PlayOneShot(ac);
        });
    }
    public void PlayEffect(SoundName soundName, bool loop)
    {
        AudioClip ac;
        if (!m_ACDic.TryGetValue(soundName, out ac))
        {
            ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, soundName.ToString());
            m_ACDic.Add(soundName, ac);
        }
        // Replaces whatever the looping source was playing, so only one looping effect can sound
        // at a time.
        m_ASEffectLoop.clip = ac;
        m_ASEffectLoop.Play();
    }
    public void StopEffectLoop()
    {
        m_ASEffectLoop.Stop();
    }
    public void StopEffect()
    {
        m_ASEffect.Stop();
    }
    public void StopBGM()
    {
        m_ASBGM.Stop();
    }
    public void Mute(bool IsMute)
    {
        m_ASBGM.mute = m_ASEffect.mute = m_ASEffectLoop.mute = IsMute;
    }
}
