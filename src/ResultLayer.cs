using UnityEngine;

/// <summary>
/// リザルトレイヤー
/// </summary>
public class ResultLayer : LayerBase
{
	protected override void Awake()
	{
		base.Awake();

		// 広告
		if (Util.DEBUG_AD == 0) {
			AdManager.GetInstance().ShowInterAd();
		}
	}
}
