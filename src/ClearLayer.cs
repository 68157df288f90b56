/*
 * Plays a clap sound when the layer starts, then one second later flings the scene object named
 * audien_19 leftward and slightly upward with a fast spin by setting its Rigidbody2D velocity
 * directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// クリアレイヤークラス
/// </summary>
public class ClearLayer : LayerBase
{

	protected override void Awake()
	{
		base.Awake();
	}

	private void Start()
	{
		// クラップ音
		AudioManager.GetInstance().SoundClap();
		// ジャンプのアクション
		Invoke("ClearAction", 1f);
	}

	/// <summary>
	/// クリア時のアクション
	/// </summary>
	private void ClearAction()
	{
		Rigidbody2D rigid = GameObject.Find("audien_19").GetComponent<Rigidbody2D>();
		rigid.velocity = new Vector2(-6, 0.5f);
		rigid.angularVelocity = 500;
	}
}
