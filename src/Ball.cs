/*
 * Tracks a 2D ball's collisions and reports them to the GameLayer on "GameCamera". The first
 * hammer contact picks one of three hammer sounds from the velocity at impact. A strong hit also
 * starts the fire particles. Ground contact marks a bounce and reports a miss unless Homerun was
 * called first. InitBall clears the flags so the next hammer contact counts again.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	private Rigidbody2D _rigid;
	private GameLayer _gameLayer;
	private bool _isHit;
	private bool _isHomerun;
	private bool _isBound;
	ParticleSystem _particleFire;	// 炎

	void Awake()
	{
		this._rigid = this.GetComponent<Rigidbody2D>();
		this._gameLayer = GameObject.Find("GameCamera").GetComponent<GameLayer>();
		this._isHit = false;
		this._isHomerun = false;
		this._isBound = false;
		this._particleFire = GameObject.Find("ParticleFire").GetComponent<ParticleSystem>();
	}

	// Update is called once per frame
	void Update()
	{
		// Once the ball passes x 36, fire that is still playing is stopped.
		if ((this.transform.position.x > 36) && (this._particleFire.isPlaying)) {
			this._particleFire.Stop();
		}
	}

	/**
	 * 衝突時
	 */
	void OnCollisionEnter2D(Collision2D collision) 
	{
		// Every collision stops the fire first, and only a strong hammer hit restarts it.
		this._particleFire.Stop();
		if (collision.gameObject.tag == "Hammer") {
			if (this._isHit == false) {
				this._isHit = true;

				float x = this._rigid.velocity.x;
				float y = this._rigid.velocity.y;
				float total = Mathf.Abs(x) + Mathf.Abs(y);
				// The strong-hit test needs this x/y ratio in a band that widens as speed grows.
				// For example, x 20 and y 15 give a total of 35 and a ratio of 1.33, which plays
				// fire and SoundHammer2.
				float kakudo = x / y;
				float kakeru = x * y;
				Debug.Log("ball x : " + x + " y : " + y + " kakudo : " + kakudo + " total : " + total + " kakeru : " + kakeru);
				if (total < 5)
				{
					AudioManager.GetInstance().SoundHammer0();
				}
				else if ((0.65f < kakudo && kakudo < 1.4f && total > 28) || (0.55f < kakudo && kakudo < 1.6f && total > 30) || (0.5f < kakudo && kakudo < 2.5f && total > 34))
				{
					this._particleFire.Play();
					AudioManager.GetInstance().SoundHammer2();
				}
				else
				{
					AudioManager.GetInstance().SoundHammer1();
				}
				this._gameLayer.HammerHit();
				// Later hammer contacts, with _isHit already set, fall through to SoundBall.
				return;		// ハンマーあたった場合は音再生しない
			}
		} else if (collision.gameObject.tag == "Jimen") {
			this._isBound = true;
			if (this._isHomerun == false) {
				this._gameLayer.Miss();
			}
		}
		this.SoundBall(collision);
	}

	/**
	 * 初期化
	 */
	public void InitBall()
	{
		this._isHit = false;
		this._isBound = false;
		this._isHomerun = false;
	}

	/**
	 * ボールを衝突させた際、一定以上の強さなら音を鳴らす
	 */
	void SoundBall(Collision2D collision)
	{
		// Beyond x 32 no impact sounds play.
		if (this.transform.position.x > 32) {
			return;
		}
		foreach (ContactPoint2D contact in collision.contacts) {
			float power = contact.normalImpulse;
			// Each contact above the threshold plays a sound, so one collision can play it more
			// than once.
			if (power > 0.2f) {
				AudioManager.GetInstance().SoundBall();
			}
		}
	}

	/**
	 * ホームラン
	 */
	public void Homerun()
	{
		this._isHomerun = true;
	}
}
