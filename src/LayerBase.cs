/*
 * Sets 60 FPS, fits the camera to a 640×1136 portrait layout and quits the app on the Android back
 * key.
 */
using UnityEngine;

/**
 * 各レイヤーのベースになるクラス
 */
public class LayerBase : MonoBehaviour {

    const int _FRAME_RATE = 60;
    const float _ORTHOGRAPHIC_SIZE = 5.68f;
    const float _WIDTH = 640.0f;
    const float _HEIGHT = 1136.0f;
    const float _ASPECT = _HEIGHT / _WIDTH;
    protected Camera _cam;

    protected virtual void Awake() {

        // 60FPS
        Application.targetFrameRate = _FRAME_RATE;
        _cam = GetComponent<Camera>();

        // 開発機 2048 ✕ 1536, 比率1.3333
        float aspect = (float)Screen.height / (float)Screen.width;
        float orthographicSize = _ORTHOGRAPHIC_SIZE;
        // On a wider screen the viewport is narrowed and centered. For 1536×2048, ratio =
        // 1136/2048 ≈ 0.555 and hekosa ≈ 640/852 ≈ 0.75, so the view starts at x ≈ 0.125.
        if(_ASPECT > aspect) {          // 横長 指定Aspect > 端末Aspect iPhone8,SE,7,6,6s,5S,5C,5,4S,4, iPad全般
            //カメラの幅を640にして、高さが1136になるようにする
            float ratio = _HEIGHT / Screen.height;
            float hekosa = _WIDTH / (Screen.width * ratio);
            _cam.rect = new Rect((1.0f - hekosa) / 2.0f, 0, hekosa, 1);

        } else {                        // 縦長 指定Aspect = 16 / 9 < 端末Aspect iPhoneX, iPhoneXs, iPhoneXSMax 
            // On a taller screen the width is kept and more height is shown. For 1125×2436, 5.68 ×
            // 2.165 / 1.775 ≈ 6.93.
            orthographicSize = _ORTHOGRAPHIC_SIZE * (aspect / _ASPECT);
        }
        _cam.orthographicSize = orthographicSize;
    }

    void Update() {

        // 端末のバックキーを押されたときの処理
        if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {

            Application.Quit();
        }
    }
}
