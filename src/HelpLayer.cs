using UnityEngine;

public class HelpLayer : LayerBase
{
    protected override void Awake()
    {
        base.Awake();

        // HELPレイヤー表示
        PlayerPrefs.SetInt("DB_HELP_LAYER", 1);
    }
}
