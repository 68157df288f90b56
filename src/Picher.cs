/*
 * After MoveBall, this object slides down 0.005 units per frame until it is more than 0.153 below
 * its starting height, then stops.
 */
using UnityEngine;

public class Picher : MonoBehaviour
{
	private const float _MOVE_BALL = 0.153f;
	private float _orgPosY;		// ボールを置く高さ
	private bool _isMove;		// 移動中

	void Awake()
	{
		this._isMove = false;
		this._orgPosY = this.transform.position.y;
	}

	// Update is called once per frame
	void Update()
	{
		if (this._isMove) {
			this.transform.position = this.transform.position - new Vector3(0, 0.005f, 0);
			if (this.transform.position.y < this._orgPosY - _MOVE_BALL)
			{
				this._isMove = false;
			}
		}
	}

	/**
	 * ボールを動かす
	 */
	public void MoveBall()
	{
		// The start height is read again on each call, so the drop is measured from where it is
		// now.
		this._orgPosY = this.transform.position.y;
		this._isMove = true;
	}
}
