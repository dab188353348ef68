/*
 * Sends fixed-format request strings to the server over a socket and turns the replies into result
 * structures. Each transaction class fills the shared header `B` on its interface object's `t`
 * part: transaction code, execute mode, company, shop, user, password and serial number, plus a
 * function number in all of them except `SecurityUpdate`. It then serializes `t`, sends it with
 * `SocketClient.OnlineSecondary` to the secondary address and port, and parses the first received
 * string into the `h` part. A failed send or an exception writes a `ProgramError` result with code
 * 9999 into `h.B`. A non-empty `ResultType` in the parsed reply makes the method return false.
 * `ToServer` does the same round trip for a caller-built request but returns the raw reply text
 * instead of a structure.
 */
using System.Text;
using System.Collections;
using GalviRen.Common;
using GalviRen.Interface;
using GalviRen.Forms;

namespace GalviRen {
    // -------------------------------------------------------------------- //
    // サーバーコンピュータへの通信を行うクラス
    // -------------------------------------------------------------------- //
    class ToServer {
        // -------------------------------------------------------------------- //
        // Socketを経由してサーバーコンピュータに送信
        // -------------------------------------------------------------------- //
        public string Online(StringBuilder sendText) {
            // Stays empty when the server answers with no elements, so an empty return string
            // means success with no data.
            string recvText = "";
            // The capacity of 3 is only an initial size; `OnlineSecondary` fills the list through
            // `ref`, and only element 0 is read afterwards.
            ArrayList recvList = new ArrayList(3);

            try {
                // A new client is made for each call; its `StatusMessage` carries the reason when
                // the send fails.
                SocketClient socketClient = new SocketClient();

                //	サーバーコンピュータに送信
                if (!socketClient.OnlineSecondary(OnlineDefine.SecondaryIpAddress, OnlineDefine.SecondaryPort, sendText, ref recvList)) {
                    // Builds a failure reply in field-separated form: an empty first field, then
                    // `ProgramError`, then 9999, then the client's status message. With a
                    // separator S and status "timeout", the text is S, `ProgramError`, S9999S,
                    // timeout.
                    recvText = Constants.fieldSeparator.ToString() + Constants.DataProcessingResultType.ProgramError + Constants.fieldSeparator + 9999 + Constants.fieldSeparator + socketClient.StatusMessage;
                } else {
                    //	返却される引数なし(正常)
                    if (recvList.Count == 0) {
                        recvText = "";
                    //	返却される引数あり
                    } else {
                        // Only the first received element is returned; any further elements in the
                        // list are ignored.
                        recvText = (string)recvList[0];
                    }
                }
            } catch (System.Exception e) {
                // The exception is logged before the error text is built, and its message is
                // appended in parentheses on a new line after the fixed Japanese text.
                Bf.Errorlog(e);
                recvText = Constants.fieldSeparator.ToString() + Constants.DataProcessingResultType.ProgramError + Constants.fieldSeparator + 9999 +
                    Constants.fieldSeparator + "サーバーコンピュータと通信中に内部エラーが発生しました。" + "\r\n" + " (" + e.Message + ")";
            }
            return recvText;
        }
    }

    /// <summary>
    /// Sends the Cs010 request, which checks the application version and the user ID and password,
    /// and shows the server's message on the given form when the reply reports a problem.
    /// </summary>
    class Cs010c {
        /// <summary>
        /// Holds both the request (`t`) and the reply (`h`); as a field it keeps the last reply on
        /// the instance after `Cs010Client` returns.
        /// </summary>
        private Cs010i cs010i = new Cs010i();
        private System.Threading.ManualResetEvent OnlineDone = new System.Threading.ManualResetEvent(false);

