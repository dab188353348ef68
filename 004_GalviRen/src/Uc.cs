/*
 * Walks Windows Forms control trees to restyle screens, clear input, enable or lock controls, run
 * input checks and find controls. It also builds request headers and rank checks from the
 * logged-in session. Each walker switches on the control's short type name. Listed standard types
 * are handled in place and containers are recursed into. Other types are probed by reflection for
 * public members such as Setup(bool), Initialize, InputCheck, Check, EnabledControl or
 * DisplayOnly, so a custom control joins in by exposing one. Colours, company and shop come from
 * Common.Global, and user, permission table and serial number from Forms.Login. Most methods log
 * exceptions through Common.Bf.Errorlog, which ends that walk early.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GalviRen
{
    /// <summary>
    /// 画面操作基本クラス
    /// </summary>
    internal class Uc
    {
        /// <summary>
        /// 入力・編集を行うControlを宣言
        /// </summary>
        /// <param name="form"></param>
        /// <param name="gradation"></param>
        public void Setup(Form form, bool gradation)
        {
            // Everything below runs inside one try, so an exception on any control, such as a
            // failed cast, skips all later controls of the form and is only logged with the form
            // name.
            try
            {
                // With gradation false the form and all its controls are left exactly as they are,
                // including the form's own background colour.
                if (gradation == false) return;
                Bitmap mBitmap = null;

                // The form colour is set once here; containers below are made transparent so that
                // this colour shows through them.
                form.BackColor = Common.Global.FormBackColor;
                Font mfont = Common.Global.DefaultFont;

                // Only the form's direct children are visited here; deeper levels are handled by
                // passing each container to the Control overload, which follows the same rules
                // except for the Label tag handling.
                foreach (Control mControl in form.Controls)
                {
                    // Instances of GrapeCity.Win.Input.Edit, subclasses included, are skipped
                    // before the name switch, so their own colours are never touched at this
                    // level.
                    if (mControl is GrapeCity.Win.Input.Edit) continue;
                    // The switch compares the exact short type name, so a class derived from Panel
                    // or GroupBox under another name does not hit these cases and goes to the
                    // default branch instead.
                    switch (mControl.GetType().Name)
                    {
                        case "GroupBox":
                            var mGroupBox = (GroupBox)mControl;
                            mGroupBox.FlatStyle = FlatStyle.Flat;
                            mGroupBox.ForeColor = Common.Global.Input3DNormalColor;
                            mGroupBox.BackColor = Color.Transparent;
                            mGroupBox.BackgroundImageLayout = ImageLayout.Tile;
                            // The group box is styled first, then its children are processed with
                            // the same gradation flag and bitmap.
                            this.Setup(mControl, gradation, mBitmap);
                            break;
                        case "Panel":
                            var mPanel = (Panel)mControl;
                            mPanel.ForeColor = Common.Global.Input3DNormalColor;
                            mPanel.BackColor = Color.Transparent;
                            mPanel.BackgroundImageLayout = ImageLayout.Tile;
                            this.Setup(mControl, gradation, mBitmap);
                            break;
                        // UPanel gets no styling of its own here; only its children are processed.
                        case "UPanel":
                            this.Setup(mControl, gradation, mBitmap);
                            break;
                        // Labels are coloured by their Tag: no Tag makes them transparent, the
                        // string "%" makes them transparent with light-cyan text, "*" makes them
                        // transparent only, and any other Tag leaves the label untouched.
                        case "Label":
                            var mLabel = (Label)mControl;
                            if (mLabel.Tag == null)
                            {
                                mLabel.BackColor = Color.Transparent;
                                break;
                            }
                            if (mLabel.Tag.GetType().ToString() == "System.String")
                            {
                                if ((string)mLabel.Tag == "%")
                                {
                                    mLabel.BackColor = Color.Transparent;
                                    mLabel.ForeColor = Color.LightCyan;
                                }
                            }
                            if (mLabel.Tag.GetType().ToString() == "System.String" && (string)mLabel.Tag == "*")
                            {
                                mLabel.BackColor = Color.Transparent;
                            }
                            break;
                        // The UCheckBox case casts to CheckBox, so it relies on UCheckBox deriving
                        // from CheckBox; a failed cast lands in the outer catch and stops the loop
                        // for the remaining controls.
                        case "CheckBox":
                        case "UCheckBox":
                            var mCheck = (CheckBox)mControl;
                            mCheck.BackColor = System.Drawing.Color.Transparent;
                            mCheck.ForeColor = Common.Global.Input3DNormalColor;
                            break;
                        // URadioButton is cast to RadioButton in the same way as UCheckBox above.
                        case "RadioButton":
                        case "URadioButton":
                            var mRadio = (RadioButton)mControl;
                            mRadio.BackColor = Color.Transparent;
                            mRadio.ForeColor = Common.Global.Input3DNormalColor;
                            break;
                        // Grids, splitters and tree views keep their own appearance, and their
                        // children are not visited.
                        case "GrapeCity.Win.Input.EditBase":
                        case "GrapeCity.Win.Input.Edit":
                        case "FarPoint.Win.Spread.FpSpread":
                        case "FarPoint.Win.Spread.SheetView":
                        case "FpSpread":

                        case "Splitter":
                        case "TreeView":
                            break;
                        // Any other control is asked to style itself through a public instance
                        // Setup(bool) found by reflection; without one, its children, if any, are
                        // processed through the Control overload instead.
                        default:
                            System.Type t = mControl.GetType();
                            System.Reflection.MethodInfo dgm = t.GetMethod("Setup", new Type[1] { typeof(bool) });
                            if (dgm == null)
                            {
                                if (mControl.HasChildren) Setup(mControl, gradation, mBitmap);
                                break;
                            }
                            // Only the gradation flag is passed, so a self-styling control gets no
                            // bitmap, and its own children are not visited here; an exception it
                            // throws arrives wrapped by reflection and ends the loop.
                            t.InvokeMember("Setup", System.Reflection.BindingFlags.InvokeMethod, null, mControl, new object[] { gradation });
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The form name in the log text identifies which screen failed to style.
                Common.Bf.Errorlog(ex, "Uc.Setup.Form=" + form.Name);
            }
        }



        /// <summary>
        /// 入力・編集を行うControlを宣言
        /// </summary>
        /// <param name="objectControl"></param>
        /// <param name="gradation"></param>
        /// <param name="bmp"></param>
        public void Setup(Control objectControl, bool gradation, Bitmap bmp)
        {
            // Processes the children of a container reached from the Form overload or from itself.
            // Unlike the Form overload, it has no Edit type test, UCheckBox and URadioButton go
            // through the default branch, and labels are never changed.
            try
            {
                // Repeating the flag test lets this overload also be called directly with false as
                // a no-op.
                if (gradation == false) return;

                // bmp is only handed on unchanged to each recursive call.
                foreach (Control mControl in objectControl.Controls)
                {
                    switch (mControl.GetType().Name)
                    {
                        case "GroupBox":
                            var mGroupBox = (GroupBox)mControl;
                            mGroupBox.FlatStyle = FlatStyle.Flat;
                            mGroupBox.ForeColor = Common.Global.Input3DNormalColor;
                            mGroupBox.BackColor = Color.Transparent;
                            mGroupBox.BackgroundImageLayout = ImageLayout.Tile;
                            this.Setup(mControl, gradation, bmp);
                            break;
                        case "Panel":
                            var mPanel = (Panel)mControl;
                            mPanel.ForeColor = Common.Global.Input3DNormalColor;
                            mPanel.BackColor = Color.Transparent;
                            mPanel.BackgroundImageLayout = ImageLayout.Tile;
                            this.Setup(mControl, gradation, bmp);
                            break;
                        case "UPanel":
                            this.Setup(mControl, gradation, bmp);
                            break;
                        // Nested labels keep their colours whatever their Tag; only labels placed
                        // directly on the form are restyled.
                        case "Label":
                            break;
                        case "CheckBox":
                            var mCheck = (CheckBox)mControl;
                            mCheck.BackColor = System.Drawing.Color.Transparent;
                            mCheck.ForeColor = Common.Global.Input3DNormalColor;
                            break;
                        case "RadioButton":
                            var mRadio = (RadioButton)mControl;
                            mRadio.BackColor = Color.Transparent;
                            mRadio.ForeColor = Common.Global.Input3DNormalColor;
                            break;
                        case "GrapeCity.Win.Input.Edit":
                        case "FarPoint.Win.Spread.FpSpread":
                        case "FarPoint.Win.Spread.SheetView":
                        case "FpSpread":
                        case "Splitter":
                        case "TreeView":
                            break;
                        // A control that has Setup(bool) owns its children: after the call they
                        // are not visited here.
                        default:
                            System.Type t = mControl.GetType();
                            System.Reflection.MethodInfo dgm = t.GetMethod("Setup", new Type[1] { typeof(bool) });
                            if (dgm == null)
                            {
                                if (mControl.HasChildren) Setup(mControl, gradation, bmp);
                                break;
                            }
                            t.InvokeMember("Setup", System.Reflection.BindingFlags.InvokeMethod, null, mControl, new object[] { gradation });
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The container name in the log text identifies where in the tree the styling
                // stopped.
                Common.Bf.Errorlog(ex, "Uc.Setup.Control=" + objectControl.Name);
            }
        }



        /// <summary>
        /// パレットの初期化
        /// </summary>
        /// <param name="objectControl"></param>
        public void Initialize(Control objectControl)
        {
            // Clears the text of input controls under objectControl, descending through
            // containers; an exception stops the walk and is logged with the container name.
            try
            {
                foreach (Control mControl in objectControl.Controls)
                {
                    switch (mControl.GetType().Name)
                    {
                        // These containers are not changed themselves, only searched into.
                        case "Panel":
                        case "TabControl":
                        case "TabPage":
                        case "SplitContainer":
                        case "SplitterPanel":
                        case "UPanel":
                            Initialize(mControl);
                            break;
                        case "GroupBox":
                            Initialize(mControl);
                            break;
                        // Edit, TextBox and the listed input types have their Text set to the
                        // empty string; their children are not visited.
                        case "GrapeCity.Win.Input.Edit":
                        case "GrapeCity.Win.Input.Input":
                        case "Edit":
                        case "TextBox":
                            mControl.Text = "";
                            break;
                        // A label is cleared only when it has no Tag or its Tag is the empty
                        // string; any other Tag, such as the "%" or "*" that Setup reacts to,
                        // makes it keep its text.
                        case "Label":
                            var mLabel = (Label)mControl;
                            if (mLabel.Tag == null)
                            {
                                mLabel.Text = "";
                                break;
                            }
                            if (mLabel.Tag.GetType().ToString() == "System.String")
                            {
                                if ((string)mLabel.Tag == "") mLabel.Text = "";
                            }
                            break;
                        // Buttons, choice controls, grids, pictures and status controls keep their
                        // text and state, and their children are not visited.
                        case "Button":
                        case "UButton":
                        case "UButtonX":
                        case "ULabel":
                        case "RadioButton":
                        case "URadioButton":
                        case "CheckBox":
                        case "UCheckBox":
                        case "FarPoint.Win.Spread.FpSpread":
                        case "FpSpread":
                        case "PictureBox":
                        case "Splitter":
                        case "UStatus":
                            break;
                        default:
                            // GetMethod by name alone matches a public Initialize of any
                            // signature; with several overloads it throws an ambiguity exception,
                            // which ends the walk through the catch below.
                            System.Type t = mControl.GetType();
                            System.Reflection.MethodInfo dgm = t.GetMethod("Initialize");
                            if (dgm == null)
                            {
                                if (mControl.HasChildren) Initialize(mControl);
                                break;
                            }
                            // The found Initialize is invoked with no arguments, so it must be
                            // parameterless; the control then handles its own children.
                            t.InvokeMember("Initialize", System.Reflection.BindingFlags.InvokeMethod, null, mControl, new object[] { });
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Bf.Errorlog(ex, "Control=" + objectControl.Name);
            }
        }





        /// <summary>
        /// 権限に必要なパラメータを取得
        /// </summary>
        /// <param name="objectForm"></param>
        /// <param name="callKey"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool CheckRank(Form objectForm, string callKey, bool message)
        {
            // Looks up the permission record for the current company, class 100 and callKey, then
            // compares SControl.F.Data1 with the user's Rank. Data1 is the highest Rank allowed
            // and 0 means no limit. Example: Data1 = 3 lets Rank 1 to 3 through and refuses Rank
            // 5.
            try
            {
                if (Forms.Login.SControl.GetArray(Common.Global.Company, (Int16)100, callKey))
                {
                    if (Forms.Login.SControl.F.Data1 != 0)
                    {
                        if (Forms.Login.User.F.Rank > Forms.Login.SControl.F.Data1)
                        {
                            // message only decides whether the refusal is shown as an error dialog
                            // over objectForm; false is returned either way.
                            if (message) UForm.MessageError(objectForm, "処理を行うのに必要な権限がありません。");
                            return false;
                        }
                    }
                }
                else
                {
                    // A missing record is written out as an error event and the call is allowed,
                    // so an unregistered callKey never blocks a screen.
                    Common.Bf.Putfile(Common.Bf.EventType.Error, "権限データ Not Found.Form=" + objectForm.Name + ",CallKey=" + callKey + ",Ui.CheckRank");
                }
                return true;
            }
            catch (Exception ex)
            {
                // On exception the result is whatever Common.Bf.Errorlog returns.
                return Common.Bf.Errorlog(ex);
            }
        }




        /// <summary>
        /// 権限に必要なパラメータを取得
        /// </summary>
        public bool CheckRank(string callKey)
        {
            // Same rank rule as the Form overload but silent: no dialog is shown, and a missing
            // record is neither logged nor refused.
            try
            {
                if (Forms.Login.SControl.GetArray(Common.Global.Company, (Int16)100, callKey))
                {
                    if (Forms.Login.SControl.F.Data1 != 0)
                    {
                        if (Forms.Login.User.F.Rank > Forms.Login.SControl.F.Data1) return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                return Common.Bf.Errorlog(ex);
            }
        }



        /// <summary>
        /// 画面上のオブジェクト取得(名前から)
        /// </summary>
        /// <param name="objectControl"></param>
        /// <param name="controlName"></param>
        /// <returns></returns>
        public object GetObject(Control objectControl, string controlName)
        {
            // Depth-first search for the first control whose Name equals controlName exactly,
            // compared with ordinal, case-sensitive string equality.
            try
            {
                object result;
                foreach (Control mControl in objectControl.Controls)
                {
                    // Only Panel, GroupBox, TabControl and TabPage are searched into; other
                    // containers such as SplitContainer or UPanel are compared by their own Name
                    // only, so controls inside them are not found.
                    switch (mControl.GetType().Name)
                    {
                        case "Panel":
                        case "GroupBox":
                        case "TabControl":
                        case "TabPage":
                            // A container is searched before its own Name is compared, so a
                            // matching descendant is returned ahead of a container with the same
                            // name.
                            result = GetObject(mControl, controlName);
                            if (result != null) return result;
                            break;
                    }
                    if (mControl.Name == controlName) return mControl;
                }
                // null means no match; the catch below also returns null after logging.
                return null;
            }
            catch (Exception ex)
            {
                Common.Bf.Errorlog(ex);
                return null;
            }
        }



        /// <summary>
        /// 検査
        /// </summary>
        /// <param name="objectControl"></param>
        /// <param name="errorShow"></param>
        /// <returns></returns>
        public bool CheckAll(Control objectControl, bool errorShow)
        {
            // bRetValue holds the latest outcome and can be reset to true by a nested CheckAll,
            // while bChildChk latches false once any control fails and is what gets returned.
            // Example: first child fails, second is a container that passes, bRetValue is true
            // again but bChildChk stays false, so the result is false.
            bool bRetValue = true;
            bool bChildChk = true;
            // Every child is checked even after a failure, so each failing control can report its
            // own error when errorShow is true.
            foreach (Control mControl in objectControl.Controls)
            {
                // These types are neither checked nor searched into.
                switch (mControl.GetType().Name)
                {
                    case "ULabel":
                    case "ULabelList":
                    case "ULabels":
                    case "UButton":
                    case "UButtons":
                    case "Label":
                    case "Button":
                    case "PictureBox":
                    case "SheetView":
                    case "FpSpread":
                    case "ComboBox":
                    case "CheckBox":
                    case "Text":
                    case "Edit":
                    case "RadioButton":
                    case "NumericUpDown":
                        break;
                    default:
                        // Other controls are probed in priority order: InputCheck(bool), then
                        // Check(bool), then any public Check; the first one found decides the
                        // result and the control's children are not visited.
                        System.Type t = mControl.GetType();
                        System.Reflection.MethodInfo dgc = t.GetMethod("InputCheck", new Type[1] { typeof(bool) });
                        if (dgc != null)
                        {
                            // The returned value is unboxed to bool, so these methods must return
                            // bool or the cast throws.
                            if ((bool)t.InvokeMember("InputCheck", System.Reflection.BindingFlags.InvokeMethod, null, mControl, new object[] { errorShow }) == false)
                            {
                                bRetValue = false;
                            }
                            break;
                        }

                        dgc = t.GetMethod("Check", new Type[1] { typeof(bool) });
                        if (dgc != null)
                        {
                            if ((bool)t.InvokeMember("Check", System.Reflection.BindingFlags.InvokeMethod, null, mControl, new object[] { errorShow }) == false)
                            {
                                bRetValue = false;
                            }
                            break;
                        }

                        // GetMethod by name alone finds a Check of any signature; it is invoked
                        // with no arguments, and since this method has no catch, a failure there
                        // propagates to the caller.
                        dgc = t.GetMethod("Check");
                        if (dgc != null)
                        {
                            if ((bool)t.InvokeMember("Check", System.Reflection.BindingFlags.InvokeMethod, null, mControl, new object[] { }) == false)
                            {
                                bRetValue = false;
                            }
                            break;
                        }
                        else
                        {
                            // A control with no check method is treated as a container, and its
                            // combined result becomes bRetValue.
                            if (mControl.HasChildren) bRetValue = CheckAll(mControl, errorShow);
                        }
                        break;
                }
                if(bRetValue == false) bChildChk = false;

            }
            // Returns false when any control anywhere below failed; a container with no children
            // returns true.
            return bChildChk;
        }



        /// <summary>
        /// 検査
        /// </summary>
        /// <param name="objectControl"></param>
        /// <returns></returns>
        public bool Check(Control objectControl)
        {
            // Errors are shown by default.
            return Check(objectControl, true);
        }

        /// <summary>
        /// 検査
        /// </summary>
        /// <param name="objectControl"></param>
        /// <param name="errorShow"></param>
        /// <returns></returns>
        public bool Check(Control objectControl, bool errorShow)
        {
            // Same latching scheme as CheckAll, but InputCheck is not looked for and UMenu,
            // USheet, UStatus and ULabelX are also skipped.
            bool bRetValue = true;
            bool bChildChk = true;
            // There is no catch here, so an exception from a check method reaches the caller
            // wrapped by reflection.
            foreach (Control mControl in objectControl.Controls)
            {
                switch (mControl.GetType().Name)
                {
                    case "UButton":
                    case "UButtons":
                    case "ULabel":
                    case "ULabelX":
                    case "ULabelList":
                    case "ULabels":
                    case "UMenu":
                    case "USheet":
                    case "UStatus":
                    case "Label":
                    case "Button":
                    case "PictureBox":
                    case "SheetView":
                    case "FpSpread":
                    case "ComboBox":
                    case "CheckBox":
                    case "Text":
                    case "Edit":
                    case "RadioButton":
                    case "NumericUpDown":
                        break;
                    default:
                        System.Type t = mControl.GetType();
                        // Check(bool) is preferred over other Check methods so that errorShow is
                        // passed through.
                        System.Reflection.MethodInfo dgm = t.GetMethod("Check",new Type[1]{typeof(bool)});
                        if (dgm != null)
                        {
                            if ((bool)t.InvokeMember("Check", System.Reflection.BindingFlags.InvokeMethod, null, mControl, new object[] { errorShow }) == false)
                            {
                                bRetValue = false;
                                break;
                            }
                            break;
                        }
                        
                        dgm = t.GetMethod("Check");
                        if(dgm != null)
                        {
                            if ((bool)t.InvokeMember("Check", System.Reflection.BindingFlags.InvokeMethod, null, mControl, new object[] { }) == false)
                            {
                                bRetValue = false;
                            }
                            break;
                        }else
                        {
                            // A control with no Check method is searched as a container, and its
                            // combined result becomes bRetValue.
                            if (mControl.HasChildren) bRetValue = Check(mControl, errorShow);
                        }
                        break;
                }
                if(bRetValue == false) bChildChk = false;
            }
            return bChildChk;
        }


        /// <summary>
        /// 画面のDisabledを行う
        /// </summary>
        /// <param name="ownerForm"></param>
        /// <param name="enabled"></param>
        public void FormEnabled(Form ownerForm, bool enabled)
        {
            // Switches a whole form between busy and ready: enabled false shows the wait cursor,
            // disables input controls, puts custom controls into display-only mode and hides the
            // title-bar box; enabled true reverses each step.
            try
            {
                if (enabled) ownerForm.Cursor = Cursors.Default;
                else ownerForm.Cursor = Cursors.WaitCursor;

                // bDisplay is the inverse of enabled, so DisplayOnly is true while the form is
                // disabled.
                bool bDisplay = false;
                if (enabled) bDisplay = false;
                else bDisplay = true;

                // Inside the switch, continue moves on to the next control, while break falls
                // through to the prefix test below; only the default branch can break.
                foreach (Control mControl in ownerForm.Controls)
                {
                    string dd = mControl.GetType().Name;
                    switch (dd)
                    {
                        case "Label":
                        case "PictureBox":
                            continue;
                        // FpSpread keeps its Enabled state; only its normal, modifier and
                        // vertical-border-resize cursors are switched to match the form.
                        case "FpSpread":
                            var mFp = (FarPoint.Win.Spread.FpSpread)mControl;
                            if (enabled)
                            {
                                mFp.SetCursor(FarPoint.Win.Spread.CursorType.Modifier, Cursors.Default);
                                mFp.SetCursor(FarPoint.Win.Spread.CursorType.VBorderResize, Cursors.Default);
                                mFp.SetCursor(FarPoint.Win.Spread.CursorType.Normal, Cursors.Default);
                            }else
                            {
                                mFp.SetCursor(FarPoint.Win.Spread.CursorType.Modifier, Cursors.WaitCursor);
                                mFp.SetCursor(FarPoint.Win.Spread.CursorType.VBorderResize, Cursors.WaitCursor);
                                mFp.SetCursor(FarPoint.Win.Spread.CursorType.Normal, Cursors.WaitCursor);
                            }
                            continue;
                        // These standard input types, plus UCheckBox and UButton, are enabled or
                        // disabled directly.
                        case "SheetView":
                        case "ComboBox":
                        case "CheckBox":
                        case "UCheckBox":
                        case "UButton":
                        case "Button":
                        case "Text":
                        case "RadioButton":
                        case "NumericUpDown":
                            mControl.Enabled = enabled;
                            continue;
                        // Containers are not disabled themselves; their children are processed
                        // through the Control overload, so labels inside them stay readable.
                        case "GroupBox":
                        case "Panel":
                        case "TabControl":
                        case "TabPage":
                            this.FormEnabled(mControl, enabled);
                            continue;
                        // ULabel and ULabels on the form's top level are left untouched.
                        case "ULabel":
                        case "ULabels":
                            continue;
                        // A control with a public EnabledControl property handles its own enabling
                        // through it and is not examined further; the property must accept a bool.
                        default:
                            System.Type t = mControl.GetType();
                            System.Reflection.PropertyInfo prop = t.GetProperty("EnabledControl");
                            if (prop == null) break;
                            prop.SetValue(mControl, enabled, null);
                            continue;
                    }
                    // Reached only for controls without EnabledControl: a type name starting with
                    // U or G is switched to display-only, which locks it while keeping it visible,
                    // and its children are not visited.
                    dd = mControl.GetType().Name.Substring(0, 1).ToUpper();
                    switch (dd)
                    {
                        case "U":
                        case "G":
                            DisplayOnly((Control)mControl, bDisplay);
                            continue;
                    }
                    // Any other control with children is walked through the Control overload.
                    if (mControl.HasChildren) this.FormEnabled(mControl, enabled);
                }
                // ControlBox follows enabled, so the title-bar buttons are hidden while the form
                // is busy.
                ownerForm.ControlBox = enabled;
            }
            catch(Exception ex)
            {
                Common.Bf.Errorlog(ex);
            }
        }
        /// <summary>
        /// Applies the same rules to the children of a container, without the cursor and ControlBox
        /// changes; ULabel and ULabels are not skipped here, so they go through the EnabledControl
        /// and prefix steps like other custom controls.
        /// </summary>
        public void FormEnabled(Control ownerControl, bool enabled)
        {
            try
            {
                bool bDisplay = false;
                if (enabled) bDisplay = false;
                else bDisplay = true;

                foreach (Control mControl in ownerControl.Controls)
                {
                    string dd = mControl.GetType().Name;
                    switch (dd)
                    {
                        case "Label":
                        case "PictureBox":
                            continue;
                        case "FpSpread":
                            var mFp = (FarPoint.Win.Spread.FpSpread)mControl;
                            if (enabled)
                            {
                                mFp.SetCursor(FarPoint.Win.Spread.CursorType.Modifier, Cursors.Default);
                                mFp.SetCursor(FarPoint.Win.Spread.CursorType.VBorderResize, Cursors.Default);
                                mFp.SetCursor(FarPoint.Win.Spread.CursorType.Normal, Cursors.Default);
                            }else
                            {
                                mFp.SetCursor(FarPoint.Win.Spread.CursorType.Modifier, Cursors.WaitCursor);
                                mFp.SetCursor(FarPoint.Win.Spread.CursorType.VBorderResize, Cursors.WaitCursor);
                                mFp.SetCursor(FarPoint.Win.Spread.CursorType.Normal, Cursors.WaitCursor);
                            }
                            continue;
                        case "SheetView":
                        case "ComboBox":
                        case "CheckBox":
                        case "UButton":
                        case "Button":
                        case "Text":
                        case "RadioButton":
                        case "NumericUpDown":
                            mControl.Enabled = enabled;
                            continue;
                        // UCheckBox is enabled or disabled directly, like the standard input types
                        // above.
                        case "UCheckBox":
                            mControl.Enabled = enabled;
                            continue;
                        case "GroupBox":
                        case "Panel":
                        case "TabControl":
                        case "TabPage":
                            this.FormEnabled(mControl, enabled);
                            continue;
                        default:
                            System.Type t = mControl.GetType();
                            System.Reflection.PropertyInfo prop = t.GetProperty("EnabledControl");
                            if (prop == null) break;
                            prop.SetValue(mControl, enabled, null);
                            continue;
                    }
          
                    

                    // Same prefix rule as the Form overload: U or G types without EnabledControl
                    // become display-only when disabled.
                    dd = mControl.GetType().Name.Substring(0, 1).ToUpper();
                    switch (dd)
                    {
                        case "U":
                        case "G":
                            {
                                DisplayOnly((Control)mControl, bDisplay);
                            
                            }
                            continue;
                    }
                    if (mControl.HasChildren) this.FormEnabled(mControl, enabled);
                }
            }
            catch (Exception ex)
            {
                Common.Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// Sets a container's contents to display-only when displayOnly is true, or back to
        /// editable when false. The container itself is enabled first, since a disabled parent
        /// would grey out its children whatever their own settings.
        /// </summary>
        public void DisplayOnlys(Control ownerControl, bool displayOnly)
        {
            try
            {
                ownerControl.Enabled = true;
                // bDisplay is the inverse of displayOnly and becomes Enabled for the standard
                // choice controls and buttons; for example displayOnly true disables a CheckBox
                // and sets DisplayOnly true on custom edits.
                bool bDisplay = false;
                if (displayOnly) bDisplay = false;
                else bDisplay = true;
                foreach (Control mControl in ownerControl.Controls)
                {
                    switch (mControl.GetType().Name)
                    {
                        // Containers are recursed into, and each one is enabled at the start of
                        // that call.
                        case "Panel":
                        case "GroupBox":
                        case "TabControl":
                        case "TabPage":
                            this.DisplayOnlys(mControl, displayOnly);
                            break;
                        case "CheckBox":
                        case "RadioButton":
                        case "Button":
                        case "ComboBox":
                            mControl.Enabled = bDisplay;
                            break;
                        // Grids, labels and pictures are left unchanged.
                        case "FpSpread":
                        case "SheetView":
                        case "Label":
                        case "ULabel":
                        case "ULabels":
                        case "PictureBox":
                            break;
                        // Everything else, TextBox included, goes to DisplayOnly, which changes
                        // nothing on a type without a DisplayOnly property; the children of these
                        // controls are not visited.
                        default:
                            DisplayOnly(mControl, displayOnly);
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                Common.Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// 参照オンリーの設定
        /// </summary>
        /// <param name="c"></param>
        /// <param name="displayOnly"></param>
        public void DisplayOnly(Control c, bool displayOnly)
        {
            // Sets a public DisplayOnly property found by reflection; a control without one is
            // left unchanged with no error. The value is boxed, so the property must take a bool,
            // otherwise SetValue throws and the error is logged.
            try
            {
                System.Type t = c.GetType();
                System.Reflection.PropertyInfo prop = t.GetProperty("DisplayOnly");
                if (prop != null)
                {
                    prop.SetValue(c, displayOnly, null);
                    return;
                }
            }
            catch (Exception ex)
            {
                Common.Bf.Errorlog(ex);
            }
        }



        /// <summary>
        /// Builds a request header for transaction id from the current session: company and shop
        /// from Common.Global, user and password from Forms.Login.User.F, X1 from
        /// Forms.Login.SerialNo, with ExecuteMode and ExecFunction set to 0.
        /// </summary>
        public GalviRen.Interface.CSInterface.Baset SetHeader(string id)
        {
            GalviRen.Interface.CSInterface.Baset result;
            try
            {
                // Fields not assigned below keep the value that default(...) gives them.
                result = default(GalviRen.Interface.CSInterface.Baset);
                result.Transaction = id;
                result.ExecuteMode = 0;
                result.ExecCompany = GalviRen.Common.Global.Company;
                result.ExecShop = GalviRen.Common.Global.Shop;
                result.ExecUser = GalviRen.Forms.Login.User.F.User;
                result.ExecPassword = GalviRen.Forms.Login.User.F.Password;
                result.ExecFunction = 0;
                result.X1 = GalviRen.Forms.Login.SerialNo;
                return result;
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so the caller still has to handle it.
                Common.Bf.Errorlog(ex);
                throw;
            }
        }
        #region " Set Header"
        /// <summary>
        /// Same header as SetHeader(id), but ExecFunction carries the numeric value of the
        /// FunctionID member converted to Int16.
        /// </summary>
        public GalviRen.Interface.CSInterface.Baset SetHeader(string id, GalviRen.Forms.App.FunctionID function)
        {
            GalviRen.Interface.CSInterface.Baset result;
            try
            {
                result = default(GalviRen.Interface.CSInterface.Baset);
                result.Transaction = id;
                result.ExecuteMode = 0;
                result.ExecCompany = GalviRen.Common.Global.Company;
                result.ExecShop = GalviRen.Common.Global.Shop;
                result.ExecUser = GalviRen.Forms.Login.User.F.User;
                result.ExecPassword = GalviRen.Forms.Login.User.F.Password;
                result.ExecFunction = (System.Int16)function;
                result.X1 = GalviRen.Forms.Login.SerialNo;
            }
            catch (Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw;
            }
            return result;
        }
        /// <summary>
        /// Same header with the caller's user and password instead of the logged-in user's;
        /// company, shop and serial number still come from the current session.
        /// </summary>
        public GalviRen.Interface.CSInterface.Baset SetHeader(string id, int user, string password, GalviRen.Forms.App.FunctionID function)
        {
            GalviRen.Interface.CSInterface.Baset result;
            try
            {
                result = default(GalviRen.Interface.CSInterface.Baset);
                result.Transaction = id;
                result.ExecuteMode = 0;
                result.ExecCompany = GalviRen.Common.Global.Company;
                result.ExecShop = GalviRen.Common.Global.Shop;
                result.ExecUser = user;
                result.ExecPassword = password;
                result.ExecFunction = (System.Int16)function;
                result.X1 = GalviRen.Forms.Login.SerialNo;
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown to the caller.
                Common.Bf.Errorlog(ex);
                throw ex;
            }
            return result;

        }
        #endregion







        /// <summary>
        /// 最新情報取得画面にリフレッシュ信号を送る
        /// </summary>
        /// <param name="form"></param>
        /// <param name="custNo"></param>
        /// <param name="creditShop"></param>
        /// <param name="creditNo"></param>
        public void SendRefresh(Form form, long custNo, Int16 creditShop, long creditNo)
        {
            // Notifies every other open form that has a public RequestRefresh(long, Int16, long),
            // passing custNo, creditShop and creditNo unchanged; forms without that exact
            // signature are skipped.
            try
            {
                foreach (Form formx in Application.OpenForms)
                {
                    // The calling form is recognised by its window handle and excluded, so it does
                    // not refresh itself.
                    if (form.Handle == formx.Handle) continue;
                    var t = formx.GetType();
                    System.Reflection.MethodInfo dgm = t.GetMethod("RequestRefresh", new Type[3] { typeof(long), typeof(Int16), typeof(long) });
                    if (dgm == null) continue;
                    // Calls run one after another on this thread; an exception from any form stops
                    // the remaining forms from being notified and is logged.
                    t.InvokeMember("RequestRefresh", System.Reflection.BindingFlags.InvokeMethod, null, formx, new object[] { custNo, creditShop, creditNo });
                }
            }
            catch (Exception ex)
            {
                Common.Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// 画面上のオブジェクト取得
        /// </summary>
        /// <param name="ownerForm"></param>
        /// <param name="controlName"></param>
        /// <returns></returns>
        public Control GetControl(Form ownerForm, string controlName)
        {
            // Finds the first control whose type name, not its Name, equals controlName ignoring
            // case; for example "ubuttons" finds a UButtons. Search follows the form's Controls
            // order, depth-first.
            try
            {
                foreach (Control objectControl in ownerForm.Controls)
                {
                    if (objectControl.HasChildren)
                    {
                        // Parents whose type name starts with U are treated as single units,
                        // matched by type name but not searched inside; other parents are matched
                        // first and then searched through the Control overload.
                        switch (objectControl.GetType().Name.Substring(0, 1).ToUpper())
                        {
                            case "U":
                                if (objectControl.GetType().Name.ToUpper() == controlName.ToUpper()) return objectControl;
                                break;
                            default:
                                if (objectControl.GetType().Name.ToUpper() == controlName.ToUpper()) return objectControl;
                                Control cx = (Control)GetControl((Control)objectControl, controlName);
                                if (cx != null) return cx;
                                break;
                        }
                        continue;
                    }
                    // Controls without children are compared by type name only.
                    if (objectControl.GetType().Name.ToUpper() == controlName.ToUpper()) return objectControl;
                }
                // null means no match; the catch below also returns null after logging.
                return null;
            }
            catch (Exception ex)
            {
                Common.Bf.Errorlog(ex);
                return null;
            }
        }

        /// <summary>
        /// 画面上のオブジェクト取得(親コントロールから)
        /// </summary>
        /// <param name="ownerControl"></param>
        /// <param name="controlName"></param>
        /// <returns></returns>
        public Control GetControl(Control ownerControl, string controlName)
        {
            // Unlike the Form overload, a parent whose type name starts with U or G is matched but
            // not searched into, and any other parent is searched into without its own type name
            // being compared. Example: with "TextBox", a TextBox inside a GroupBox that has
            // children is not found, since the GroupBox is neither searched nor a match.
            try
            {
                Control objectControl, cx;
                for (int i = 0; i < ownerControl.Controls.Count; i++)
                {
                    objectControl = ownerControl.Controls[i];
                    if (objectControl.HasChildren)
                    {
                        if (objectControl.GetType().Name.Substring(0, 1).ToUpper() == "U" || objectControl.GetType().Name.Substring(0, 1).ToUpper() == "G")
                        {
                            if (objectControl.GetType().Name.ToUpper() == controlName.ToUpper()) return objectControl;
                        }
                        else
                        {
                            cx = (Control)GetControl((Control)objectControl, controlName);
                            if (cx != null) return cx;
                        }
                        continue;
                    }
                    if (objectControl.GetType().Name.ToUpper() == controlName.ToUpper()) return objectControl;
                }
                return null;
            }
            catch (Exception ex)
            {
                Common.Bf.Errorlog(ex);
                return null;
            }
        }

        /// <summary>
        /// 画面上のオブジェクト取得(親コントロールから)
        /// </summary>
        /// <param name="ownerControl"></param>
        /// <param name="controlName"></param>
        /// <returns></returns>
        public Control GetControlFromName(Control ownerControl, string controlName)
        {
            // Same walk as GetControl(Control, string) but compares Name, ignoring case. A parent
            // whose type does not start with U or G is only searched, never returned itself, so
            // looking up a Panel that has children by its own name returns null.
            try
            {
                Control cx;
                foreach (Control mControl in ownerControl.Controls)
                {
                    if (mControl.HasChildren)
                    {
                        switch (mControl.GetType().Name.Substring(0, 1).ToUpper())
                        {
                            case "U":
                            case "G":
                                // Parents whose type name starts with U or G are matched by Name,
                                // and controls inside them are never searched.
                                if (mControl.Name.ToUpper() == controlName.ToUpper()) return mControl;
                                break;
                            default:
                                cx = (Control)GetControlFromName((Control)mControl, controlName);
                                if (cx != null) return cx;
                                break;
                        }
                        continue;
                    }
                    // Controls without children are compared by Name, ignoring case.
                    if (mControl.Name.ToUpper() == controlName.ToUpper()) return mControl;
                }
                return null;
            }
            catch (Exception ex)
            {
                Common.Bf.Errorlog(ex);
                return null;
            }
        }
    }
}
