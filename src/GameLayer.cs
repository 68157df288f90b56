/*
 * Runs one batting stage. ReadyBall loads a pitch and Toss launches it with a stage-specific
 * velocity. Update follows a hit ball with camera pan, zoom and parallax background, and judges it
 * a miss or a home run. Outcomes chain through Invoke timers: Miss and non-final home runs lead to
 * NextBall, which resets the scene and calls ReadyBall again. The game ends in GameOver when the
 * pitches run out, or in Clear on the third home run. The _st field gates these transitions, and
 * Toss resets it for every new pitch.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// ゲームレイヤー
/// </summary>
public class GameLayer : LayerBase
{

	// 定数
	private const int _ST_NONE = 0;
	/// <summary>
	/// _ST_NONE means a pitch is in play; MISS and CLEAR mark the pitch's outcome; END blocks any
	/// further GameOver or Clear.
	/// </summary>
	private const int _ST_MISS = 1;
	private const int _ST_CLEAR = 2;
	private const int _ST_END = 3;

	/// <summary>
	/// Resting position of the background. Update shifts its x by a third of the camera x for
	/// parallax.
	/// </summary>
	private const float _BACK_X = 0.3f;
	private const float _BACK_Y = 5.65f;

	/// <summary>
	/// Player
	/// </summary>
	private Player _playerObj;

	/// <summary>
	/// Resting spot of the ball, restored by NextBallE before each pitch.
	/// </summary>
	private const float _BALL_X = 2.738f;
	private const float _BALL_Y = -3.636f;
	/// <summary>
	/// ボール
	/// </summary>
	private Ball _ballObj;
	/// <summary>
	/// The ball is kinematic (held still) while waiting and becomes dynamic in Toss.
	/// </summary>
	private Rigidbody2D _ball;

	// 文字
	private MojiManager _mojiMiss;
	private MojiManager _mojiEnd;
	private MojiManager _mojiHomerun;
	private MojiManager _mojiClear;

	// 背景
	private GameObject _gameBack;
	private Picher _picherBall;

	// フィルタ
	private Image _filter;
	// ホームラン
	private Image _homerun1;
	private Image _homerun2;
	private Image _homerun3;

	// 状態
	private int _st;
	// ステージNo
	private int _stageNo;
	// ヒット判定
	private bool _isHit;
	// 飛び終わり
	private bool _isOver;
	// カメラのオフセット位置
	private float _cameraSa;
	// カメラオリジナルサイズ
	private float _orgSize;
	// ゴールのX座標
	private float _goalX;
	// 投げれるボールの数
	private int _lifeCnt;
	// ホームランカウント
	private int _homerunCnt;

	protected override void Awake()
	{
		base.Awake();
		// 初期化
		_st = _ST_NONE;
		_isHit = false;
		_isOver = false;
		_cameraSa = 0;
		// Five pitches per game. ReadyBall decrements before each toss, so after the fifth outcome
		// the count is 0 and NextBall calls GameOver.
		_lifeCnt = 5;
		_homerunCnt = 0;
		// A positive debug value replaces the default pitch count.
		if (Util.DEBUG_LIFE > 0) {
			_lifeCnt = Util.DEBUG_LIFE;
		}

		// 画面サイズ取得
		_orgSize = _cam.orthographicSize;
		// _orgSize is the zoom baseline. Update scales it by up to 2, and NextBallE restores it.
		Debug.Log ("_orgSize : " + _orgSize);

		// ステージNo取得
		string activeSceneName = SceneManager.GetActiveScene().name;
		// The scene must be named "Stage" plus a number, e.g. "Stage12" becomes "12" and then 12;
		// any other name makes int.Parse throw.
		string stageNo = activeSceneName.Replace ("Stage", string.Empty);
		_stageNo = int.Parse(stageNo);
		CommonManager.GetInstance ().SetStageNo (_stageNo);
	}

	private void Start()
	{
		// 文字などを取得
		foreach (Transform trans in GameObject.Find("GameCanvas").transform) {
			// Only direct children of GameCanvas are searched. A child that is absent leaves its
			// field null.
			if (trans.name == "MojiMiss") {
				_mojiMiss = trans.GetComponent<MojiManager>();
			}
			else if (trans.name == "MojiEnd") {
				_mojiEnd = trans.GetComponent<MojiManager>();
			}
			else if (trans.name == "MojiHomerun") {
				_mojiHomerun = trans.GetComponent<MojiManager>();
			}
			else if (trans.name == "MojiClear") {
				_mojiClear = trans.GetComponent<MojiManager>();
			}
			else if (trans.name == "Filter") {
				_filter = trans.GetComponent<Image>();
			}
			else if (trans.name == "Homerun1") {
				_homerun1 = trans.GetComponent<Image>();
			}
			else if (trans.name == "Homerun2") {
				_homerun2 = trans.GetComponent<Image>();
			}
			else if (trans.name == "Homerun3") {
				_homerun3 = trans.GetComponent<Image>();
			}
		}

		// フィルタ
		_filter.CrossFadeAlpha(0, 0.3f, true);

		// Playerを取得
		_playerObj = GameObject.Find ("PlayerObj").GetComponent<Player>();
		// setSpeed multiplies the Player's swing angular speed, and unlisted stages keep the base
		// speed; e.g. stage 18 gives 3800 × 8.1 = 30780 degrees per second.
		switch (_stageNo) {
		case 1:
		case 2:
		case 3:
		case 4:
		case 9:
		case 10:
		case 11:
		case 12:
			_playerObj.setSpeed (1f);
			break;
		case 5:
		case 8:
			_playerObj.setSpeed (1.4f);
			break;
		case 6:
		case 7:
			_playerObj.setSpeed (1.3f);
			break;
		case 13:
		case 14:
		case 15:
			_playerObj.setSpeed (3.2f);
			break;
		case 16:
		case 17:
			_playerObj.setSpeed (3.6f);
			break;
		case 18:
			_playerObj.setSpeed (8.1f);
			break;
		case 19:
			_playerObj.setSpeed (4);
			break;
		case 20:
			_playerObj.setSpeed (3);
			break;
		}


		// ボールを取得
		_ballObj = GameObject.Find ("BallObj").GetComponent<Ball>();
		_ball = _ballObj.GetComponent<Rigidbody2D>();
		// Kinematic so the ball waits at its resting spot until Toss releases it.
		_ball.isKinematic = true;

		// 背景
		_gameBack = GameObject.Find ("GameBack");

		// ピッチャーボール
		_picherBall = GameObject.Find ("PicherBall").GetComponent<Picher>();

		// ゴールX
		_goalX = GameObject.Find ("GoalObj").transform.position.x;

		// ホームラン
		_homerun1.CrossFadeAlpha(0.18f, 0.01f, true);
		_homerun2.CrossFadeAlpha(0.18f, 0.01f, true);
		_homerun3.CrossFadeAlpha(0.18f, 0.01f, true);

		// ボール読み込み
		Invoke("ReadyBall", 1F);
	}

	/// <summary>
	/// ボール読み込み
	/// </summary>
	private void ReadyBall()
	{
		// A pitch is used up when it is loaded, before it is thrown.
		_lifeCnt--;
		_picherBall.MoveBall();
		Invoke("Toss", 0.7F);
	}

	/// <summary>
	/// ボールを投げる
	/// </summary>
	private void Toss()
	{
		AudioManager.GetInstance().SoundToss();
		// Resetting to NONE re-enables the Miss and HomeRun judgements for this pitch.
		_st = _ST_NONE;
		_ballObj.InitBall();
		_ball.isKinematic = false;
		// Default velocity (-2.18, 9) is used by stages 1 and 9 and any stage not listed. Other
		// stages subtract a random amount from x and may change y.
		float x = -2.18f;
		float y = 9;
		if (_stageNo == 1) {
			;
		} else if (_stageNo == 2) {
			float v = Random.Range (0, 1f) * 0.6f;
			x = -1.8f - v;
		} else if (_stageNo == 3) {
			float v = Random.Range (0, 1f) * 0.8f;
			x = -2.7f - v;
			y = 7.6f;
		} else if (_stageNo == 4) {
			x = -1.5f - Random.Range (0, 1f) * 0.7f;
			y = 10.5f;
		} else if (_stageNo == 5) {
			float v = Random.Range (0, 1f) * 0.6f;
			x = -1.8f - v;
		} else if (_stageNo == 6) {
			x = -1.8f - Random.Range (0, 1f);
			y = 8;
		} else if (_stageNo == 7) {
			x = -3.65f - Random.Range (0, 1f) * 0.2f;
			y = 6;
		} else if (_stageNo == 8) {
			// Picks one of three pitches from (int)(r*100)%3 with r in [0,1]; e.g. r = 0.47 gives
			// 47 % 3 = 2, so x lands in [-2.65, -2.45] with y 9.
			int a = (int)(Random.Range (0, 1f) * 100) % 3;
			if (a == 0) {
				x = -3.65f - Random.Range (0, 1f) * 0.2f;
				y = 7;
			} else if (a == 1) {
				x = -1.65f - Random.Range (0, 1f) * 0.2f;
				y = 9;
			} else {
				x = -2.45f - Random.Range (0, 1f) * 0.2f;
				y = 9;
			}
		} else if (_stageNo == 9) {
			;
		} else if (_stageNo == 10) {
			x = -2f - Random.Range (0, 0.8f);
			y = 8;
		} else if (_stageNo == 11) {
			x = -1.5f - Random.Range (0, 1f) * 0.7f;
			y = 10.5f;
		} else if (_stageNo == 12) {
			x = -1.8f - Random.Range (0, 1f);
			y = 8;
		} else if (_stageNo == 13) {
			x = -1.8f - Random.Range (0, 1f) * 0.6f;
		} else if (_stageNo == 14) {
			int a = (int)(Random.Range (0, 1f) * 100) % 3;
			if (a == 0) {
				x = -3.65f - Random.Range (0, 1f) * 0.2f;
				y = 7;
			} else if (a == 1) {
				x = -1.65f - Random.Range (0, 1f) * 0.2f;
				y = 9;
			} else {
				x = -2.45f - Random.Range (0, 1f) * 0.2f;
				y = 9;
			}
		} else if (_stageNo == 15) {
			int a = (int) (Random.Range (0, 1f) * 100) % 2;
			if (a == 0) {
				x = -2.3f - Random.Range (0, 1f) * 0.2f;
				y = 7;
			} else {
				x = -3.3f - Random.Range (0, 1f) * 0.3f;
				y = 7;
			}
		} else if (_stageNo == 16) {
			x = -1.6f - Random.Range (0, 1f) * 0.6f;
		} else if (_stageNo == 17) {
			x = -2.8f - Random.Range (0, 1f) * 0.6f;
			y = 7;
		} else if (_stageNo == 18) {
			x = -2.6f - Random.Range (0, 1f) * 0.2f;
			y = 7;
		} else if (_stageNo == 19) {
			int a = (int)(Random.Range (0, 1f) * 100) % 3;
			if (a == 0) {
				x = -2.7f;
				y = 7;
			} else {
				// Two thirds of stage 19 pitches use x between -7.5 and -9, a fast low pitch.
				x = -7.5f - Random.Range (0, 1f) * 1.5f;
				y = 5.65f;
			}
		} else if (_stageNo == 20) {
			// Six-way pick in which a = 2 and a = 3 share a branch, giving it double weight; e.g.
			// r = 0.33 gives 33 % 6 = 3, so x is in [-5.5, -4.5] with y 6.
			int a = (int)(Random.Range (0, 1f) * 100) % 6;
			if (a == 0) {
				x = -2f;
				y = 12;
			} else if (a == 1) {
				x = -2.5f - Random.Range(0, 1f) * 0.2f;
				y = 6;
			} else if (a <= 3) {
				x = -4.5f - Random.Range(0, 1f) * 1f;
				y = 6;
			} else {
				x = -1f - Random.Range(0, 1f) * 0.2f;
				y = 12;
			}
		}

		_ball.velocity = new Vector2 (x, y);
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// ゲーム中にキー入力でリザルトに飛ぶやつ
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
			GoResult ();
			return;
		}

		// Zeroing angular velocity every frame keeps the ball from spinning.
		_ball.angularVelocity = 0;
		Vector3 ballPos = _ball.transform.position;
		float ballX = ballPos.x;
		float ballY = ballPos.y;

		Vector3 camPos = _cam.transform.position;
		float camX = camPos.x;
		float camY = camPos.y;

		// Tracking runs only while the pitch is in play or after a home run; a miss or the end
		// state freezes the camera.
		if (_st == _ST_NONE || _st == _ST_CLEAR) {
			if (_isHit) {
				// ボールが後ろに戻ったら判定
				if (_st == _ST_NONE) {
					// Judged only in NONE, so at most one outcome per pitch. A ball coming back
					// left of -2.5 is a miss, and one passing the goal x is a home run.
					if (ballX < -2.5f) {
						Miss ();
					} else if (ballX > _goalX) {
						HomeRun ();
					}
				}

				// After the camera clamps at the right limit 29.2, _isOver stops all camera and
				// background updates until NextBallE.
				if (_isOver == false) {
					// カメラ移動
					if (ballX > camX) {
						// Keeps the ball at the offset recorded by HammerHit, clamped to [0,
						// 29.2]; y is reset to 0 here and raised again by the zoom step.
						float cameraX = ballX - _cameraSa;
						if (cameraX < 0) {
							cameraX = 0;
						}
						if (cameraX > 29.2f) {
							cameraX = 29.2f;
							_isOver = true;
						}

						_cam.transform.position = new Vector3(cameraX, 0, -10);
					}
					// カメラの補正
					float newCamX = _cam.transform.position.x;

					// 画面ズーム
					if (ballY > 2.5f) {
						// Ratio grows linearly from 1 at y 2.5 to a cap of 2 at y 12; e.g. y 7.25
						// gives 1 + 4.75 / 9.5 = 1.5.
						float ratio = 1f + (ballY - 2.5f) / (9.5f);
						if (ratio >= 2) {
							ratio = 2;
						}
						_cam.orthographicSize = _orgSize * ratio;

						// カメラの高さ補正
						float newHeight = 3f - (1.75f - ratio) * 4f;
						if (newHeight < 0) {
							newHeight = 0;
						}
						_cam.transform.position = new Vector3(newCamX, newHeight, -10);
					}else {
						_cam.orthographicSize = _orgSize;
					}

					// 背景移動
					_gameBack.transform.position = new Vector3(_BACK_X + newCamX / 3f, _BACK_Y, 0);
				}
			}
		}
	}

	/// <summary>
	/// ボタン左
	/// </summary>
	public void BtnLeft()
	{
		// UI button handlers forward directly to the Player.
		_playerObj.MoveLeft();
	}

	/// <summary>
	/// ボタン右
	/// </summary>
	public void BtnRight()
	{
		_playerObj.MoveRight();
	}

	/// <summary>
	/// ボタンを離した
	/// </summary>
	public void BtnMoveCancel()
	{
		_playerObj.MoveCancel();
	}

	/// <summary>
	/// ボタンハンマー
	/// </summary>
	public void BtnHammer()
	{
		_playerObj.Hammer();
	}

	/// <summary>
	/// ボールヒット
	/// </summary>
	public void HammerHit()
	{
		// Enables tracking in Update and stores the ball's horizontal offset from the camera so
		// the follow does not jump. If the ball is left of the camera, the earlier _cameraSa
		// stays.
		_isHit = true;

		float xOffset = _ball.transform.position.x - _cam.transform.position.x;
		if (xOffset > 0) {
			_cameraSa = xOffset;
		}
	}

	/// <summary>
	/// 次のボールへ
	/// </summary>
	private void NextBall()
	{
		// With no pitches left, the game ends instead of loading another ball.
		if (_lifeCnt <= 0) {
			GameOver();
			return;
		}

		// Fades to the filter over 0.3 s; NextBallE resets the scene at 0.5 s while it is covered,
		// then fades back.
		_filter.CrossFadeAlpha(1, 0.3f, true);
		Invoke("NextBallE", 0.5F);
	}

	/// <summary>
	/// 次のボールへ.
	/// </summary>
	private void NextBallE()
	{
		_isHit = false;
		_isOver = false;
		// Restores camera position, zoom and background to their starting state.
		_cam.transform.position = new Vector3(0, 0, -10);
		_cam.orthographicSize = _orgSize;
		_gameBack.transform.position = new Vector3(_BACK_X, _BACK_Y, 0);

		_mojiMiss.HideMoji();
		_mojiHomerun.HideMoji();
		_ball.velocity = new Vector2 (0, 0);
		// Zero velocity and kinematic so the ball sits at rest until the next Toss.
		_ball.isKinematic = true;
		_ball.transform.position = new Vector3(_BALL_X, _BALL_Y, 0);
		_filter.CrossFadeAlpha(0, 0.3f, true);

		// ボール読み込み
		Invoke("ReadyBall", 1F);
	}

	/// <summary>
	/// ミス
	/// </summary>
	public void Miss()
	{
		// Only the first outcome of a pitch counts.
		if (_st != _ST_NONE) {
			return;
		}
		_st = _ST_MISS;
		AudioManager.GetInstance().SoundMiss();
		_mojiMiss.DispMoji();

		Invoke("NextBall", 1.3F);
	}

	/// <summary>
	/// ゲームオーバー
	/// </summary>
	public void GameOver()
	{
		// Prevents a second end sequence if GameOver is reached twice.
		if (_st == _ST_END) {
			return;
		}
		_st = _ST_END;
		_mojiMiss.HideMoji();
		_mojiHomerun.HideMoji();

		// Staging: GameOver hides the texts, GameOverE shows the end text 0.2 s later, and the
		// result screen follows 1.5 s after that.
		Invoke("GameOverE", 0.2F);
	}

	/// <summary>
	/// ゲームオーバー
	/// </summary>
	public void GameOverE()
	{
		AudioManager.GetInstance().SoundEnd();
		_mojiEnd.DispMoji();

		Invoke("GoResult", 1.5F);
	}

	/// <summary>
	/// ホームラン
	/// </summary>
	private void HomeRun()
	{
		if (_st != _ST_NONE) {
			return;
		}
		_st = _ST_CLEAR;
		// CLEAR keeps Update following the ball but stops further judging.
		_ballObj.Homerun();
		Invoke("HomeRunE", 0.3F);
	}

	private void HomeRunE()
	{
		AudioManager.GetInstance().SoundHomerun ();
		_mojiHomerun.DispMoji();
		// The third home run goes to Clear instead of NextBall, so a stage needs 3 home runs in 5
		// pitches.
		_homerunCnt++;
		if (_homerunCnt == 1) {
			_homerun1.CrossFadeAlpha(1, 0.5f, true);
		} else if (_homerunCnt == 2) {
			_homerun2.CrossFadeAlpha(1, 0.5f, true);
		} else if (_homerunCnt == 3) {
			_homerun3.CrossFadeAlpha(1, 0.5f, true);

			// クリアした
			Invoke("Clear", 1.3F);
			return;
		}

		Invoke("NextBall", 1.3F);
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear()
	{
		if (_st == _ST_END) {
			return;
		}
		_st = _ST_END;
		_mojiHomerun.HideMoji();

		Invoke("ClearE", 0.2F);
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void ClearE()
	{
		AudioManager.GetInstance().SoundClear();
		_mojiClear.DispMoji();

		// クリアしてステージ解放
		int maxStageNo = PlayerPrefs.GetInt(Util.DB_MAX_STAGE_NO, 1);
		if (maxStageNo <= _stageNo) {
			PlayerPrefs.SetInt(Util.DB_MAX_STAGE_NO, _stageNo + 1);
		}

		// The final stage leads to the clear screen; other stages go back to stage select.
		if (_stageNo == Util.MAX_STAGE) {
			Invoke("GoClear", 1.5F);
		} else {
			Invoke("GoSelect", 1.5F);
		}
	}

	/// <summary>
	/// リザルトへ
	/// </summary>
	public void GoResult(){
		// Scene transitions are delegated to the CanvasBase on GameCanvas.
		GameObject.Find ("GameCanvas").GetComponent<CanvasBase> ().GoResultSilent ();
	}

	/// <summary>
	/// セレクトへ
	/// </summary>
	public void GoSelect(){
		GameObject.Find ("GameCanvas").GetComponent<CanvasBase> ().GoSelectSilent ();
	}

	/// <summary>
	/// クリアへ
	/// </summary>
	public void GoClear(){
		GameObject.Find ("GameCanvas").GetComponent<CanvasBase>().GoClear();
	}
}
