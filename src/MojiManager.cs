/*
 * Pops a text effect. The object hides itself in Awake. DispMoji shows it and grows its scale by
 * 0.03 per frame, then shrinks it by 0.02 per frame until it stops. HideMoji hides it and resets
 * its scale to 1.
 */
using UnityEngine;

/**
 * 文字エフェクト用スクリプト
 */
public class MojiManager : MonoBehaviour {

    static readonly int _ST_UP = 1;
    static readonly int _ST_DOWN = 2;
    static readonly int _ST_NONE = 0;

    int _st;


    void Awake() {

        _st = _ST_NONE;
        gameObject.SetActive(false);
    }

    void Update() {

        Vector3 size = transform.localScale;

        // Both checks use the scale from before this frame's step. Starting from 1.0, the scale
        // peaks near 1.27 and stops near 1.17.
        if(_st == _ST_UP) {

            transform.localScale += new Vector3(0.03f, 0.03f);
            if(size.x > 1.23f) _st = _ST_DOWN;

        } else if(_st == _ST_DOWN) {

            transform.localScale -= new Vector3(0.02f, 0.02f);
            if(size.x < 1.2f) _st = _ST_NONE;
        }

    }

    public void DispMoji() {

        gameObject.SetActive(true);

        _st = _ST_UP;
    }

    public void HideMoji() {

        transform.localScale =  new Vector3(1.0f, 1.0f);
        gameObject.SetActive(false);
    }
}
