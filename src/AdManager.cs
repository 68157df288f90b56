/*
 * Sets up Google Mobile Ads once at startup and shows an interstitial on every fourth request. A
 * generated object runs Awake, which initializes the SDK for the current platform and requests a
 * top banner and an interstitial, unless Util.DEBUG_AD is nonzero. The interstitial is held in
 * _interAd. Closing it destroys it and loads a replacement, while a failed load destroys it and
 * sets the field to null. ShowInterAd then requests a fresh one when it finds null.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

/**
 * 広告を扱うクラス
 */
public class AdManager : MonoBehaviour {

    /// <summary>
    /// Holds the last AdManager whose Awake ran; GetInstance returns it, and it is null before
    /// that.
    /// </summary>
    static AdManager _adManager;
    /// <summary>
    /// Counts ShowInterAd calls, including calls that find no ready ad. Only a call whose count is
    /// a multiple of _INTER_AD_CNT may show an ad.
    /// </summary>
    int _interCnt;
    InterstitialAd _interAd;
    const int _INTER_AD_CNT = 4;

    // iOS
    const string _IOS_APP_ID = "YOUR_IOS_ADMOB_APP_ID";
    const string _IOS_UNIT_BANNER_ID = "YOUR_IOS_BANNER_UNIT_ID";
    const string _IOS_UNIT_INTER_ID = "YOUR_IOS_INTERSTITIAL_UNIT_ID";

    // Android
    const string _ANDROID_APP_ID = "YOUR_ANDROID_ADMOB_APP_ID";
    const string _ANDROID_UNIT_BANNER_ID = "YOUR_ANDROID_BANNER_UNIT_ID";
    const string _ANDROID_UNIT_INTER_ID = "YOUR_ANDROID_INTERSTITIAL_UNIT_ID";

    /*********************************/
    /****** 初期化 ********/
    /*******************************/
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void RuntimeInitialize() {

        // Runs after the first scene loads. Creating the object with the component triggers Awake,
        // which does the SDK setup.
        GameObject gameObject = new GameObject("AdManager", typeof(AdManager));
        if(gameObject == null) Debug.Log("AdManager 初期化失敗");
    }

    //共通データへのアクセサメソッド
    public static AdManager GetInstance() {

        return _adManager;
    }

    void Awake() {

        _adManager = this;

        _interCnt = 0;

        // キャンバス遷移しても破棄しない
        DontDestroyOnLoad(_adManager);

        // With ad debugging on, the SDK is not initialized and neither ad is requested here.
        if(Util.DEBUG_AD != 0) return;

        // 広告のビルトイン
        if(Application.platform == RuntimePlatform.Android) {
            MobileAds.Initialize(_ANDROID_APP_ID);
        } else {
            MobileAds.Initialize(_IOS_APP_ID);
        }

        // 各広告の要求
        RequestBannerAd();
        RequestInterAd();
    }

    /**
     * バナー広告
     */
    void RequestBannerAd() {

        // Every platform other than Android, the editor included, falls through to the iOS ids.
        string unitId = _IOS_UNIT_BANNER_ID;
        if(Application.platform == RuntimePlatform.Android) unitId = _ANDROID_UNIT_BANNER_ID;

        // 要求
        BannerView bannerView = new BannerView(unitId, AdSize.Banner, AdPosition.Top);
        AdRequest.Builder builder = new AdRequest.Builder();
        if(Util.DEBUG_AD_TEST == 1) { TestMode(ref builder); }
        AdRequest request = builder.Build();
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// Each call builds a new InterstitialAd, overwrites _interAd with it, attaches the three
    /// handlers to that new object and starts loading.
    /// </summary>
    void RequestInterAd() {

        // 要求
        if(Application.platform == RuntimePlatform.Android) {
            _interAd = new InterstitialAd(_ANDROID_UNIT_INTER_ID);
        } else {
            _interAd = new InterstitialAd(_IOS_UNIT_INTER_ID);
        }
        AdRequest.Builder builder = new AdRequest.Builder();
        if(Util.DEBUG_AD_TEST == 1) { TestMode(ref builder); }
        AdRequest request = builder.Build();

        // イベントハンドラの設定
        _interAd.OnAdClosed += new EventHandler<EventArgs>(ClosedInterAd);
        _interAd.OnAdFailedToLoad += new EventHandler<AdFailedToLoadEventArgs>(FailedInterAd);
        _interAd.OnAdLeavingApplication += new EventHandler<EventArgs>(LeavingInterAd);
        _interAd.LoadAd(request);
    }

    /** インター広告が閉じたイベント */
    void ClosedInterAd(object sender, EventArgs args) {
        // The ad that was just shown is released before a replacement starts loading, so a
        // preloaded interstitial can be ready for the next qualifying ShowInterAd.
        if(_interAd != null) _interAd.Destroy();
        RequestInterAd();
    }

    /** インター広告ロード失敗イベント */
    void FailedInterAd(object sender, EventArgs args) {
        Debug.Log("AdMob 広告ロード 失敗");
        // The failed ad is destroyed; the next ShowInterAd requests a new one.
        if(_interAd != null) _interAd.Destroy();
        _interAd = null;
    }

    /** インター広告アプリから離れたイベント */
    void LeavingInterAd(object sender, EventArgs args) {
        Debug.Log("AdMob アプリを離れた");
    }

    /**
     * テスト広告
     */
    void TestMode(ref AdRequest.Builder builder) {

        // iOSシミュレータ
        builder.AddTestDevice("SIMULATOR");

        // 端末登録　AdMobの開発者用ドキュメント
        if(Application.platform == RuntimePlatform.Android) {
            builder.AddTestDevice("YOUR_ANDROID_TEST_DEVICE_ID");

        } else {
            builder.AddTestDevice("YOUR_IOS_TEST_DEVICE_ID_1");
            builder.AddTestDevice("YOUR_IOS_TEST_DEVICE_ID_2");
            builder.AddTestDevice("YOUR_IOS_TEST_DEVICE_ID_3");
        }
    }

    /**
     * インター広告を表示
     */
    public void ShowInterAd() {

        _interCnt++;
        if(_interAd != null && _interAd.IsLoaded()) {
            // With _INTER_AD_CNT = 4, calls 1 to 3 show nothing and call 4 shows a loaded ad. If
            // call 4 finds no ready ad, the count still rises, so the next chance is call 8.
            if(_interCnt % _INTER_AD_CNT == 0) {
                _interAd.Show();
            }
        } else {
            // An ad still loading is left to finish; a new one is requested only when there is none,
            // as before the first request or after a failed load.
            Debug.Log("AdMob 全画面広告の準備ができていない");
            if(_interAd == null) RequestInterAd();
        }
    }
}
