/*
 * Static project settings. The defaults describe a development build, and the static constructor
 * calls init. For release builds, init switches the save version, takes the language from the
 * device, turns debug logging off and points ApiUrl at the production value.
 */
using UnityEngine;

public static class Property
{
    //--------------------------------------------
    // プロジェクト固有設定
    // ここから

    public static string BundleIdentifier = "jp.brarovik.patari";

	// development api url 
	public static string DEVELOPMENT_API_URL = "http://stg.api.game.example/";
    
    // product api url
	public static string PRODUCTION_API_URL = "https://api.game.example/";

    // セーブデータのバージョン
    public static string SAVE_VERSION = "10011";
    
    // ここまで

    //--------------------------------------------


    // リリース版かどうか
    public static bool release = true;
    // 言語設定
    public static SystemLanguage language = SystemLanguage.Japanese;
    // デバッグログを出力するかどうか
    public static bool debugLog = true;
    // 画面サイズ
    public static Vector3 screen = new Vector3(480, 800, 0);

    //ここから後はいじらない
    //--------------------------------------------

    // API URL
    public static string ApiUrl = DEVELOPMENT_API_URL;

    // WebView Disable
    public static bool WebviewDisable = false;

    //--------------------------------------------


    static Property()
    {

        // Field initialisers run before this body, so init sees release and the URL values already
        // assigned.
        init();
    }

    public static string SaveVersion()
    {
        // Callers get the current SAVE_VERSION with an underscore appended.
        return SAVE_VERSION + "_";
    }

    // 初期化
    public static void init()
    {
        if (release)
        {
            SAVE_VERSION = "9999";
            language = Application.systemLanguage;
            debugLog = false;
            
            // product api url
            ApiUrl = PRODUCTION_API_URL;
            
            // webview enable
            WebviewDisable = false;

        }
    }
}
