using UnityEngine;


namespace Garvevik
{
    public class GarvevikWWWERROR
    {
        /*** 共通項目 ***/
        public string message;	
        // フォアグラウンド時のエラーチェック対象
        public bool application_flg;	// 致命的
		// 対応store URL
        public string url;				// 必要時入力する
		// Dlgbtn-1
        public bool url_flg;			// 必要時入力する
        public string url_button;		// 必要時入力する
		// Dlgbtn-2
        public string cancel_button;	// 必要時入力する
        public bool show_alert;			// サーバーエラー無視フラグ

        // android 判別用
        public string result_code;

        public GarvevikWWWERROR(string defaultMessage)
		{
			message = defaultMessage;
			application_flg = false;
			url = string.Empty;
			url_flg = false;
			show_alert = false;
			result_code = string.Empty;
        }
    }
}