        // -------------------------------------------------------------------- //
        // アプリケーション最新版確認・ログイン確認	Ｃが実行
        // -------------------------------------------------------------------- //
        public bool Cs010Client(System.Windows.Forms.Form form, int user, string password) {
            ArrayList recvList = new ArrayList(10);

            try {
                //	モードで
                //	 ・最新のバージョンチェック＆ユーザーＩＤ仮パスワードチェックを行う
                cs010i.t.Login = 2;
                cs010i.t.User = user;
                cs010i.t.Password = password;
                cs010i.t.OldUser = 0;
                cs010i.t.RequestPort = OnlineDefine.MyPort;
                // The running product version is trimmed of surrounding whitespace before it is
                // put into the request.
                cs010i.t.Version = System.Windows.Forms.Application.ProductVersion.Trim();

                cs010i.t.B.Transaction = "Cs010";
                cs010i.t.B.ExecuteMode = 0;
                cs010i.t.B.ExecCompany = Global.Company;
                cs010i.t.B.ExecShop = Global.Shop;
                // The header takes the currently logged-in user's number and password, while
                // `t.User` and `t.Password` above take the method's arguments, so the two pairs
                // can differ.
                cs010i.t.B.ExecUser = Login.User.F.User;
                cs010i.t.B.ExecPassword = Login.User.F.Password;
                // Function number 990 is fixed for this transaction; the logout request below uses
                // 991.
                cs010i.t.B.ExecFunction = 990;
                cs010i.t.B.X1 = Login.SerialNo;

                //	同期処理を使うとリモートサーバーがビジー状態の時にアプリケーションが起動
                //  できない修正（３秒待って起動できない状態ではエラーで終了するよう修正）
                SocketClient socketClient = new SocketClient();
                // On a failed send, the error result is stored in `h.B` but no message is shown on
                // the form in this path; only false reaches the caller.
                if (!socketClient.OnlineSecondary(OnlineDefine.SecondaryIpAddress, OnlineDefine.SecondaryPort, cs010i.Cs010tToString(), ref recvList)) {
                    cs010i.h.B = cs010i.SetResult("", Constants.DataProcessingResultType.ProgramError, 9999, socketClient.StatusMessage);
                    return false;
                }

                // Parses the first received string into `cs010i.h`, which replaces the reply
                // fields, including `h.B`.
                cs010i.Cs010hToStruct((string)recvList[0]);

                //	メッセージ確認
                if (cs010i.h.B.ResultType != "") {
                    // This is the only transaction here that shows the server's result message to
                    // the user before returning false.
                    UForm.Message(form, cs010i.h.B);
                    return false;
                }
                return true;

            } catch (System.Exception e) {
                cs010i.h.B = cs010i.SetResult("", Constants.DataProcessingResultType.ProgramError, 9999, "サーバーコンピュータと通信中に内部エラーが発生しました。\r\n" + " (" + e.Message + ")");
                // The method's result on an exception is whatever `Bf.Errorlog` returns, after
                // `h.B` has been set to the internal-error text.
                return Bf.Errorlog(e);
            }
        }
    }

    /// <summary>
    /// Sends the Cs019 logout request for the currently logged-in user.
    /// </summary>
    internal class Cs019c {
        // -------------------------------------------------------------------- //
        // アプリケーションログアウト確認	Ｃが実行
        // -------------------------------------------------------------------- //
        private Cs019i cs019i = new Cs019i();
        private System.Threading.ManualResetEvent OnlineDone = new System.Threading.ManualResetEvent(false);

