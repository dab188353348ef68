/*
 * Shows message dialogs through CFMessage for a form, choosing icon, buttons and text per method
 * and turning the outcome into a bool or int for the caller. Every method except
 * MessageYesNoCancel builds, directly or through the overload it forwards to, a delegate with
 * three steps: it calls Uc.FormEnabled when the form has no control box, resets the form's status
 * bar through UStatusBar.Reset, and then shows the dialog. That delegate runs through Invoke when
 * the caller is off the form's thread, and directly otherwise. Because Invoke waits for the
 * delegate to finish, the dialog call has returned before any return value is computed.
 */
using System;
using System.Windows.Forms;
using static GalviRen.Interface.CSInterface;
using GalviRen.Interface;
using GalviRen;


namespace GalviRen
{
    /// <summary>
    /// 画面用のメソッド群
    /// </summary>
    public class UForm
    {
        /// <summary>
        /// Shows a warning dialog built from the Baseh result's type, code and message. It returns
        /// false when the trimmed, upper-cased result type is E or S, and true for anything else: "
        /// s" becomes "S" and yields false, while "W" or an empty string yields true.
        /// </summary>
        public static bool Message(Form objectForm, Baseh result)
        {
            try
            {
                MethodInvoker method = delegate()
                {
                    if (objectForm.ControlBox == false)
                    {
                        Uc uc = new Uc();
                        uc.FormEnabled(objectForm, true);
                    }
                    // Clears the status bar before the dialog appears; UStatusBar.Reset does
                    // nothing when the form has no UStatus among its direct children.
                    UStatusBar.Reset(objectForm);

                    CFMessage msg = new CFMessage();

                    // Passes the result's type and code alongside its message, through a Show
                    // overload different from the text-only one the other methods use.
                    msg.Show(objectForm, objectForm.Text, CFMessage.Icons.Warning, CFMessage.Buttons.Yes, result.ResultType, result.ResultCode, result.ResultMessage);
                };
                // Invoke blocks until the delegate has run on the form's thread, so the dialog
                // call has returned before the switch below reads the result type.
                if (objectForm.InvokeRequired)
                {
                    objectForm.Invoke(method);
                }
                else
                {
                    method();
                }
                // A null ResultType throws here, after the dialog has already been shown, and the
                // catch then returns whatever Errorlog gives back.
                switch (result.ResultType.Trim().ToUpper())
                {
                    case "E":
                    case "S":
                        return false;
                    default:
                        return true;
                }
            }
            catch (Exception ex)
            {
                // On failure the caller receives Errorlog's return value rather than a fixed
                // false.
                return GalviRen.Common.Bf.Errorlog(ex);
            }
        }



        /// <summary>
        /// 例外エラー用のメッセージ(アクセスログ作成)
        /// </summary>
        /// <param name="objectForm"></param>
        /// <param name="messageText"></param>
        /// <returns></returns>
        public static bool MessageError(Form objectForm, string messageText)
        {
            // Shows the text with an error icon and returns false once the dialog call returns;
            // only an exception inside the try reaches Errorlog, whose result is returned instead.
            try
            {
                MethodInvoker method = delegate()
                {
                    if (objectForm.ControlBox == false)
                    {
                        Uc uc = new Uc();
                        uc.FormEnabled(objectForm, true);
                    }
                    UStatusBar.Reset(objectForm);

                    CFMessage msg = new CFMessage();

                    msg.Show(objectForm, objectForm.Text, CFMessage.Icons.Error, messageText, CFMessage.Buttons.Yes);
                };
                if (objectForm.InvokeRequired)
                {
                    objectForm.Invoke(method);
                }
                else
                {
                    method();
                }
                return false;
            }
            catch (Exception ex)
            {
                return GalviRen.Common.Bf.Errorlog(ex);
            }
        }


