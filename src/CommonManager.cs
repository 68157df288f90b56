/*
 * Keeps data that must outlive scene loads: the chosen stage number and the scene to return to
 * from help. One instance is created after the first scene loads and kept across loads.
 * GetInstance returns null until its Awake runs.
 */
using UnityEngine;

/**
 * 共通のデータを扱うクラス
 */
public class CommonManager : MonoBehaviour {

    static CommonManager _commonManager;
    int _stageNo;
    string _helpFromScene;

    //初期化
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void RuntimeInitialize()
    {
        GameObject gameObject = new GameObject("CommonManager", typeof(CommonManager));
        if (gameObject == null) Debug.Log("CommonManager 初期化失敗");
    }

    //共通データへのアクセサメソッド
    public static CommonManager GetInstance() {

        return _commonManager;
    }

    void Awake() {

        if(_commonManager != null) return;

        _commonManager = this;

        // キャンバス遷移しても破棄しない
        DontDestroyOnLoad(_commonManager);

        // By default the stage is 1, and help returns to EditLayer unless GoGame stored a stage
        // scene.
        _stageNo = 1;
        _helpFromScene = "EditLayer";
    }

    /**
     * ステージ番号を保存
     */
    public void SetStageNo(int no) {

        _stageNo = no;
    }

    public int GetStageNo() {

        return _stageNo;
    }

    public void SetHelpFromScene(string scene) {

        _helpFromScene = scene;
    }

    public string GetHelpFromScene() {

        return _helpFromScene;
    }
}