        public bool Cs019Client(System.Windows.Forms.Form form) {
            ArrayList recvList = new ArrayList(10);
            try {
                //	ユーザーチェンジ時のチェック
                if (Login.User.F.User == 0) {
                    return true;
                }

                //	入力項目を編集
                cs019i.t.B.Transaction          = "Cs019";
                cs019i.t.B.ExecuteMode          = 0;
                cs019i.t.B.ExecCompany          = Global.Company;
                cs019i.t.B.ExecShop             = Global.Shop;
                // Both the header's executing user and `t.User` below are the current login user,
                // so the request names the same user twice.
                cs019i.t.B.ExecUser             = Login.User.F.User;
                cs019i.t.B.ExecPassword         = Login.User.F.Password;
                cs019i.t.B.ExecFunction         = 991;
                cs019i.t.B.X1                   = Login.SerialNo;
                cs019i.t.User                   = Login.User.F.User;
                cs019i.t.B.X1                   = Login.SerialNo;

                //	同期処理を使うとリモートサーバーがビジー状態の時にアプリケーションが起動
                //  できない修正（３秒待って起動できない状態ではエラーで終了するよう修正）
                SocketClient socketClient = new SocketClient();
                if(!socketClient.OnlineSecondary(OnlineDefine.SecondaryIpAddress, OnlineDefine.SecondaryPort, cs019i.Cs019tToString(), ref recvList)) {
                    cs019i.h.B = cs019i.SetResult("", Constants.DataProcessingResultType.ProgramError, 9999, socketClient.StatusMessage);
                    return false;
                }
                // The reply is parsed into the private `cs019i`, so callers of this class see only
                // the returned bool.
                cs019i.Cs019hToStruct((string)recvList[0]);

                //  Javaサーバーにアクセスして例外チェック処理
                if (cs019i.h.B.ResultType != "") {
                    return false;
                }
                return true;

            } catch (System.Exception e) {
                cs019i.h.B = cs019i.SetResult("", Constants.DataProcessingResultType.ProgramError, 9999, "サーバーコンピュータと通信中に内部エラーが発生しました。\r\n" + " (" + e.Message + ")");
                return Bf.Errorlog(e);
            }
        }
    }

    /// <summary>
    /// Runs the Cs080 request with an interface object supplied by the caller, who can read the
    /// parsed reply from `cs080i.h` afterwards.
    /// </summary>
    internal class Cs080c {

        // 例外メンテナンス
        public bool Cs080Client(GalviRen.Interface.Cs080i cs080i, int inputUser, string inputPassword, GalviRen.Forms.App.FunctionID functionId) {
            ArrayList recvList = new ArrayList(10);

            try {
                //	入力項目を編集
                cs080i.t.B.Transaction = "Cs080";
                cs080i.t.B.ExecuteMode = 0;
                cs080i.t.B.ExecCompany = Global.Company;
                cs080i.t.B.ExecShop = Global.Shop;
                // The header uses the credentials passed in, not the logged-in user's, so the
                // request can run under another user's ID.
                cs080i.t.B.ExecUser = inputUser;
                cs080i.t.B.ExecPassword = inputPassword;
                // The `FunctionID` value is narrowed to `short` for the header field.
                cs080i.t.B.ExecFunction = (short)functionId;
                cs080i.t.B.X1 = Login.SerialNo;

                //	同期処理を使うとリモートサーバーがビジー状態の時にアプリケーションが起動
                //  できない修正（３秒待って起動できない状態ではエラーで終了するよう修正）
                SocketClient socketClient = new SocketClient();
                if (!socketClient.OnlineSecondary(OnlineDefine.SecondaryIpAddress, OnlineDefine.SecondaryPort, cs080i.Cs080tToString(), ref recvList)) {
                    cs080i.h.B = cs080i.SetResult("", Constants.DataProcessingResultType.ProgramError, 9999, socketClient.StatusMessage);
                    return false;
                }
                cs080i.Cs080hToStruct((string)recvList[0]);

                //  Javaサーバーにアクセスして例外チェック処理
                if (cs080i.h.B.ResultType != "" && cs080i.h.B.ResultType != null) {
                    return false;
                }

                return true;

            } catch (System.Exception e) {
                cs080i.h.B = cs080i.SetResult("", Constants.DataProcessingResultType.ProgramError, 9999, "サーバーコンピュータと通信中に内部エラーが発生しました。\r\n (" + e.Message + ")");
                return Bf.Errorlog(e);
            }
        }
    }
    
    /// <summary>
    /// Runs the Cs900 request with a caller-supplied interface object and the given credentials and
    /// function ID.
    /// </summary>
    internal class Cs900c {

