/*
 * Plays sound effects and music through two AudioSources found on a prefab instance, which
 * InitializeManager must create before any other call. Clips are loaded by id on first use and
 * cached in one dictionary shared by music and effects. Throttled sounds run through
 * PlayOnceSingle, which skips an id while its countdown lasts; OnUpdate, called with the elapsed
 * time, counts the timers down and releases them. Mute flags are saved to PlayerPrefs and restored
 * during initialization.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : Manager<AudioManager> {
    public const string AUDIO_AB_NAME = "Prefab/System/AudioManager";
    public const string AUDIO_PATH = "Audio/";
    public const string AUDIO_MUTE_KEY_NAME = "Audio_AudioMuteKey";
    public const string Music_MUTE_KEY_NAME = "Audio_MusicMuteKey";

    AudioSource m_audioSource;
    AudioSource m_musicSource;

    List<string> m_audioSingleList = new List<string>();
    Dictionary<string, float> m_audioSingleDict = new Dictionary<string, float>();
    Dictionary<string, AudioClip> m_loadedAudioClipDict = new Dictionary<string, AudioClip>();

    public bool IsAudioMute {
        get { return m_audioSource.mute; }
        set {
            m_audioSource.mute = value;
            PlayerPrefs.SetInt(AUDIO_MUTE_KEY_NAME, value ? 1 : 0);
        }
    }

    public bool IsMusicMute {
        get { return m_musicSource.mute; }
        set {
            m_musicSource.mute = value;
            PlayerPrefs.SetInt(Music_MUTE_KEY_NAME, value ? 1 : 0);
        }
    }

    public void InitializeManager(GameBase gameBase) {
        var audio = ResourceManager.AllocObjectSync(AUDIO_AB_NAME);
        audio.transform.SetParent(gameBase.transform);
        m_audioSource = audio.transform.Find("Audio").GetComponent<AudioSource>();
        m_musicSource = audio.transform.Find("Music").GetComponent<AudioSource>();

        InitMessage();

        // GetInt returns 0 for a missing key, so both channels start unmuted on first run; setting
        // through the properties also writes the values back.
        IsAudioMute = PlayerPrefs.GetInt(AUDIO_MUTE_KEY_NAME) == 1;
        IsMusicMute = PlayerPrefs.GetInt(Music_MUTE_KEY_NAME) == 1;
    }

    public void PlayMusic(string id) {
        if(!m_loadedAudioClipDict.ContainsKey(id)) {
            var clip = ResourceManager.LoadPrefabSync(AUDIO_PATH + id) as AudioClip;
            m_loadedAudioClipDict.Add(id, clip);
            // The clip is cached before its bundle is unloaded, so later calls reuse it without
            // loading again.
            ResourceManager.UnloadAssetBundle(AUDIO_PATH + id, false);
        }

        m_musicSource.clip = m_loadedAudioClipDict[id];
        m_musicSource.Play();
    }

    public void PlayOnce(string id) {
        if(!m_loadedAudioClipDict.ContainsKey(id)) {
            var clip = ResourceManager.LoadPrefabSync(AUDIO_PATH + id) as AudioClip;
            m_loadedAudioClipDict.Add(id, clip);
            ResourceManager.UnloadAssetBundle(AUDIO_PATH + id, false);
        }

        m_audioSource.PlayOneShot(m_loadedAudioClipDict[id]);
    }

    public void PlayOnceSingle(string id, float delay) {
        // While an id has time left, repeat calls are ignored; with delay 0.2, a second call 0.1 s
        // later plays nothing.
        if(!m_audioSingleDict.ContainsKey(id)) {
            PlayOnce(id);

            m_audioSingleList.Add(id);
            m_audioSingleDict.Add(id, delay);
        }
    }

    public void PlayOnceSingle(string[] ids, float delay) {
        // Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can be
        // picked.
        string id = ids[UnityEngine.Random.Range(0, ids.Length)];
        PlayOnceSingle(id, delay);
    }

    public bool CheckAudioSingle(string id) {
        return m_audioSingleDict.ContainsKey(id);
    }

    /// <summary>
    /// Dropping the timer lets the next PlayOnceSingle for this id play at once.
    /// </summary>
    public void StopAudioSingle(string id) {
        if (m_audioSingleDict.ContainsKey(id)) {
            m_audioSingleList.Remove(id);
            m_audioSingleDict.Remove(id);
        }
    }

    public void OnUpdate(float deltaTime) {
        if(m_audioSingleList.Count > 0) {
            for(int i = 0; i < m_audioSingleList.Count; i++) {
                var id = m_audioSingleList[i];
                m_audioSingleDict[id] -= deltaTime;
                if(m_audioSingleDict[id] <= 0) {
                    // Swap-remove: the last id overwrites slot i and the tail is dropped;
                    // decrementing i makes the moved id get checked in the same pass, e.g. [a,b,c]
                    // with b expired becomes [a,c] and c is checked next.
                    m_audioSingleList[i--] = m_audioSingleList[m_audioSingleList.Count - 1];
                    m_audioSingleDict.Remove(id);
                    m_audioSingleList.RemoveAt(m_audioSingleList.Count - 1);
                }
            }
        }
    }

    void InitMessage() {
        // Each observer maps a game message to a clip; coin gains use the throttled form, so a
        // burst of messages plays the sound at most once per 0.2 s.
        Singleton<MsgManager>.Instance.AddObserver("消耗金币", (msg) => { PlayOnce("UI_Purchase"); });
        Singleton<MsgManager>.Instance.AddObserver("获得金币", (msg) => { PlayOnceSingle("UI_GetCoin", 0.2f); });
        Singleton<MsgManager>.Instance.AddObserver("获得经验", (msg) => { PlayOnce("UI_GetExp"); });
        Singleton<MsgManager>.Instance.AddObserver("行为阻挡", (msg) => { PlayOnce("UI_Refused"); });
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.BATTLE_STATE_ENTER_ATTACK, (msg) => { PlayOnce("Battle_Start"); });
    }

    
}
