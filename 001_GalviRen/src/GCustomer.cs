/*
 * Searches customer records by name, phone, postcode, e-mail, customer-number range and shop, and
 * lists each match as one row of a sheet. ExecuteSearch packs the criteria into the shared _cs300i
 * request and sends it through OnlineExec; ExecuteSearchResult then receives the server lines as
 * events, fills seven columns per row and stores the record as that row's tag. Row selection,
 * double-click, the edit button and the context menu read that tag back to open the customer
 * editor, delete the customer after a usage check, or raise InputResult for a host. The host must
 * call Initialize before use, which sets up the sheet and restores the saved sort order, and
 * Terminate when closing, which saves it.
 */
namespace GalviRen
{
    using GalviRen.Common;
    using GalviRen.Compute;
    using GalviRen.Controls;
    using static GalviRen.Controls.SheetHandling;
    using GalviRen.Forms;
    using static GalviRen.Forms.App;
    using GalviRen.Interface;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// Hosted as a panel: EndButton and Mode are set by the host, and results go back to it only
    /// through the InputResult event.
    /// </summary>
    public class GCustomer : UserControl
    {
        private UText inputCNamex;
        private UNumeric inputCustNoF;
        private UNumeric inputCustNoT;
        private UText inputEMail;
        private UText inputPNamex;
        private UTel inputTel;
        private UZip inputZip;
        private UButton buttonSearch;
        private UButton buttonEnd;
        private USheet uSheet;
        private UButton buttonClear;
        private IContainer components = null;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem toolStripUpdate;
        private ToolStripMenuItem toolStripDelete;
        private ToolStripSeparator toolStripSeparator3;
        private UCombo inputShop;
        private ToolStripMenuItem toolStripEtc;
        private ToolStripMenuItem toolStripEnvelope;
        private Label labelCheckDate1;
        private Label labelCheckDate2;
        private ToolStripMenuItem toolStripLetter;
        private ToolStripSeparator toolStripSeparator4;
        private UButton buttonNew;
        private UCombo inputAS;
        private UCombo inputSort;
        /// <summary>
        /// Replaced on every search with the parameters the sheet returns right after it is reset.
        /// </summary>
        private StructPara _p;
        /// <summary>
        /// Helper used three ways here: Initialize(this) resets the input controls, Check(this,
        /// false) validates them, and SetHeader builds the request header for each server call.
        /// </summary>
        private Uc _uc = new Uc();
        /// <summary>
        /// One instance serves both directions: t is filled as the search request, and h is
        /// overwritten by each response line, so each row's tag must be taken from h.Data before
        /// the next line is parsed.
        /// </summary>
        private Cs300i _cs300i = new Cs300i();
        private bool _endButton = false;
        /// <summary>
        /// Compared only with 3: in that mode, row clicks are ignored and a double-click raises a
        /// Select result instead of opening the editor; any other value opens the editor.
        /// </summary>
        private int _mode = 0;
        private UButton buttonEdit;
        /// <summary>
        /// Backing delegate for InputResult; the handlers below test it for null before they build
        /// event arguments.
        /// </summary>
        private InputResultEventHandler InputResultEvent;

        [Description("入力結果を通知します。"), Category("Users")]
        public event InputResultEventHandler InputResult
        {
            // Synchronized accessors lock on the instance, so two threads that subscribe at the
            // same time cannot overwrite each other's Combine result.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.InputResultEvent = (InputResultEventHandler)System.Delegate.Combine(this.InputResultEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.InputResultEvent = (InputResultEventHandler)System.Delegate.Remove(this.InputResultEvent, value);
            }
        }

        /// <summary>
        /// Raises InputResult only when at least one handler is attached; with none attached the
        /// call does nothing.
        /// </summary>
        protected virtual void OnInputResult(InputResultEventArgs e)
        {
            if (this.InputResultEvent != null)
            {
                this.InputResultEvent(this, e);
            }
        }

        [Category("Users"), Description("終了ボタンの表示可否を指定します。"), DefaultValue(false)]
        public bool EndButton
        {
            get
            {
                return this._endButton;
            }
            set
            {
                // The chained assignment stores the flag and shows or hides the end button in one
                // step, so the two cannot drift apart.
                this.buttonEnd.Visible = this._endButton = value;
            }
        }

        [Description("処理モードを指定します。"), Category("Users"), DefaultValue(0)]
        public int Mode
        {
            get
            {
                return this._mode;
            }
            set
            {
                // The value is only stored; handlers read _mode at click time, so a change takes
                // effect on the next click without calling Initialize again.
                this._mode = value;
            }
        }

        /// <summary>
        /// Only builds the child controls; the sheet layout, the sort choices and the saved
        /// settings are set later in Initialize.
        /// </summary>
        public GCustomer()
        {
            this.InitializeComponent();
        }

        public void Initialize()
        {
            try
            {
                // Controls are reset first, so the sheet setup and the combo values below are
                // applied on top of a cleared state.
                this._uc.Initialize(this);

                this.uSheet.Function = GalviRen.Forms.App.FunctionID.CUSTOMER_VIEW;
                this.uSheet.SetupLayout();
                this.uSheet.DisplayDateTime = false;
                this.inputTel.DisplayOnly = false;
                this.inputZip.DisplayOnly = false;
                this.inputSort.AddItem(1, "顧客番号");
                this.inputSort.AddItem(2, "氏名⇒顧客番号");
                this.inputAS.AddItem(1, "昇順");
                this.inputAS.AddItem(2, "降順");
                this.inputShop.Code = Global.Shop;
                // Settings are keyed by this control's Name and default to 1 when nothing is
                // stored; Terminate writes the same two keys back.
                this.inputSort.Code32 = Bf.GetSetting(this.Name, "Sort", 1, Bf.Optionini);
                this.inputAS.Code32 = Bf.GetSetting(this.Name, "AS", 1, Bf.Optionini);
            }
            catch (Exception exception)
            {
                UForm.MessageError(this.ParentForm, exception);
            }
        }