        // -------------------------------------------------------------------- //
        // 料金取得	Ｃが実行
        // -------------------------------------------------------------------- //
        public bool Cs900Client(GalviRen.Interface.Cs900i cs900i, int inputUser, string inputPassword, GalviRen.Forms.App.FunctionID functionId) {
            ArrayList recvList = new ArrayList(10);

            try {
                cs900i.t.B.Transaction = "Cs900";
                cs900i.t.B.ExecuteMode = 0;
                cs900i.t.B.ExecCompany = Global.Company;
                cs900i.t.B.ExecShop = Global.Shop;
                cs900i.t.B.ExecUser = inputUser;
                cs900i.t.B.ExecPassword = inputPassword;
                cs900i.t.B.ExecFunction = (short)functionId;
                cs900i.t.B.X1 = Login.SerialNo;

                //	同期処理を使うとリモートサーバーがビジー状態の時にアプリケーションが起動
                //  できない修正（３秒待って起動できない状態ではエラーで終了するよう修正）
                SocketClient socketClient = new SocketClient();
                if (!socketClient.OnlineSecondary(OnlineDefine.SecondaryIpAddress, OnlineDefine.SecondaryPort, cs900i.Cs900tToString(), ref recvList)) {
                    cs900i.h.B = cs900i.SetResult("", Constants.DataProcessingResultType.ProgramError, 9999, socketClient.StatusMessage);
                    return false;
                }
                // When the server returns no elements, only `ResultQuery` is cleared and no reply
                // is parsed, so the `ResultType` check below sees whatever `h.B` already held.
                if (recvList.Count == 0) {
                    cs900i.h.ResultQuery = "";
                } else {
                    cs900i.Cs900hToStruct((string)recvList[0]);
                }

                // Either an empty or a null `ResultType` counts as success; any other value
                // returns false with the reply left in `cs900i.h` for the caller.
                if (cs900i.h.B.ResultType != "" && cs900i.h.B.ResultType != null) {
                    return false;
                }
                return true;

            } catch (System.Exception e) {
                cs900i.h.B = cs900i.SetResult("", Constants.DataProcessingResultType.ProgramError, 9999, "サーバーコンピュータと通信中に内部エラーが発生しました。\r\n (" + e.Message + ")");
                return Bf.Errorlog(e);
            }
        }
    }

    /// <summary>
    /// Runs the Cs9xx request in the same way as `Cs900c`, filling and parsing a caller-supplied
    /// `Cs9xxi` object.
    /// </summary>
    internal class Cs9XXc {

        // -------------------------------------------------------------------- //
        // ユーザーフォルダ取得	Ｃが実行
        // -------------------------------------------------------------------- //
        public bool Cs9XXClient(GalviRen.Interface.Cs9xxi cs900i, int inputUser, string inputPassword, GalviRen.Forms.App.FunctionID functionId) {
            ArrayList recvList = new ArrayList(10);

            try {
                // The transaction code sent is the string "Cs9xx", with a lower-case suffix.
                cs900i.t.B.Transaction = "Cs9xx";
                cs900i.t.B.ExecuteMode = 0;
                cs900i.t.B.ExecCompany = Global.Company;
                cs900i.t.B.ExecShop = Global.Shop;
                cs900i.t.B.ExecUser = inputUser;
                cs900i.t.B.ExecPassword = inputPassword;
                cs900i.t.B.ExecFunction = (short)functionId;
                cs900i.t.B.X1 = Login.SerialNo;

                //	同期処理を使うとリモートサーバーがビジー状態の時にアプリケーションが起動
                //  できない修正（３秒待って起動できない状態ではエラーで終了するよう修正）
                SocketClient socketClient = new SocketClient();
                if (!socketClient.OnlineSecondary(OnlineDefine.SecondaryIpAddress, OnlineDefine.SecondaryPort, cs900i.Cs9xxtToString(), ref recvList)) {
                    cs900i.h.B = cs900i.SetResult("", Constants.DataProcessingResultType.ProgramError, 9999, socketClient.StatusMessage);
                    return false;
                }
                // An empty reply clears only `ResultQuery`, and the result check then uses the
                // existing `h.B` unchanged.
                if (recvList.Count == 0) {
                    cs900i.h.ResultQuery = "";
                } else {
                    cs900i.Cs9xxhToStruct((string)recvList[0]);
                }

                if (cs900i.h.B.ResultType != "" && cs900i.h.B.ResultType != null) {
                    return false;
                }
                return true;

            } catch (System.Exception e) {
                cs900i.h.B = cs900i.SetResult("", Constants.DataProcessingResultType.ProgramError, 9999, "サーバーコンピュータと通信中に内部エラーが発生しました。\r\n (" + e.Message + ")");
                return Bf.Errorlog(e);
            }
        }
    }
    
