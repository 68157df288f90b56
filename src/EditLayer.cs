/*
 * Adds nothing beyond the shared LayerBase setup in Awake.
 */
using UnityEngine;

public class EditLayer : LayerBase
{

	protected override void Awake()
	{
		base.Awake();
	}

}
