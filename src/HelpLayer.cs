/*
 * Records in PlayerPrefs, on Awake, that the help layer has been shown.
 */
using UnityEngine;

public class HelpLayer : LayerBase
{
    protected override void Awake()
    {
        base.Awake();

        // HELPレイヤー表示
        PlayerPrefs.SetInt(Util.DB_HELP_LAYER, 1);
    }
}
