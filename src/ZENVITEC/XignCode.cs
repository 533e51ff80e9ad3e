/*
 * Forwards calls, through Unity's AndroidJavaClass, to static methods of the Java activity class
 * that the constructor binds. GetCookieCode returns the string the Java side computes from a seed,
 * and SetUserInfoToXignCode passes on a user id but does nothing off Android. The constructor and
 * GetCookieCode make no platform check.
 */
using UnityEngine;

namespace ZENVITEC
{
    /// <summary>
    /// XignCode関連メソッド
    /// </summary>
    public class XignCode
    {
        AndroidJavaClass xignCodeClass;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XignCode()
        {
            xignCodeClass = new AndroidJavaClass("com.garnorex.zenvitec.MainActivity");
        }

        /// <summary>
        /// シード値からクッキーコードを取得
        /// </summary>
        /// <param name="seed">シード値</param>
        /// <returns>クッキーコード</returns>
        public string GetCookieCode(string seed)
        {
            return xignCodeClass.CallStatic<string>("GetCookieCode", seed);
        }

        /// <summary>
        /// XignCodeに情報をセット
        /// </summary>
        /// <param name="garnorexId">ユーザーID</param>
        public void SetUserInfoToXignCode(string garnorexId)
        {
            // Android以外では何もしない
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }

            xignCodeClass.CallStatic("SetUserInfoToXigncode", garnorexId);
        }
    }
}