    /// <summary>
    /// Sends a Cs910 request built from register and amount values, using the given user and
    /// password for the header.
    /// </summary>
    class SecurityUpdate {

        // -------------------------------------------------------------------- //
        // リモートパスワードチェック	Ｃが実行
        // -------------------------------------------------------------------- //
        public bool SecurityUpdateClient(int sMode, short regiNo, int tNo, int jKin, int rKin,
            int oturi, short result, string comment, int inputUser, string inputPassword) {

            ArrayList recvList = new ArrayList(10);
            // A new `Cs910i` is made on each call and is not returned, so only the bool result
            // reaches the caller.
            Cs910i cs910i = new Cs910i();

            try {

                cs910i.t.B.Transaction    = "Cs910";
                cs910i.t.B.ExecuteMode    = 0;
                cs910i.t.B.ExecCompany    = Global.Company;
                cs910i.t.B.ExecShop       = Global.Shop;
                cs910i.t.B.ExecUser       = inputUser;
                cs910i.t.B.ExecPassword   = inputPassword;
                cs910i.t.B.X1             = Login.SerialNo;

                // The transaction-specific fields are copied straight from the arguments;
                // `inputUser` goes both into the header and into `t.User`.
                cs910i.t.SMode            = sMode;
                cs910i.t.TNo              = tNo;
                cs910i.t.User             = inputUser;
                cs910i.t.RegiNo           = regiNo;
                cs910i.t.JKin             = jKin;
                cs910i.t.RKin             = rKin;
                cs910i.t.Oturi            = oturi;
                cs910i.t.Result           = result;
                cs910i.t.Comment          = comment;

                //	同期処理を使うとリモートサーバーがビジー状態の時にアプリケーションが起動
                //  できない修正（３秒待って起動できない状態ではエラーで終了するよう修正）
                SocketClient socketClient = new SocketClient();
                // `Cs910tToString` serializes the filled request fields into the text sent to the
                // server.
                if (!socketClient.OnlineSecondary(OnlineDefine.SecondaryIpAddress, OnlineDefine.SecondaryPort, cs910i.Cs910tToString(), ref recvList)) {
                    cs910i.h.B = cs910i.SetResult("", Constants.DataProcessingResultType.ProgramError, 9999, socketClient.StatusMessage);
                    return false;
                }
                // Parses the first received string into the local `cs910i.h`, which is discarded
                // when the method returns.
                cs910i.Cs910hToStruct((string)recvList[0]);

                // Either an empty or a null `ResultType` counts as success, matching the Cs080 and
                // Cs900 checks.
                if (cs910i.h.B.ResultType != "" && cs910i.h.B.ResultType != null) {
                    return false;
                }
                return true;

            } catch (System.Exception e) {
                cs910i.h.B = cs910i.SetResult("", Constants.DataProcessingResultType.ProgramError, 9999, "サーバーコンピュータと通信中に内部エラーが発生しました。\r\n (" + e.Message + ")");
                // The method's result on an exception is whatever `Bf.Errorlog` returns; the error
                // text stored in `h.B` just before is dropped with the local object.
                return Bf.Errorlog(e);
            }
        }
    }
}