        public void Terminate()
        {
            try
            {
                // A failure here is only logged and no dialog is shown.
                Bf.PutSetting(this.Name, "Sort", this.inputSort.Code32, Bf.Optionini);
                Bf.PutSetting(this.Name, "AS", this.inputAS.Code32, Bf.Optionini);
            }
            catch (Exception exception)
            {
                Bf.Errorlog(exception, "GCustomer.Terminate");
            }
        }

        public Button CancelButton()
        {
            return this.buttonEnd;
        }

        /// <summary>
        /// Returns true once the request has been handed to OnlineExec, not when rows arrive. The
        /// form is locked here and unlocked either by ExecuteSearchResult on OperationEnd or by the
        /// catch below when sending fails, in which case the MessageError result is returned.
        /// </summary>
        public bool ExecuteSearch(int inputUser, string inputPassword)
        {
            try
            {
                UStatusBar.FormLock(this.ParentForm);
                // The sheet is cleared before each search, so rows from an earlier search never
                // mix with new ones.
                this.uSheet.Initialize();
                this._p = this.uSheet.GetParam();
                this._cs300i.t.PNamex = this.inputPNamex.Text;
                this._cs300i.t.Tel = this.inputTel.Text;
                this._cs300i.t.Zip = this.inputZip.Text;
                this._cs300i.t.CNamex = this.inputCNamex.Text;
                this._cs300i.t.EMail = this.inputEMail.Text;
                // The decimal values are cast to int, and any fraction is dropped; both fields
                // start at 0 in the designer.
                this._cs300i.t.CustNoF = (int)this.inputCustNoF.Value;
                this._cs300i.t.CustNoT = (int)this.inputCustNoT.Value;
                this._cs300i.t.Shop = this.inputShop.Code;
                this._cs300i.t.Sort = this.inputSort.Code32;
                this._cs300i.t.ASKbn = this.inputAS.Code32;
                this._cs300i.t.MaxCount = 0;
                OnlineExec exec = new OnlineExec();
                exec.RunMode = 2;
                // Each search creates a new OnlineExec with its own handler subscription, so
                // results are always delivered to ExecuteSearchResult.
                exec.OnlineAction += new OnlineExec.OnlineActionEventHandler(this.ExecuteSearchResult);
                this._cs300i.t.B = this._uc.SetHeader("Cs300", inputUser, inputPassword, FunctionID.CUSTOMER_VIEW);
                exec.Online(this.ParentForm, "顧客情報照会", this._cs300i.Cs300tToString());
                return true;
            }
            catch (Exception exception)
            {
                UStatusBar.FormUnLock(this.ParentForm);
                return UForm.MessageError(this.ParentForm, exception);
            }
        }

