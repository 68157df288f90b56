/*
 * Loads every asset under Resources/Sound into a table keyed by clip name and keeps one persistent
 * instance. Effects play through a single shared AudioSource. Each public Sound method plays one
 * fixed clip name through SoundUtil.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * 音を扱うクラス
 */
public class AudioManager : MonoBehaviour {

    static AudioManager _audioManager;

    static AudioSource _audio;                              //SE用
    Dictionary<string, AudioClip> _soundDict;      // 音声を再生

    /*********************************/
    /****** 初期化 ********/
    /*******************************/
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void RuntimeInitialize() {

        GameObject gameObject = new GameObject("AudioManager", typeof(AudioManager));
        if(gameObject == null) Debug.Log("AudioManager 初期化失敗");
    }

    //共通データへのアクセサメソッド
    public static AudioManager GetInstance() {

        return _audioManager;
    }

    void Awake() {

        // A later AudioManager leaves the first as the instance and skips setup, so the clip table
        // and the source are built once.
        if(_audioManager != null) return;

        _audioManager = this;

        // キャンバス遷移しても破棄しない
        DontDestroyOnLoad(_audioManager);
        _audio = gameObject.AddComponent<AudioSource>();

        _soundDict = new Dictionary<string, AudioClip>();

        object[] soundList = Resources.LoadAll("Sound");
        // Each loaded asset is cast to AudioClip, so any non-clip asset in the folder throws. When
        // two clips share a name, the last one loaded is kept.
        foreach(AudioClip sound in soundList) {
            _soundDict[sound.name] = sound;               
        }
    }

    /**
     * ボタンクリック
     */
    public void SoundBtn() { SoundUtil("cursor27"); }

    /**
     * 合格音
     */
    public void SoundClear() { SoundUtil("power32"); }

    /**
     * ゲーム終了音
     */
    public void SoundEnd() { SoundUtil("fm007"); }

    /**
     * 拍手
     */
    public void SoundClap() { SoundUtil("Clapping_short"); }

    public void SoundBall() { SoundUtil("ball"); }

    public void SoundToss() { SoundUtil("swing00"); }

    public void SoundMiss() { SoundUtil("pyoro25"); }

    public void SoundSwing() { SoundUtil("swing01"); }

    public void SoundHammer1() { SoundUtil("don07"); }

    public void SoundHammer2() { SoundUtil("don15"); }

    public void SoundHammer0() { SoundUtil("hit22");  }

    /**
     * 花火
     */
    public void SoundHomerun() { SoundUtil("power27"); }

    void SoundUtil(string str) {

        // PlayOneShot starts a new sound without cutting off one still playing. A name missing
        // from the table throws KeyNotFoundException.
        _audio.PlayOneShot(_soundDict[str]);
    }
}
