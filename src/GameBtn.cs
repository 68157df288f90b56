/*
 * Forwards in-game button presses to the GameLayer on the object named GameCamera. That object is
 * found once in Start, so a press before Start reaches a null field.
 */
using UnityEngine;

/**
 * ゲーム中のボタンコントロール
 */
public class GameBtn : MonoBehaviour {

    GameLayer _gameLayer;

    void Start() {

        _gameLayer = GameObject.Find("GameCamera").GetComponent<GameLayer>();
    }

    public void BtnLeft() { _gameLayer.BtnLeft(); }

    public void BtnRight() { _gameLayer.BtnRight(); }

    public void BtnMoveCancel() { _gameLayer.BtnMoveCancel(); }

    public void BtnHammer() { _gameLayer.BtnHammer(); }
 }
