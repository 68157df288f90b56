/*
 * Controls the batter. UI calls set a move direction or start a swing, and Update applies them
 * each frame. Movement sets horizontal velocity inside x -2.5 to -0.7. The hammer is spun forward
 * from -100 until past 140 degrees, held for 0.25 s, then spun back at 70% speed until below -100,
 * with rotation frozen while idle.
 */
using UnityEngine;

/// <summary>
/// プレイヤークラス
/// </summary>
public class Player : MonoBehaviour
{
	// 定数
	private const int _ST_NONE = 0;
	private const int _ST_SWING = 1;
	private const int _ST_END = 2;
	private const int _ST_BACK = 3;
	private const int _MOVE_NONE = 0;
	private const int _MOVE_LEFT = 1;
	private const int _MOVE_RIGHT = 2;
	private const float _MOVE_SPEED = 2.0f;
	/// <summary>
	/// Base hammer angular velocity in degrees per second, scaled by setSpeed.
	/// </summary>
	private const float _ANGLE_SPEED = 3800.0f;
	private const float _ANGLE_START = -100.0f;
	private const float _ANGLE_END = 140.0f;

	// 状態
	private int _st = _ST_NONE;
	// 移動状態
	private int _moveSt = _MOVE_NONE;
	// 角度スピード
	private float _angleSpeed = _ANGLE_SPEED;
	// 自分のBody
	private Rigidbody2D _rigid;
	// ハンマーのBody
	public Rigidbody2D _hammerRigid;


	private void Awake()
	{
		_st = _ST_NONE;
		_moveSt = _MOVE_NONE;
		_angleSpeed = _ANGLE_SPEED;

		_rigid = GetComponent<Rigidbody2D>();

		_hammerRigid.rotation = _ANGLE_START;
		// Frozen rotation keeps the hammer at its start angle until Hammer releases it.
		_hammerRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
	}

	/// <summary>
	/// ステージによってスピードを調整
	/// </summary>
	/// <param name="speed">Speed.</param>
	public void setSpeed (float speed) {
		// Multiplies rather than sets, so repeated calls compound; e.g. 3800 × 1.4 × 1.4 = 7448.
		_angleSpeed *= speed;
	}

	/// <summary>
	/// アップデートで移動判定を行います.
	/// </summary>
	private void Update()
	{

		// 移動
		float x = transform.position.x;
		if (_moveSt == _MOVE_LEFT) {
			// Movement stops at the bounds rather than clamping position; e.g. moving left at x ≤
			// -2.5 gives zero velocity.
			if (x > -2.5f) {
				_rigid.velocity = new Vector2 (-_MOVE_SPEED, 0);
			} else {
				_rigid.velocity = new Vector2 (0, 0);
			}
		} else if (_moveSt == _MOVE_RIGHT) {
			if (x < -0.7f) {
				_rigid.velocity = new Vector2 (_MOVE_SPEED, 0);
			} else {
				_rigid.velocity = new Vector2 (0, 0);
			}
		} else {
			_rigid.velocity = new Vector2 (0, 0);
		}

		// ハンマー振り
		if (_st == _ST_NONE) {
			;
		} else if (_st == _ST_SWING) {
			_hammerRigid.angularVelocity = _angleSpeed;
			// Past 140 degrees the hammer freezes and schedules BackSwing. While in _ST_END,
			// Hammer is ignored.
			if (_hammerRigid.rotation > _ANGLE_END) {
				_st = _ST_END;
				_hammerRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
				Invoke("BackSwing", 0.25f);
			}
		} else if (_st == _ST_BACK) {
			// Swings back at 70% speed, e.g. -3800 × 0.7 = -2660, and returns to idle below -100.
			_hammerRigid.angularVelocity = -_angleSpeed * 0.7f;
			if (_hammerRigid.rotation < _ANGLE_START) {
				_st = _ST_NONE;
				_hammerRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
			}
		}
	}

	/// <summary>
	/// 戻りスイング
	/// </summary>
	private void BackSwing()
	{
		_st = _ST_BACK;
		_hammerRigid.constraints = RigidbodyConstraints2D.None;
	}

	// Player ---> Shapes
	private void OnTriggerEnter2D(Collider2D collision)
	{
		 Debug.Log("OnTriggerEnter2D");
	}

	// Player ---> Shapes
	private void OnTriggerExit2D(Collider2D collision)
	{
		 Debug.Log("OnTriggerExit2D");
	}

	///////////////////////////////////////////////////////////

	/// <summary>
	/// 左
	/// </summary>
	public void MoveLeft()
	{
		_moveSt = _MOVE_LEFT;
	}

	/// <summary>
	/// 右
	/// </summary>
	public void MoveRight()
	{
		_moveSt = _MOVE_RIGHT;
	}

	/// <summary>
	/// 移動キャンセル
	/// </summary>
	public void MoveCancel()
	{
		_moveSt = _MOVE_NONE;
	}

	/// <summary>
	/// ハンマー
	/// </summary>
	public void Hammer()
	{
		// Ignored unless idle, so a swing cannot restart mid-swing or during the back swing.
		if (_st != _ST_NONE) {
			return;
		}
		_st = _ST_SWING;
		AudioManager.GetInstance ().SoundSwing();
		_hammerRigid.constraints = RigidbodyConstraints2D.None;
	}
}