        /// <summary>
        /// フォーカスを表記する例外エラー用のメッセージ(アクセスログ作成)
        /// </summary>
        /// <param name="objectForm"></param>
        /// <param name="objectControl"></param>
        /// <param name="messageText"></param>
        /// <returns></returns>
        public static bool MessageError(Form objectForm, System.Windows.Forms.Control objectControl, string messageText)
        {
            // Same sequence as the text-only overload, plus a focus change on objectControl after
            // the dialog.
            try
            {
                MethodInvoker method = delegate()
                {
                    if (objectForm.ControlBox == false)
                    {
                        Uc uc = new Uc();
                        uc.FormEnabled(objectForm, true);
                    }
                    UStatusBar.Reset(objectForm);

                    CFMessage msg = new CFMessage();

                    msg.Show(objectForm, objectForm.Text, CFMessage.Icons.Error, messageText, CFMessage.Buttons.Yes);
                    // Focus is set after msg.Show returns, on the same thread, so it follows the
                    // dialog rather than preceding it.
                    objectControl.Focus();
                };
                if (objectForm.InvokeRequired)
                {
                    objectForm.Invoke(method);
                }
                else
                {
                    method();
                }
                return false;
            }
            catch (Exception ex)
            {
                return GalviRen.Common.Bf.Errorlog(ex);
            }
        }


        /// <summary>
        /// 例外エラー用のメッセージ(アクセスログ作成・Debugのみ)
        /// </summary>
        /// <param name="objectForm"></param>
        /// <param name="messageText"></param>
        /// <returns></returns>
        public static bool MessageError(Form objectForm, string messageText, System.Exception ex)
        {
            try
            {
                MethodInvoker method = delegate()
                {
                    if (objectForm.ControlBox == false)
                    {
                        Uc uc = new Uc();
                        uc.FormEnabled(objectForm, true);
                    }
                    // The passed exception is logged inside the delegate, on the form's thread,
                    // before the status reset and the dialog; Errorlog's return value is ignored
                    // here.
                    GalviRen.Common.Bf.Errorlog(ex);
                    UStatusBar.Reset(objectForm);

                    CFMessage msg = new CFMessage();

                    // The caller's text comes first, then a line break, then the exception message
                    // in spaced parentheses: "Save failed" with "Disk full" becomes "Save failed",
                    // a line break, then " ( Disk full )".
                    msg.Show(objectForm, objectForm.Text, CFMessage.Icons.Error, messageText + "\r\n" + " ( " + ex.Message + " )", CFMessage.Buttons.Yes);
                };
                if (objectForm.InvokeRequired)
                {
                    objectForm.Invoke(method);
                }
                else
                {
                    method();
                }
                return false;
            }
            catch
            {
                // A failure here is swallowed without logging, unlike the two-argument text
                // overloads, which route it through Errorlog.
                return false;
            }
        }


