/*
 * Routes status-bar updates for a form to its UStatus control. The control is found by scanning
 * the form's direct child controls for a type named UStatus, and the last one found is cached in
 * one static field shared by all forms. Each method other than FindUStatus ignores a null form,
 * runs the lookup and the forwarded call on the form's thread through Invoke when needed, and then
 * calls Application.DoEvents. When the lookup finds nothing, these methods do nothing. Every
 * exception is passed to Errorlog and swallowed, so callers get no failure signal.
 */
using System;
using System.Windows.Forms;

using GalviRen.Controls;

namespace GalviRen
{
    public class UStatusBar
    {
        /// <summary>
        /// The last UStatus found, shared by every form; it is reused only while FindForm on it
        /// still returns the form being asked about.
        /// </summary>
        private static UStatus _uStatus;


        /// <summary>
        /// フォーム上のステータスバーを探して返す
        /// </summary>
        /// <param name="form">フォーム</param>
        /// <returns>ステータスバー（見つからない場合は null）</returns>
        public static UStatus FindUStatus(Form form)
        {
            try
            {
                if (form != null)
                {
                    // Switching forms invalidates the cache: after a lookup on form A, a call for
                    // form B sees FindForm return A and rescans B's controls.
                    if (_uStatus == null || _uStatus.FindForm() != form)
                    {
                        // Clearing first means a scan that finds nothing leaves the cache empty
                        // instead of pointing at the previous form's control.
                        _uStatus = null;
                        // Only direct children are scanned, so a UStatus placed inside a panel or
                        // other container is never found.
                        foreach (Control c in form.Controls)
                        {
                            // Matches on the runtime type's simple name, compared after
                            // upper-casing, so a subclass with another name does not match.
                            if (c.GetType().Name.ToUpper() == "USTATUS")
                            {
                                _uStatus = (UStatus)c;
                                return (UStatus)c;
                            }
                        }
                    }
                    else
                    {
                        return _uStatus;
                    }
                }
                // Reached for a null form and when the scan finds no match.
                return null;
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex);
                return null;
            }
        }


        /// <summary>
        /// ステータステキストを設定
        /// </summary>
        /// <param name="form"></param>
        /// <param name="text"></param>
        public static void SetText(Form form, string text)
        {
            try
            {
                // A null form returns before any delegate is built, so nothing is logged.
                if (form == null)
                {
                    return;
                }
                MethodInvoker method = delegate()
                { 
                    // The lookup runs inside the delegate, so on this path both the lookup and the
                    // cache update happen on the form's thread.
                    UStatus u = FindUStatus(form); 
                    if (u != null)
                    {
                        u.SetText(text); 
                        // Processes pending window messages so the new text can repaint before
                        // control returns to a caller that may still be busy on this thread.
                        Application.DoEvents(); 
                    } 
                };
                if (form.InvokeRequired)
                {
                    form.Invoke(method);
                }
                else
                {
                    method();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed; the caller cannot tell whether the text was
                // set.
                GalviRen.Common.Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// ステータステキストを設定
        /// </summary>
        /// <param name="form"></param>
        /// <param name="text"></param>
        /// <param name="status"></param>
        public static void SetText(Form form, string text, UStatus.Status status)
        {
            try
            {
                if (form == null)
                {
                    return;
                }

                // Same lookup-and-forward pattern as above, passing the status value through to
                // UStatus.SetText.
                MethodInvoker method = delegate() { UStatus u = FindUStatus(form); if (u != null) { u.SetText(text, status); Application.DoEvents(); } };
                if (form.InvokeRequired)
                {
                    form.Invoke(method);
                }
                else
                {
                    method();
                }
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex);
            }
        }




        /// <summary>
        /// ステータスのベーステキストを設定
        /// </summary>
        /// <param name="form"></param>
        /// <param name="text"></param>
        public static void SetBaseText(Form form, string text)
        {
            try
            {
                if (form == null)
                {
                    return;
                }

                // Same pattern, forwarding to UStatus.SetBaseText instead of SetText.
                MethodInvoker method = delegate() { UStatus u = FindUStatus(form); if (u != null) { u.SetBaseText(text); Application.DoEvents(); } };
                if (form.InvokeRequired)
                {
                    form.Invoke(method);
                }
                else
                {
                    method();
                }
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// ステータスのベーステキストを設定
        /// </summary>
        /// <param name="form"></param>
        /// <param name="text"></param>
        /// <param name="status"></param>
        public static void SetBaseText(Form form, string text, UStatus.Status status)
        {
            try
            {
                if (form == null)
                {
                    return;
                }

                MethodInvoker method = delegate() { UStatus u = FindUStatus(form); if (u != null) { u.SetBaseText(text, status); Application.DoEvents(); } };
                if (form.InvokeRequired)
                {
                    form.Invoke(method);
                }
                else
                {
                    method();
                }
                
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex);
            }
        }


        /// <summary>
        /// ステータスをリセット
        /// </summary>
        /// <param name="form"></param>
        public static void Reset(Form form)
        {
            try
            {
                if (form == null)
                {
                    return;
                }
                // UForm calls this before most of its dialogs, so a form without a UStatus simply
                // gets no reset.
                MethodInvoker method = delegate() { UStatus u = FindUStatus(form); if (u != null) { u.Reset(); Application.DoEvents(); } };
                if (form.InvokeRequired)
                {
                    form.Invoke(method);
                }
                else
                {
                    method();
                }
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Formロック
        /// </summary>
        /// <param name="form"></param>
        public static void FormLock(Form form)
        {
            try
            {
                if (form == null)
                {
                    return;
                }
                // Forwards to UStatus.FormLock; a form with no UStatus among its direct children
                // is left untouched by this call.
                MethodInvoker method = delegate() { UStatus u = FindUStatus(form); if (u != null) { u.FormLock(); Application.DoEvents(); } };
                if (form.InvokeRequired)
                {
                    form.Invoke(method);
                }
                else
                {
                    method();
                }
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex);
            }
        }


        /// <summary>
        /// Formロック解除
        /// </summary>
        /// <param name="form"></param>
        public static void FormUnLock(Form form)
        {
            try
            {
                if (form == null)
                {
                    return;
                }
                // Counterpart of FormLock, forwarded to UStatus.FormUnLock through the same
                // lookup; pairing the two calls is up to the caller.
                MethodInvoker method = delegate() { UStatus u = FindUStatus(form); if (u != null) { u.FormUnLock(); Application.DoEvents(); } };
                if (form.InvokeRequired)
                {
                    form.Invoke(method);
                }
                else
                {
                    method();
                }
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex);
            }
        }

    }
}
