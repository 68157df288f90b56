/*
 * Shows up to four promotional app icons on the title screen. IconAd downloads a platform-specific
 * text list. If the request fails, LocalIcon fills all four slots from built-in images and store
 * links. Otherwise the first valid line is displayed first, and the remaining lines form a pool
 * repeated by weight. Remaining slots are filled by random draws that skip app ids already shown.
 * GetIconImg fetches each chosen image, and BtnIcon opens the store link at the tapped index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// タイトルレイヤー
/// </summary>
public class TitleLayer : LayerBase
{
	public RawImage[] _iconList;
	public Text[] _iconNameList;
	public Image _iconNew;
    /// <summary>
    /// The list order matches the slot indices used by GetIconImg, the name labels and BtnIcon.
    /// </summary>
    private List<IconObject> _dispIconList = new List<IconObject>();

	// アプリ名
	private const string _APP_NAME = "hammer";
	// アイコンURL
	private const string _ICON_URL_IOS = "https://icons.example/icon/txt/list_ios.txt";
	private const string _ICON_URL_ANDROID = "https://icons.example/icon/txt/list_android.txt";
	// ローカルアイコン
	private static readonly string[] _localIcon1 = {"0000000001", "pickel", "ﾊﾟﾜｰｼｮﾍﾞﾙ"};
	private static readonly string[] _localIcon2 = {"0000000002", "spider", "ｽﾊﾟｲﾀﾞｰﾌｫｰﾙ"};
	private static readonly string[] _localIcon3 = {"0000000003", "jumpwall2", "壁げりｼﾞｬﾝﾌﾟ"};
	private static readonly string[] _localIcon4 = {"0000000004", "stack2", "ﾌﾞﾛｯｸﾂﾐﾂﾐ"};
	// ローカルアイコンのURL
	private const string _localiOSUrl = "https://itunes.apple.com/app/apple-store/id{0}?pt=0000000&ct=ic&mt=8";
	private const string _localAndroidUrl = "https://play.google.com/store/apps/details?id=jp.example.{0}";

	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{
		// Slots stay hidden until an image is assigned to them.
		for (int i = 0; i < 4; ++i) {
			_iconList [i].gameObject.SetActive (false);
		}
		_iconNew.gameObject.SetActive (false);

		StartCoroutine (IconAd ());
	}

	private void TestFilter()
	{
		
	}

	/// <summary>
	/// アイコン広告を作る
	/// </summary>
	/// <returns>The advertising.</returns>
	private IEnumerator IconAd()
	{
		string iconUrl = _ICON_URL_IOS;
		if (Application.platform == RuntimePlatform.Android) {
			iconUrl = _ICON_URL_ANDROID;
			Debug.Log ("----- Android です");
		}

		UnityWebRequest request = UnityWebRequest.Get(iconUrl);
		request.method = "GET";
		yield return request.SendWebRequest();
		// Any network or HTTP error falls back to the built-in icons.
		if (request.isNetworkError || request.isHttpError) {
			Debug.Log("Iconテキスト取得エラー : " + request.error);
			LocalIcon ();
		} else {
			string[] separator = { "\n" };
			// Each line is space separated: app id first, at least five fields, and six after the
			// first entry, whose field at index 5 is read as a weight.
			string[] iconArry = request.downloadHandler.text.Split(separator, System.StringSplitOptions.None);

			int idx = 0;
			List<string> singleList = new List<string> ();
			foreach (string iconStr in iconArry) {
				string[] oneIcon = iconStr.Split (' ');
				// 自分のアプリか？
				if (oneIcon [0].Equals (_APP_NAME)) {
					continue;
				}
				// 項目数
				if (oneIcon.Length < (idx == 0 ? 5 : 6)) {
					continue;
				}
				idx++;
				if (idx == 1) {
					_dispIconList.Add (new IconObject (oneIcon));
				} else {
					// Index 5 is the weight.
					int cnt = int.Parse (oneIcon [5]);
					for (int j = 0; j < cnt; ++j) {
						singleList.Add (iconStr);
					}
				}
			}

			// 1個目以外を埋める
			int fillCnt = 4 - _dispIconList.Count;
			for (int i = 0; i < fillCnt; ++i) {
				// 表示していないアプリが残っていない
				if (!singleList.Exists (s => !_dispIconList.Exists (ico => s.Split (' ') [0].Equals (ico.GetAppId ())))) {
					break;
				}
				int iconIdx = RandomIdx (singleList);
				string[] oneIcon = singleList[iconIdx].Split(' ');
				_dispIconList.Add (new IconObject (oneIcon));
			}

			int imgIdx = 0;
			foreach (IconObject ico in _dispIconList) {
				// Image downloads run concurrently. Names are set at once, but each icon becomes
				// visible only when its own image arrives.
				StartCoroutine (GetIconImg (ico.GetImgUrl (), imgIdx));
				_iconNameList [imgIdx].text = ico.GetName ();
				imgIdx++;
			}
		}
		request.Dispose ();
	}

	/// <summary>
	/// ランダムで取る順番を決める
	/// </summary>
	/// <returns>The idx.</returns>
	/// <param name="iconList">Icon list.</param>
	private int RandomIdx(List<string> iconList)
	{
		// Redraws recursively until a non-duplicate app id is found; IconAd draws only while the
		// pool holds an app not shown yet, so fewer than four icons may show.
		int idx = Random.Range (0, iconList.Count);
		string iconStr = iconList[idx];
		string[] iconArray = iconStr.Split(' ');

		// 重複チェック
		bool dupli = false;
		// Compares field 0, the app id, against every displayed icon.
		foreach (IconObject chkIcon in _dispIconList) {
			if (iconArray [0].Equals (chkIcon.GetAppId ())) {
				dupli = true;
			}
		}

		if (dupli) {
			idx = RandomIdx(iconList);
		}

		return idx;
	}

	/// <summary>
	/// アイコン画像をWEBから取得
	/// </summary>
	/// <returns>The icon image.</returns>
	/// <param name="url">URL.</param>
	/// <param name="idx">Index.</param>
	private IEnumerator GetIconImg(string url, int idx)
	{
		UnityWebRequest req = UnityWebRequestTexture.GetTexture (url);
		yield return req.SendWebRequest();
		if (req.isNetworkError || req.isHttpError) {
			Debug.Log("Icon画像取得エラー : " + req.error);
		} else {
			_iconList[idx].texture = DownloadHandlerTexture.GetContent(req);
			_iconList[idx].gameObject.SetActive(true);
			// NEWをつける
			if (idx == 0) {
				_iconNew.gameObject.SetActive (true);
			}
		}
		req.Dispose ();
	}
		
	/// <summary>
	/// 押した時
	/// </summary>
	/// <param name="idx">Index.</param>
	public void BtnIcon(int idx)
	{
		Debug.Log ("BtnIcon : " + idx);
		// idx must be below _dispIconList.Count; slots that received no icon have no entry.
		Application.OpenURL(_dispIconList[idx].GetStoreUrl());
	}

	/// <summary>
	/// ローカルのアイコンを使う
	/// </summary>
	private void LocalIcon()
	{
		GameObject canvasObj = GameObject.Find ("Canvas");
		List<string[]> localList = new List<string[]>();
		localList.Add(_localIcon1);
		localList.Add(_localIcon2);
		localList.Add(_localIcon3);
		localList.Add(_localIcon4);

		// For slot i, finds the Canvas child LocalIcon{i+1}, copies its texture, and shows field 2
		// as the name.
		for (int i = 0; i < 4; ++i) {
			foreach (Transform ele in canvasObj.transform) {
				if (ele.name == "LocalIcon" + (i + 1)) {
					_iconList [i].texture = ele.GetComponent<Image> ().mainTexture;
					_iconList [i].gameObject.SetActive (true);
					_iconNameList [i].text = localList[i][2];

					// The store link uses field 0 on iOS and field 1 on Android.
					string url1 = string.Format (_localiOSUrl, localList [i] [0]);
					if (Application.platform == RuntimePlatform.Android) {
						url1 = string.Format (_localAndroidUrl, localList [i] [1]);
					}
					_dispIconList.Add (new IconObject (url1));
				}
			}
		}
	}
}
