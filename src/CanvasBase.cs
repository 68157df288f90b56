/*
 * Moves between scenes from button handlers. Most transitions play the click sound and load the
 * scene after 0.15 seconds. The Silent variants and GoClear load after 0.01 seconds with no sound.
 * _isPush lets each instance start only one sounded transition, so further taps during the delay
 * do nothing. CommonManager carries the stage number and the scene to return to after help.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/**
 * 画面遷移を扱うクラス
 */
public class CanvasBase : MonoBehaviour {

    /// <summary>
    /// Cleared only in Awake. Each loaded scene brings its own instance, so within a scene it stays
    /// set after the first GoLayer.
    /// </summary>
    bool _isPush;
    GameLayer _gameLayer;

    void Awake() {

        _isPush = false;
    }

    public void GoSelect() { GoLayer("SelectLayer"); }

    /// <summary>
    /// Skips both _isPush and the click sound.
    /// </summary>
    public void GoSelectSilent() { StartCoroutine(GoLayerE(0.01f, "SelectLayer")); }

    public void GoEdit() { 
        if(Util.DEBUG_CLEAR == 1) {
            GoLayer("ClearLayer");
            return;
        }
        GoLayer("EditLayer");
    }

    public void GoTitle() { GoLayer("TitleLayer"); }

    public void GoResult() { GoLayer("ResultLayer"); }

    public void GoResultSilent() { StartCoroutine(GoLayerE(0.01f, "ResultLayer")); }

    public void GoHelp() { GoLayer("HelpLayer"); }

    public void GoClear() { StartCoroutine(GoLayerE(0.01f, "ClearLayer")); }

    /**
     * ヘルプに行く前のシーンに戻る
     */
    public void GoFromHelp() {

        GoLayer(CommonManager.GetInstance().GetHelpFromScene());
    }

    /**
     * ゲームリザルトシーンに戻る
     */
    public void GoGameResult() {

       GoLayer("Stage" + CommonManager.GetInstance().GetStageNo());
    }

    /**
     * ゲームシーンに遷移
     */
    public void GoGame(int stageNo) {

        // For example, stage 5 gives "Stage5".
        string sceneName = "Stage" + stageNo;
        // While the help flag is 0 or missing, the stage scene name is stored and help is shown
        // first. GoFromHelp later loads the stored name.
        int helpFlag = PlayerPrefs.GetInt(Util.DB_HELP_LAYER, 0);
        if(helpFlag == 0) {

            // ヘルプレイヤーを挟む
            CommonManager.GetInstance().SetHelpFromScene(sceneName);
            GoLayer("HelpLayer");

        }else {

            GoLayer(sceneName);
        }
    }

    /**
     * プライバシーポリシー
     */
    public void GoPolicy() {

        AudioManager.GetInstance().SoundBtn();
        // The delay lets the click sound start before the URL opens. Invoke finds the method by
        // its name string, so renaming GoPolicyE stops the call.
        Invoke("GoPolicyE", 0.15f);
    }

    void GoPolicyE() {

        Application.OpenURL("https://app-maker.example/web/policy.html");
    }

    /**
     * ストアに行く
     */
    public void GoStore() {
        
        AudioManager.GetInstance().SoundBtn();
        Invoke("GoStoreE", 0.15f);
    }

    void GoStoreE() {

        if(Application.platform == RuntimePlatform.Android) {
            Application.OpenURL("https://app-maker.example/web/android.html");
        } else {
            Application.OpenURL("https://itunes.apple.com/jp/developer/app-maker/id000000000");
        }
    }

    // ボタンにくっつける
    void GoLayer(string layerName) {

        if(_isPush) return;

        _isPush = true;
        AudioManager.GetInstance().SoundBtn();
        StartCoroutine(GoLayerE(0.15f, layerName));
    }

    IEnumerator GoLayerE(float delay, string layerName) {

        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(layerName);
    }
}