        /// <summary>
        /// 例外エラー用のメッセージ(アクセスログ作成)
        /// </summary>
        /// <param name="objectForm"></param>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static bool MessageError(Form objectForm, System.Exception ex)
        {
            try
            {
                MethodInvoker method = delegate()
                {
                    if (objectForm.ControlBox == false)
                    {
                        Uc uc = new Uc();
                        uc.FormEnabled(objectForm, true);
                    }
                    // Logging happens on the form's thread before the dialog, as in the overload
                    // above.
                    GalviRen.Common.Bf.Errorlog(ex);
                    UStatusBar.Reset(objectForm);

                    CFMessage msg = new CFMessage();

                    // The caller gives no text here, so a fixed Japanese lead line precedes the
                    // exception message, which is wrapped without inner spaces, as in " (Disk
                    // full)".
                    msg.Show(objectForm, objectForm.Text, CFMessage.Icons.Error, "アプリケーション内部でエラーが発生しました。" + "\r\n" + " (" + ex.Message + ")", CFMessage.Buttons.Yes);
                };
                if (objectForm.InvokeRequired)
                {
                    objectForm.Invoke(method);
                }
                else
                {
                    method();
                }
                return false;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 警告メッセージ
        /// </summary>
        public static bool MessageWarning(Form objectForm, string messageText)
        {
            try
            {
                MethodInvoker method = delegate()
                {
                    if (objectForm.ControlBox == false)
                    {
                        Uc uc = new Uc();
                        uc.FormEnabled(objectForm, true);
                    }
                    UStatusBar.Reset(objectForm);

                    CFMessage msg = new CFMessage();

                    msg.Show(objectForm, objectForm.Text, CFMessage.Icons.Warning, messageText, CFMessage.Buttons.Yes);
                };
                if (objectForm.InvokeRequired)
                {
                    objectForm.Invoke(method);
                }
                else
                {
                    method();
                }
                // A warning reports true once the dialog call returns, unlike the error overloads;
                // false comes only from the catch, which logs nothing.
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 情報メッセージ
        /// </summary>
        public static bool MessageInformation(Form objectForm, string messageText)
        {
            try
            {
                // Forwards with enabled set to true, the same value every other dialog method
                // passes to FormEnabled.
                return MessageInformation(objectForm, true, messageText);
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 情報メッセージ
        /// </summary>
        public static bool MessageInformation(Form objectForm, bool enabled, string messageText)
        {
            try
            {
                MethodInvoker method = delegate()
                {
                    if (objectForm.ControlBox == false)
                    {
                        Uc uc = new Uc();
                        // The caller's flag is passed through, so calling with false hands false
                        // to FormEnabled while still showing the dialog.
                        uc.FormEnabled(objectForm, enabled);
                    }
                    UStatusBar.Reset(objectForm);

                    CFMessage msg = new CFMessage();

                    msg.Show(objectForm, objectForm.Text, CFMessage.Icons.Information, messageText, CFMessage.Buttons.Yes);
                };
                if (objectForm.InvokeRequired)
                {
                    objectForm.Invoke(method);
                }
                else
                {
                    method();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// YesNoメッセージボックス
        /// </summary>
        public static bool MessageYesNo(Form objectForm, string messageText)
        {
            try
            {
                MethodInvoker method;
                // The Yes default only satisfies definite assignment, because the compiler does
                // not count the assignment inside the delegate. The closure captures this
                // variable, so the value set inside the delegate is visible here after Invoke
                // returns.
                CFMessage.Result result = CFMessage.Result.Yes; ;

                method = delegate()
                {
                    if (objectForm.ControlBox == false)
                    {
                        Uc uc = new Uc();
                        uc.FormEnabled(objectForm, true);
                    }
                    UStatusBar.Reset(objectForm);

                    CFMessage msg = new CFMessage();

                    // This Show overload takes no caption, unlike the other methods, which pass
                    // the form's Text.
                    result = msg.Show(objectForm, CFMessage.Icons.Question, messageText, CFMessage.Buttons.YesNo);
                };
                if (objectForm.InvokeRequired)
                {
                    objectForm.Invoke(method);
                }
                else
                {
                    method();
                }
                if (result == CFMessage.Result.Yes)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// YesNoCancelメッセージボックス
        /// </summary>
        public static int MessageYesNoCancel(Form objectForm, string messageText)
        {
            try
            {
                // Shows the dialog on the calling thread with no Invoke, no status reset and no
                // FormEnabled call, so a call from another thread is not marshalled to the form's
                // thread.
                CFMessage msg = new CFMessage();
                CFMessage.Result result = msg.Show(objectForm, CFMessage.Icons.Question, messageText, CFMessage.Buttons.YesNoCancel);
                // Maps the answer to 1 for Yes, 2 for No and 3 for every other result; an
                // exception also yields 3, so callers cannot tell a failure from Cancel.
                switch (result)
                {
                    case CFMessage.Result.Yes:
                        return 1;
                    case CFMessage.Result.No:
                        return 2;
                    default:
                        return 3;
                }
            }
            catch
            {
                return 3;
            }
        }


    }
}
