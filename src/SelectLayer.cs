/*
 * Builds the stage select screen from the highest unlocked stage in PlayerPrefs (default 1, or a
 * debug override). Buttons Btn1 up to that stage start their stage, and the highest gets the red
 * sprite. Later buttons lose their label and show the key sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// セレクトレイヤー
/// </summary>
public class SelectLayer : LayerBase
{
	/// <summary>
	/// 鍵のボタン
	/// </summary>
	private Image _btnKey;

	/// <summary>
	/// 新規ボタン
	/// </summary>
	private Image _btnRed;

	/// <summary>
	/// キャンバス
	/// </summary>
	public CanvasBase _canvasBase;

	protected override void Awake()
	{
		base.Awake();
	}

	private void Start()
	{
		// ステージNoの取得
		int maxStageNo = PlayerPrefs.GetInt(Util.DB_MAX_STAGE_NO, 1);
		if (Util.DEBUG_SELECT != 0) {
			maxStageNo = Util.DEBUG_SELECT;
		}

		GameObject canvasObj = GameObject.Find ("Canvas");
		foreach (Transform ele in canvasObj.transform) {
			if (ele.name == "BtnKey") {
				_btnKey = ele.GetComponent<Image>();
			} else if (ele.name == "BtnRed") {
				_btnRed = ele.GetComponent<Image>();
			}
		}

		foreach (Transform ele in canvasObj.transform) {
			for (int i = 1; i <= Util.MAX_STAGE; i++) {
				if (i <= maxStageNo) {
					if (ele.name == "Btn" + i) {
						// A fresh local per iteration so each listener starts its own stage rather
						// than the loop's final value.
						int stageNo = i;
						ele.GetComponent<Button> ().onClick.AddListener (() => {
							_canvasBase.GoGame (stageNo);
						});
						if (i == maxStageNo) {
							ele.GetComponent<Image> ().sprite = _btnRed.sprite;
						}
					}
				} else if (i > maxStageNo) {
					if (ele.name == "Btn" + i) {
						ele.GetComponentInChildren<Text> ().text = string.Empty;
						ele.GetComponent<Image> ().sprite = _btnKey.sprite;
					}
				}
			}
		}
	}
}
