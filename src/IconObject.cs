/*
 * Holds one app icon's data, built from a string array or from a store URL alone.
 */
using UnityEngine;

/**
 * アイコンデータ
 */
public class IconObject {

    string _appId;
    string _imgUrl;
    string _storeUrl;
    string _name;
    string _new;

    /// <summary>
    /// Reads elements 0 to 4 in order: app id, image URL, store URL, name and new. An array of
    /// fewer than five elements throws IndexOutOfRangeException.
    /// </summary>
    public IconObject(string[] param) {

        _appId = param[0];
        _imgUrl = param[1];
        _storeUrl = param[2];
        _name = param[3];
        _new = param[4];
    }

    /// <summary>
    /// Every field other than the store URL stays null.
    /// </summary>
    public IconObject(string storeUrl) {

        _storeUrl = storeUrl;
    }

    public string GetAppId() { return _appId; }

    public string GetImgUrl() { return _imgUrl; }

    public string GetStoreUrl() { return _storeUrl; }

    public string GetName() { return _name; }

    public string GetNew() { return _new; }
}