        /// <summary>
        /// Called for each online action. A ServerResponse carries e.Count lines, each parsed into
        /// _cs300i.h and turned into one row; OperationEnd finishes the sheet and unlocks the form.
        /// Any exception is shown as an error dialog.
        /// </summary>
        private void ExecuteSearchResult(object sender, OnlineActionEventArgs e)
        {
            try
            {
                if (e.Action == OnlineActionEventArgs.Type.ServerResponse)
                {
                    string str = "";
                    string text = "";
                    CSDate date = new CSDate();
                    for (int i = 0; i < e.Count; i++)
                    {
                        // When a line carries a non-empty ResultType, its message is shown, Cancel
                        // is set and the remaining lines are skipped, while rows already added
                        // stay in the sheet.
                        this._cs300i.Cs300hToStruct((string)e.DataArray[i]);
                        if (this._cs300i.h.B.ResultType != "")
                        {
                            UForm.Message(this.ParentForm, this._cs300i.h.B);
                            e.Cancel = true;
                            return;
                        }
                        // Recid 0 gives row style "B" and any other value gives "R"; the letter is
                        // passed to RowInsert below.
                        if (this._cs300i.h.Data.Recid == 0)
                        {
                            str = "B";
                        }
                        else
                        {
                            str = "R";
                        }
                        // Columns 0 to 6 are filled first, and RowInsert then adds the row; SetTag
                        // uses the same index 0 that RowInsert was given.
                        this.uSheet.AddItem(0, "", "C", false, false, this._cs300i.h.Data.CustNo.ToString(Global.EditOrderNo));
                        text = "";
                        // HKKbn 0 shows the name reading and the name on two lines. Otherwise the
                        // company reading and company name are shown, and the person's name is
                        // added in parentheses only when PName is non-empty.
                        if (this._cs300i.h.Data.HKKbn == 0)
                        {
                            text = text + this._cs300i.h.Data.PNamex + "\r\n";
                            text = text + this._cs300i.h.Data.PName;
                        }
                        else
                        {
                            text = text + this._cs300i.h.Data.CNamex + "\r\n";
                            text = text + this._cs300i.h.Data.CName + "\r\n";
                            if (this._cs300i.h.Data.PName != "")
                            {
                                text = text + "  ( " + this._cs300i.h.Data.PName + " )";
                            }
                        }
                        this.uSheet.AddItem(1, "", "L", true, false, text);
                        text = "";
                        // Each contact entry is prefixed with CRLF only when text already holds
                        // something, so the cell never starts with a blank line; with Renraku 0,
                        // an empty JTel and a set PTel, the cell is just the mobile line.
                        if (this._cs300i.h.Data.Renraku != 0)
                        {
                            text = text + "連絡先 : " + Be.DispName(this._cs300i.h.Data.Company, 230, this._cs300i.h.Data.Renraku);
                        }
                        // For HKKbn 0 only the home number is shown; otherwise CTel and JTel are
                        // both shown, under the two labels used in the else branch.
                        if (this._cs300i.h.Data.HKKbn == 0)
                        {
                            if (this._cs300i.h.Data.JTel != "")
                            {
                                if (text != "")
                                {
                                    text = text + "\r\n";
                                }
                                text = text + "自宅   : " + this._cs300i.h.Data.JTel;
                            }
                        }
                        else
                        {
                            if (this._cs300i.h.Data.CTel != "")
                            {
                                if (text != "")
                                {
                                    text = text + "\r\n";
                                }
                                text = text + "会社   : " + this._cs300i.h.Data.CTel;
                            }
                            if (this._cs300i.h.Data.JTel != "")
                            {
                                if (text != "")
                                {
                                    text = text + "\r\n";
                                }
                                text = text + "代表   : " + this._cs300i.h.Data.JTel;
                            }
                        }
                        if (this._cs300i.h.Data.PTel != "")
                        {
                            if (text != "")
                            {
                                text = text + "\r\n";
                            }
                            text = text + "携帯   : " + this._cs300i.h.Data.PTel;
                        }
                        this.uSheet.AddItem(2, "", "L", true, false, text);
                        text = "";
                        // The postcode line is "〒" plus the code, or empty when there is no code,
                        // and both address lines are always appended, so the cell always has three
                        // lines.
                        if (this._cs300i.h.Data.HKKbn == 0)
                        {
                            if (this._cs300i.h.Data.JZip != "")
                            {
                                text = text + "〒" + this._cs300i.h.Data.JZip;
                            }
                            else
                            {
                                text = text + "";
                            }
                            text = text + "\r\n" + this._cs300i.h.Data.JAddress1;
                            text = text + "\r\n" + this._cs300i.h.Data.JAddress2;
                        }
                        else
                        {
                            if (this._cs300i.h.Data.CZip != "")
                            {
                                text = text + "〒" + this._cs300i.h.Data.CZip;
                            }
                            else
                            {
                                text = text + "";
                            }
                            text = text + "\r\n" + this._cs300i.h.Data.CAddress1;
                            text = text + "\r\n" + this._cs300i.h.Data.CAddress2;
                        }
                        this.uSheet.AddItem(3, "", "L", true, false, text);
                        // Shop name, rank name and the update date and time fill the last three
                        // columns; DispName is called with the row's Company and Rank.
                        this.uSheet.AddItem(4, "", "L", true, false, Be.DispShop(this._cs300i.h.Data.Company, this._cs300i.h.Data.Shop, 0));
                        this.uSheet.AddItem(5, "", "C", true, false, Be.DispName(this._cs300i.h.Data.Company, 203, this._cs300i.h.Data.Rank));
                        this.uSheet.AddItem(6, "", "C", true, false, Bf.SetDate(20, this._cs300i.h.Data.UpdateDate) + " " + Bf.SetTime(20, this._cs300i.h.Data.UpdateTime));
                        this.uSheet.RowInsert(0, str);
                        // The whole record struct is stored as the tag; the selection and menu
                        // handlers cast it back with GetTag(ActiveRowIndex, 0).
                        this.uSheet.SetTag(0, this._cs300i.h.Data);
                    }
                }
                else
                {
                    // OperationEnd closes the run. Finalizing the sheet, enabling print and
                    // disabling the edit button (until a row is selected) all happen before
                    // FormUnLock, which balances the FormLock in ExecuteSearch. The status text
                    // then depends on whether Mode is 3.
                    if (e.Action == OnlineActionEventArgs.Type.OperationEnd)
                    {
                        this.uSheet.Final();
                        this.uSheet.SetPrint(true, "顧客検索結果一覧", "");
                        this.uSheet.Focus();
                        this.buttonEdit.Enabled = false;
                        UStatusBar.FormUnLock(this.ParentForm);
                        if (this._mode == 3)
                        {
                            UStatusBar.SetBaseText(this.ParentForm, "現在の顧客内容を表示しました。ダブルクリックで顧客を選択できます。");
                        }
                        else
                        {
                            UStatusBar.SetBaseText(this.ParentForm, "現在の顧客内容を表示しました。顧客内容が変更できます。");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                UForm.MessageError(this.ParentForm, exception);
            }
        }

        /// <summary>
        /// Runs synchronously through ToServer.Online, not as events. It sends two queries
        /// (QueryMode 1, QueryCount 2) that look for rows with Recid 0 for the same company and
        /// customer in IOrderHead and IReserve. A server error or a non-empty ResultQuery shows a
        /// message and returns false; true allows deletion.
        /// </summary>
        public bool ExecuteDeleteCheck(GalviRen.Data.ICustomer.StructICustomer iCustomer, int inputUser, string inputPassword)
        {
            try
            {
                Cs9zzi _cs9zzi = new Cs9zzi();
                _cs9zzi.t.Company = Global.Company;
                _cs9zzi.t.Shop = Global.Shop;
                _cs9zzi.t.Memo = "見積・整備データ存在チェック(顧客№:" + iCustomer.CustNo.ToString(Global.EditOrderNo) + ")";
                _cs9zzi.t.Table = 0;
                _cs9zzi.t.Load = 0;
                _cs9zzi.t.QueryMode = 1;
                _cs9zzi.t.QueryCount = 2;
                // The array length must match QueryCount, which is set to 2 just above.
                _cs9zzi.t.Query = new string[2];
                _cs9zzi.t.Query[0] = "Select * From IOrderHead ";
                _cs9zzi.t.Query[0] = _cs9zzi.t.Query[0] + " Where Company=" + iCustomer.Company;
                _cs9zzi.t.Query[0] = _cs9zzi.t.Query[0] + "   And CustNo=" + iCustomer.CustNo;
                _cs9zzi.t.Query[0] = _cs9zzi.t.Query[0] + "   And Recid=0";
                _cs9zzi.t.Query[1] = "Select * From IReserve ";
                _cs9zzi.t.Query[1] = _cs9zzi.t.Query[1] + " Where Company=" + iCustomer.Company;
                _cs9zzi.t.Query[1] = _cs9zzi.t.Query[1] + "   And CustNo=" + iCustomer.CustNo;
                _cs9zzi.t.Query[1] = _cs9zzi.t.Query[1] + "   And Recid=0";
                _cs9zzi.t.B = this._uc.SetHeader("Cs9zz", FunctionID.CUSTOMER_VIEW);
                ToServer server = new ToServer();
                _cs9zzi.Cs900hToStruct(server.Online(_cs9zzi.Cs900tToString()));
                if (_cs9zzi.h.B.ResultType != "")
                {
                    UForm.Message(this.ParentForm, _cs9zzi.h.B);
                    return false;
                }
                if (_cs9zzi.h.ResultQuery != "")
                {
                    UForm.MessageError(this.ParentForm, "この顧客はご来店中又は予約中で使用されている顧客なので削除できません。");
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                return UForm.MessageError(this.ParentForm, exception);
            }
        }

        /// <summary>
        /// Deletes logically: a single Update sets Recid to 1 and stamps the current date, time and
        /// inputUser, so the customer row itself stays in ICustomer. Returns false after showing
        /// the server message when ResultType is non-empty.
        /// </summary>
        public bool ExecuteDelete(GalviRen.Data.ICustomer.StructICustomer iCustomer, int inputUser, string inputPassword)
        {
            try
            {
                Cs9zzi _cs9zzi = new Cs9zzi();
                _cs9zzi.t.Company = Global.Company;
                _cs9zzi.t.Shop = Global.Shop;
                _cs9zzi.t.Memo = "顧客情報削除(顧客№:" + iCustomer.CustNo.ToString(Global.EditOrderNo) + ")";
                _cs9zzi.t.Table = 0;
                _cs9zzi.t.Load = 0;
                _cs9zzi.t.QueryMode = 0;
                _cs9zzi.t.QueryCount = 1;
                _cs9zzi.t.Query = new string[1];
                _cs9zzi.t.Query[0] = "Update ICustomer Set";
                _cs9zzi.t.Query[0] = _cs9zzi.t.Query[0] + " Recid=1";
                _cs9zzi.t.Query[0] = _cs9zzi.t.Query[0] + ",UpdateDate=" + Bf.SysDate();
                _cs9zzi.t.Query[0] = _cs9zzi.t.Query[0] + ",UpdateTime=" + Bf.SysTime();
                _cs9zzi.t.Query[0] = _cs9zzi.t.Query[0] + ",UpdateUser=" + inputUser;
                _cs9zzi.t.Query[0] = _cs9zzi.t.Query[0] + " Where Company=" + iCustomer.Company;
                _cs9zzi.t.Query[0] = _cs9zzi.t.Query[0] + "   And CustNo=" + iCustomer.CustNo;
                _cs9zzi.t.B = this._uc.SetHeader("Cs9zz", FunctionID.CUSTOMER_VIEW);
                ToServer server = new ToServer();
                _cs9zzi.Cs900hToStruct(server.Online(_cs9zzi.Cs900tToString()));
                if (_cs9zzi.h.B.ResultType != "")
                {
                    UForm.Message(this.ParentForm, _cs9zzi.h.B);
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                return UForm.MessageError(this.ParentForm, exception);
            }
        }

        /// <summary>
        /// Uses the logged-in user's id and password for the request header.
        /// </summary>
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            try
            {
                this.ExecuteSearch(GalviRen.Forms.Login.User.F.User, GalviRen.Forms.Login.User.F.Password);
            }
            catch (Exception exception)
            {
                UForm.MessageError(this.ParentForm, exception);
            }
        }

        /// <summary>
        /// Sort and ascending/descending are saved before _uc.Initialize and restored after it, so
        /// a clear keeps the display order. Every criteria field is made editable again, because
        /// InputComplete may have locked one of the two name fields, and the shop is reset to
        /// Global.Shop.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            try
            {
                int code = this.inputSort.Code32;
                int num2 = this.inputAS.Code32;
                this._uc.Initialize(this);
                this.uSheet.Initialize();
                this.inputPNamex.DisplayOnly = false;
                this.inputTel.DisplayOnly = false;
                this.inputCNamex.DisplayOnly = false;
                this.inputZip.DisplayOnly = false;
                this.inputEMail.DisplayOnly = false;
                this.inputCustNoF.DisplayOnly = false;
                this.inputCustNoT.DisplayOnly = false;
                this.inputShop.Code = Global.Shop;
                this.inputSort.Code32 = code;
                this.inputAS.Code32 = num2;
                this.inputPNamex.Focus();
            }
            catch (Exception exception)
            {
                UForm.MessageError(this.ParentForm, exception);
            }
        }

        /// <summary>
        /// Opens CS300 with customer number 0, unlike the edit paths, which pass the selected row's
        /// number.
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            try
            {
                CS300 cs = new CS300();
                cs.Start(false, 1, 0);
            }
            catch (Exception exception)
            {
                UForm.MessageError(this.ParentForm, exception);
            }
        }

        /// <summary>
        /// The button is disabled at OperationEnd and enabled only by a row selection. It reads the
        /// active row's tag and does nothing in mode 3.
        /// </summary>
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            try
            {
                GalviRen.Data.ICustomer.StructICustomer tag = (GalviRen.Data.ICustomer.StructICustomer)uSheet.GetTag(uSheet.ActiveRowIndex, 0);
                if (_mode != 3)
                {
                    CS300 cs = new CS300();
                    cs.Start(true, 2, tag.CustNo);
                }
            }
            catch (Exception exception)
            {
                UForm.MessageError(this.ParentForm, exception);
            }
        }

        /// <summary>
        /// Raises an "End" result with this control as the value, and only when a handler is
        /// attached.
        /// </summary>
        private void buttonEnd_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.InputResultEvent != null)
                {
                    InputResultEventArgs e2 = new InputResultEventArgs(true, "End", this, "End", true);
                    this.OnInputResult(e2);
                }
            }
            catch (Exception exception)
            {
                UForm.MessageError(this.ParentForm, exception);
            }
        }

        /// <summary>
        /// Dispatches on the clicked item's Name, so the names set in InitializeComponent must stay
        /// the same. The active row's tag is read before any branch, so every item acts on the
        /// currently selected customer.
        /// </summary>
        private void MenuClick(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                Application.DoEvents();
                GalviRen.Data.ICustomer.StructICustomer tag = (GalviRen.Data.ICustomer.StructICustomer)this.uSheet.GetTag(this.uSheet.ActiveRowIndex, 0);
                if (item.Name == "toolStripUpdate")
                {
                    CS300 cs = new CS300();
                    cs.Start(true, 2, tag.CustNo);
                }
                // Deleting runs in a fixed order: usage check, yes/no confirmation, the update, a
                // confirmation message, then a new search. Any refusal or failure returns early,
                // and the sheet is left unchanged.
                if (item.Name == "toolStripDelete")
                {
                    if (!this.ExecuteDeleteCheck(tag, GalviRen.Forms.Login.User.F.User, GalviRen.Forms.Login.User.F.Password))
                    {
                        return;
                    }

                    if (!UForm.MessageYesNo(this.ParentForm, "選択された顧客を削除します。よろしいですか？\r\n( 「はい」を押下すると削除を行います。)"))
                    {
                        return;
                    }

                    // DoEvents processes pending window messages after the dialog closes and
                    // before the blocking server call.
                    Application.DoEvents();
                    Application.DoEvents();
                    if (!this.ExecuteDelete(tag, GalviRen.Forms.Login.User.F.User, GalviRen.Forms.Login.User.F.Password))
                    {
                        return;
                    }

                    UForm.MessageInformation(this.ParentForm, "顧客№ : " + tag.CustNo.ToString(Global.EditOrderNo) + " を削除しました。");
                    Application.DoEvents();
                    Application.DoEvents();
                    // Searching again with the same criteria refreshes the sheet after the
                    // deletion.
                    this.ExecuteSearch(GalviRen.Forms.Login.User.F.User, GalviRen.Forms.Login.User.F.Password);
                }
                // The envelope and postcard items sit under toolStripEtc, which the designer
                // hides, so these branches run only if that menu is made visible.
                if (item.Name == "toolStripEnvelope")
                {
                    new CSCustomer().Start(this.ParentForm, 1, tag, null);
                }
                if (item.Name == "toolStripLetter")
                {
                    new CSCustomer().Start(this.ParentForm, 2, tag, null);
                }
            }
            catch (Exception exception)
            {
                UForm.MessageError(this.ParentForm, exception);
            }
        }

        private void InputControl(string inputControl)
        {
            try
            {
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Shared handler for the InputResult event of every criteria control; results with Result
        /// false are ignored. The two name fields exclude each other, a change to Sort or AS starts
        /// a search at once, and then all inputs are checked. A failed check shows a status message
        /// and leaves the search button as it is; a passing check enables it.
        /// </summary>
        private void InputComplete(object sender, InputResultEventArgs e)
        {
            bool flag = true;
            try
            {
                if (!e.Result)
                {
                    return;
                }
                Control control = (Control)sender;
                this.InputControl(control.Name);
                if (sender is UText)
                {
                    UText text = (UText)sender;
                    if (text.Name == "inputPNamex")
                    {
                        // Entering a personal name clears and locks the company name; emptying it
                        // unlocks the company field again. The inputCNamex branch below mirrors
                        // this.
                        if ((text.Text != null) && (text.Text != ""))
                        {
                            this.inputCNamex.Text = "";
                            this.inputCNamex.DisplayOnly = true;
                        }
                        else
                        {
                            this.inputCNamex.DisplayOnly = false;
                        }
                    }
                    if (text.Name == "inputCNamex")
                    {
                        if ((text.Text != null) && (text.Text != ""))
                        {
                            this.inputPNamex.Text = "";
                            this.inputPNamex.DisplayOnly = true;
                        }
                        else
                        {
                            this.inputPNamex.DisplayOnly = false;
                        }
                    }
                }
                else if (sender is UCombo)
                {
                    UCombo combo = (UCombo)sender;
                    if ((combo.Name == "inputSort") || (combo.Name == "inputAS"))
                    {
                        // Button.PerformClick raises Click only when the button can be selected,
                        // so a disabled or hidden search button makes this do nothing.
                        this.buttonSearch.PerformClick();
                    }
                }
                if (flag && !this._uc.Check(this, false))
                {
                    UStatusBar.SetText(this.ParentForm, "入力内容に誤りがあります。");
                    flag = false;
                }
                if (flag)
                {
                    this.buttonSearch.Enabled = true;
                }
            }
            catch (Exception exception)
            {
                UForm.MessageError(this.ParentForm, exception);
            }
        }

        /// <summary>
        /// Clicks on column or row headers are ignored, and mode 3 returns before the edit button
        /// is enabled. The edit button is enabled before the row count is checked; a right click
        /// opens the context menu at the click point only when the sheet has rows.
        /// </summary>
        private void uSheet_SheetSelected(object sender, SheetSelectedEventArgs e)
        {
            try
            {
                if (!e.ColumnHeader && !e.RowHeader)
                {
                    if (_mode == 3)
                    {
                        return;
                    }
                    UStatusBar.SetText(this.ParentForm, "");
                    this.buttonEdit.Enabled = true;
                    if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        if (this.uSheet.RowCount == 0)
                        {
                            return;
                        }
                        this.contextMenuStrip.Tag = this.uSheet;
                        this.contextMenuStrip.Show(this.uSheet, e.X, e.Y);
                        UStatusBar.SetText(this.ParentForm, Global.MESSAGE_I_802);
                    }
                    else
                    {
                        UStatusBar.SetText(this.ParentForm, Global.MESSAGE_I_803);
                    }
                }
            }
            catch (Exception exception)
            {
                UForm.MessageError(this.ParentForm, exception);
            }
        }

        /// <summary>
        /// Header clicks and an empty sheet are ignored. Outside mode 3 the editor opens for the
        /// active row; in mode 3 the row's record is sent to the host as a "Select" result, only
        /// when a handler is attached.
        /// </summary>
        private void uSheet_SheetDoubleClick(object sender, SheetDoubleClickEventArgs e)
        {
            try
            {
                if (!e.ColumnHeader && !e.RowHeader && (this.uSheet.RowCount != 0))
                {
                    UStatusBar.SetText(this.ParentForm, "");
                    GalviRen.Data.ICustomer.StructICustomer tag = (GalviRen.Data.ICustomer.StructICustomer)this.uSheet.GetTag(this.uSheet.ActiveRowIndex, 0);
                    if (_mode != 3)
                    {
                        CS300 cs = new CS300();
                        cs.Start(true, 2, tag.CustNo);
                    }
                    else if (this.InputResultEvent != null)
                    {
                        InputResultEventArgs e2 = new InputResultEventArgs(true, "Select", tag, "End", true);
                        this.OnInputResult(e2);
                    }
                }
            }
            catch (Exception exception)
            {
                UForm.MessageError(this.ParentForm, exception);
            }
        }

        /// <summary>
        /// Disposes the container that owns the context menu, then lets the base class dispose the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: every criteria control's InputResult is wired to InputComplete, the
        /// three visible-path menu items to MenuClick, and the sheet's selection and double-click
        /// events to their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripEtc = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripEnvelope = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLetter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.labelCheckDate1 = new System.Windows.Forms.Label();
            this.labelCheckDate2 = new System.Windows.Forms.Label();
            this.buttonNew = new GalviRen.Controls.UButton();
            this.buttonClear = new GalviRen.Controls.UButton();
            this.inputAS = new GalviRen.Controls.UCombo();
            this.uSheet = new GalviRen.Controls.USheet();
            this.inputShop = new GalviRen.Controls.UCombo();
            this.inputSort = new GalviRen.Controls.UCombo();
            this.inputEMail = new GalviRen.Controls.UText();
            this.buttonEnd = new GalviRen.Controls.UButton();
            this.buttonSearch = new GalviRen.Controls.UButton();
            this.inputPNamex = new GalviRen.Controls.UText();
            this.inputCNamex = new GalviRen.Controls.UText();
            this.inputZip = new GalviRen.Controls.UZip();
            this.inputTel = new GalviRen.Controls.UTel();
            this.inputCustNoT = new GalviRen.Controls.UNumeric();
            this.inputCustNoF = new GalviRen.Controls.UNumeric();
            this.buttonEdit = new GalviRen.Controls.UButton();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripUpdate,
            this.toolStripSeparator3,
            this.toolStripEtc,
            this.toolStripSeparator4,
            this.toolStripDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(162, 82);
            // 
            // toolStripUpdate
            // 
            this.toolStripUpdate.ForeColor = System.Drawing.Color.Blue;
            this.toolStripUpdate.Name = "toolStripUpdate";
            this.toolStripUpdate.Size = new System.Drawing.Size(161, 22);
            this.toolStripUpdate.Text = "顧客情報を開く.....";
            this.toolStripUpdate.Click += new System.EventHandler(this.MenuClick);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(158, 6);
            // 
            // toolStripEtc
            // 
            this.toolStripEtc.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripEnvelope,
            this.toolStripLetter});
            this.toolStripEtc.Name = "toolStripEtc";
            this.toolStripEtc.Size = new System.Drawing.Size(161, 22);
            this.toolStripEtc.Text = "その他の処理";
            this.toolStripEtc.Visible = false;
            // 
            // toolStripEnvelope
            // 
            this.toolStripEnvelope.Name = "toolStripEnvelope";
            this.toolStripEnvelope.Size = new System.Drawing.Size(128, 22);
            this.toolStripEnvelope.Text = "封筒印刷.....";
            this.toolStripEnvelope.Click += new System.EventHandler(this.MenuClick);
            // 
            // toolStripLetter
            // 
            this.toolStripLetter.Name = "toolStripLetter";
            this.toolStripLetter.Size = new System.Drawing.Size(128, 22);
            this.toolStripLetter.Text = "葉書印刷.....";
            this.toolStripLetter.Click += new System.EventHandler(this.MenuClick);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(158, 6);
            this.toolStripSeparator4.Visible = false;
            // 
            // toolStripDelete
            // 
            this.toolStripDelete.ForeColor = System.Drawing.Color.Red;
            this.toolStripDelete.Name = "toolStripDelete";
            this.toolStripDelete.Size = new System.Drawing.Size(161, 22);
            this.toolStripDelete.Text = "顧客情報を削除.....";
            this.toolStripDelete.Click += new System.EventHandler(this.MenuClick);
            // 
            // labelCheckDate1
            // 
            this.labelCheckDate1.BackColor = System.Drawing.Color.White;
            this.labelCheckDate1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelCheckDate1.ForeColor = System.Drawing.Color.Red;
            this.labelCheckDate1.Location = new System.Drawing.Point(4, 140);
            this.labelCheckDate1.Name = "labelCheckDate1";
            this.labelCheckDate1.Size = new System.Drawing.Size(72, 24);
            this.labelCheckDate1.TabIndex = 73;
            this.labelCheckDate1.Tag = "&";
            this.labelCheckDate1.Text = "期限切れ";
            this.labelCheckDate1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelCheckDate1.Visible = false;
            // 
            // labelCheckDate2
            // 
            this.labelCheckDate2.BackColor = System.Drawing.Color.White;
            this.labelCheckDate2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelCheckDate2.ForeColor = System.Drawing.Color.DarkOrange;
            this.labelCheckDate2.Location = new System.Drawing.Point(80, 140);
            this.labelCheckDate2.Name = "labelCheckDate2";
            this.labelCheckDate2.Size = new System.Drawing.Size(72, 24);
            this.labelCheckDate2.TabIndex = 74;
            this.labelCheckDate2.Tag = "&";
            this.labelCheckDate2.Text = "期限注意";
            this.labelCheckDate2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelCheckDate2.Visible = false;
            // 
            // buttonNew
            // 
            this.buttonNew.ButtonColor = GalviRen.Controls.UButton.ButtonType.Navy;
            this.buttonNew.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.ThemeColor;
            this.buttonNew.ForeColor = System.Drawing.Color.White;
            this.buttonNew.Gaidance = "指定された条件の車両を検索，表示します";
            this.buttonNew.Location = new System.Drawing.Point(0, 128);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(123, 36);
            this.buttonNew.TabIndex = 23;
            this.buttonNew.Text = "新規登録(&N)";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonClear
            // 
            this.buttonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClear.ButtonColor = GalviRen.Controls.UButton.ButtonType.LightSeaGreen;
            this.buttonClear.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.ThemeColor;
            this.buttonClear.ForeColor = System.Drawing.Color.White;
            this.buttonClear.Gaidance = "入力されている条件をクリアします。";
            this.buttonClear.Location = new System.Drawing.Point(776, 40);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(124, 36);
            this.buttonClear.TabIndex = 10;
            this.buttonClear.Text = "条件消去(&C)";
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // inputAS
            // 
            this.inputAS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.inputAS.Caption = "表示順";
            this.inputAS.CaptionWidth = 0;
            this.inputAS.Code32 = 0;
            this.inputAS.CodeKey = ((short)(323));
            this.inputAS.DisplayCode = false;
            this.inputAS.InputType = GalviRen.Controls.UCombo.Type.Structure;
            this.inputAS.Location = new System.Drawing.Point(844, 140);
            this.inputAS.Name = "inputAS";
            this.inputAS.SelectedIndex = -1;
            this.inputAS.Size = new System.Drawing.Size(56, 22);
            this.inputAS.TabIndex = 25;
            this.inputAS.InputResult += new UCombo.InputResultEventHandler(this.InputComplete);
            // 
            // uSheet
            // 
            this.uSheet.ActiveColumnIndex = 0;
            this.uSheet.ActiveRowIndex = 0;
            this.uSheet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uSheet.Location = new System.Drawing.Point(0, 168);
            this.uSheet.Name = "uSheet";
            this.uSheet.SetSort = false;
            this.uSheet.Size = new System.Drawing.Size(900, 133);
            this.uSheet.TabIndex = 12;
            this.uSheet.SheetDoubleClick += new GalviRen.Controls.USheet.SheetDoubleClickEventHandler(this.uSheet_SheetDoubleClick);
            this.uSheet.SheetSelected += new GalviRen.Controls.USheet.SheetSelectedEventHandler(this.uSheet_SheetSelected);
            // 
            // inputShop
            // 
            this.inputShop.Caption = "顧客登録店";
            this.inputShop.CaptionWidth = 80;
            this.inputShop.Code32 = 0;
            this.inputShop.CodeKey = ((short)(301));
            this.inputShop.DisplayCode = false;
            this.inputShop.InputType = GalviRen.Controls.UCombo.Type.CodeDialog;
            this.inputShop.Location = new System.Drawing.Point(256, 0);
            this.inputShop.Name = "inputShop";
            this.inputShop.SelectedIndex = -1;
            this.inputShop.Size = new System.Drawing.Size(196, 20);
            this.inputShop.TabIndex = 5;
            this.inputShop.InputResult += new UCombo.InputResultEventHandler(this.InputComplete);
            // 
            // inputSort
            // 
            this.inputSort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.inputSort.Caption = "表示順";
            this.inputSort.CaptionWidth = 60;
            this.inputSort.Code32 = 0;
            this.inputSort.CodeKey = ((short)(323));
            this.inputSort.DisplayCode = false;
            this.inputSort.InputType = GalviRen.Controls.UCombo.Type.Structure;
            this.inputSort.Location = new System.Drawing.Point(672, 140);
            this.inputSort.Name = "inputSort";
            this.inputSort.SelectedIndex = -1;
            this.inputSort.Size = new System.Drawing.Size(168, 22);
            this.inputSort.TabIndex = 24;
            this.inputSort.InputResult += new UCombo.InputResultEventHandler(this.InputComplete);
            // 
            // inputEMail
            // 
            this.inputEMail.AliasName = "e-mail";
            this.inputEMail.Caption = "e-mail";
            this.inputEMail.CaptionWidth = 80;
            this.inputEMail.InputType = GalviRen.Controls.UText.Type.EMail;
            this.inputEMail.Location = new System.Drawing.Point(0, 96);
            this.inputEMail.Name = "inputEMail";
            this.inputEMail.Size = new System.Drawing.Size(228, 20);
            this.inputEMail.TabIndex = 4;
            this.inputEMail.TextLength = 100;
            this.inputEMail.InputResult += new UText.InputResultEventHandler(this.InputComplete);
            // 
            // buttonEnd
            // 
            this.buttonEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEnd.ButtonColor = GalviRen.Controls.UButton.ButtonType.DarkRed;
            this.buttonEnd.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.ThemeColor;
            this.buttonEnd.ForeColor = System.Drawing.Color.White;
            this.buttonEnd.Gaidance = "このフォームを閉じます。内容は保存されません。";
            this.buttonEnd.Location = new System.Drawing.Point(776, 92);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(122, 36);
            this.buttonEnd.TabIndex = 11;
            this.buttonEnd.Text = "終了(&E)";
            this.buttonEnd.Visible = false;
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
            // 
            // buttonSearch
            // 
            this.buttonSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSearch.ButtonColor = GalviRen.Controls.UButton.ButtonType.Navy;
            this.buttonSearch.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.ThemeColor;
            this.buttonSearch.ForeColor = System.Drawing.Color.White;
            this.buttonSearch.Gaidance = "指定した顧客番号の顧客を表示します。";
            this.buttonSearch.Location = new System.Drawing.Point(776, 0);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(124, 36);
            this.buttonSearch.TabIndex = 9;
            this.buttonSearch.Text = "顧客検索(&S)";
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // inputPNamex
            // 
            this.inputPNamex.AliasName = "氏名";
            this.inputPNamex.Caption = "氏名";
            this.inputPNamex.CaptionWidth = 80;
            this.inputPNamex.InputType = GalviRen.Controls.UText.Type.ZenkakuMixed;
            this.inputPNamex.Location = new System.Drawing.Point(0, 0);
            this.inputPNamex.Name = "inputPNamex";
            this.inputPNamex.Size = new System.Drawing.Size(228, 20);
            this.inputPNamex.TabIndex = 0;
            this.inputPNamex.TextLength = 25;
            this.inputPNamex.InputResult += new UText.InputResultEventHandler(this.InputComplete);
            // 
            // inputCNamex
            // 
            this.inputCNamex.AliasName = "会社名(カナ)";
            this.inputCNamex.Caption = "会社名";
            this.inputCNamex.CaptionWidth = 80;
            this.inputCNamex.InputType = GalviRen.Controls.UText.Type.ZenkakuMixed;
            this.inputCNamex.Location = new System.Drawing.Point(0, 24);
            this.inputCNamex.Name = "inputCNamex";
            this.inputCNamex.Size = new System.Drawing.Size(228, 20);
            this.inputCNamex.TabIndex = 1;
            this.inputCNamex.TextLength = 100;
            this.inputCNamex.InputResult += new UText.InputResultEventHandler(this.InputComplete);
            // 
            // inputZip
            // 
            this.inputZip.Address = "";
            this.inputZip.Address1 = "";
            this.inputZip.Address2 = "";
            this.inputZip.Address3 = "";
            this.inputZip.Addressx = "";
            this.inputZip.Addressx1 = "";
            this.inputZip.Addressx2 = "";
            this.inputZip.Addressx3 = "";
            this.inputZip.Caption = "〒";
            this.inputZip.CaptionWidth = 80;
            this.inputZip.Location = new System.Drawing.Point(0, 72);
            this.inputZip.Name = "inputZip";
            this.inputZip.Search = false;
            this.inputZip.Size = new System.Drawing.Size(156, 20);
            this.inputZip.TabIndex = 3;
            this.inputZip.InputResult += new UZip.InputResultEventHandler(this.InputComplete);
            // 
            // inputTel
            // 
            this.inputTel.AliasName = "電話番号";
            this.inputTel.Caption = "電話番号";
            this.inputTel.CaptionWidth = 80;
            this.inputTel.Location = new System.Drawing.Point(0, 48);
            this.inputTel.Name = "inputTel";
            this.inputTel.Size = new System.Drawing.Size(228, 20);
            this.inputTel.TabIndex = 2;
            this.inputTel.InputResult += new UTel.InputResultEventHandler(this.InputComplete);
            // 
            // inputCustNoT
            // 
            this.inputCustNoT.AliasName = "顧客番号";
            this.inputCustNoT.BackColor = System.Drawing.SystemColors.Control;
            this.inputCustNoT.Caption = "～";
            this.inputCustNoT.CaptionWidth = 50;
            this.inputCustNoT.Format = "#######";
            this.inputCustNoT.InputType = GalviRen.Controls.UNumeric.Type.Numeric;
            this.inputCustNoT.Location = new System.Drawing.Point(472, 24);
            this.inputCustNoT.Name = "inputCustNoT";
            this.inputCustNoT.Size = new System.Drawing.Size(128, 20);
            this.inputCustNoT.TabIndex = 7;
            this.inputCustNoT.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.inputCustNoT.InputResult += new UNumeric.InputResultEventHandler(this.InputComplete);
            // 
            // inputCustNoF
            // 
            this.inputCustNoF.BackColor = System.Drawing.SystemColors.Control;
            this.inputCustNoF.Caption = "顧客番号";
            this.inputCustNoF.CaptionWidth = 80;
            this.inputCustNoF.Format = "#######";
            this.inputCustNoF.InputType = GalviRen.Controls.UNumeric.Type.Numeric;
            this.inputCustNoF.Location = new System.Drawing.Point(256, 24);
            this.inputCustNoF.Name = "inputCustNoF";
            this.inputCustNoF.Size = new System.Drawing.Size(156, 20);
            this.inputCustNoF.TabIndex = 6;
            this.inputCustNoF.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.inputCustNoF.InputResult += new UNumeric.InputResultEventHandler(this.InputComplete);
            // 
            // buttonEdit
            // 
            this.buttonEdit.ButtonColor = GalviRen.Controls.UButton.ButtonType.Navy;
            this.buttonEdit.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.ThemeColor;
            this.buttonEdit.Enabled = false;
            this.buttonEdit.ForeColor = System.Drawing.Color.White;
            this.buttonEdit.Gaidance = "指定された条件の車両を検索，表示します";
            this.buttonEdit.Location = new System.Drawing.Point(128, 128);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(123, 36);
            this.buttonEdit.TabIndex = 75;
            this.buttonEdit.Text = "顧客編集(&U)";
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // GCustomer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.uSheet);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.inputShop);
            this.Controls.Add(this.inputEMail);
            this.Controls.Add(this.inputAS);
            this.Controls.Add(this.inputSort);
            this.Controls.Add(this.buttonSearch);
            this.Controls.Add(this.inputPNamex);
            this.Controls.Add(this.buttonEnd);
            this.Controls.Add(this.inputCNamex);
            this.Controls.Add(this.inputZip);
            this.Controls.Add(this.inputTel);
            this.Controls.Add(this.inputCustNoT);
            this.Controls.Add(this.labelCheckDate2);
            this.Controls.Add(this.inputCustNoF);
            this.Controls.Add(this.labelCheckDate1);
            this.Name = "GCustomer";
            this.Size = new System.Drawing.Size(900, 300);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Signature shared by the InputResult event and the handlers that subscribe to it.
        /// </summary>
        public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);
    }
}
