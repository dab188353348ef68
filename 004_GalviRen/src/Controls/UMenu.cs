/*
 * Builds a paged button menu from rows of the LMenu table and reports button presses to the host.
 * SetMenu reads the header rows (MenuSeq 0) to make one page button per page across panelHead,
 * each owning a panel below it, and places every other row as a button in a grid on the panel of
 * the most recent header row. Each menu button carries its row data as one separated string in
 * Tag, which the click, focus, enable, visibility and function-key paths split again by position.
 * Col, Row, the spacing properties and Setup must be set before SetMenu, since it reads them while
 * laying out.
 */
namespace GalviRen.Controls {
    using GalviRen.Common;
    using GalviRen.Data;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using static GalviRen.Forms.Login;

    /// <summary>
    /// The header strip panelHead holds page buttons whose Tag is their page Panel; EnabledButton,
    /// VisibleButton, ButtonHead_Click and UMenuFunction all reach the menu buttons through that
    /// pairing, and cast each header Tag back to Panel.
    /// </summary>
    public class UMenu : UserControl {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel panelHead;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components owns the tooltip created in InitializeComponent, so disposing it releases
            // the tooltip as well.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panelHead is 34 pixels high and anchored to the top, left and right; SetMenu places page
        /// panels at y 38, leaving a small gap under it.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelHead = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            //
            // toolTip
            //
            this.toolTip.IsBalloon = true;
            //
            // panelHead
            //
            this.panelHead.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.panelHead.Location = new System.Drawing.Point(0, 0);
            this.panelHead.Name = "panelHead";
            this.panelHead.Size = new System.Drawing.Size(169, 34);
            this.panelHead.TabIndex = 0;
            //
            // UMenu
            //
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelHead);
            this.Name = "UMenu";
            this.Size = new System.Drawing.Size(169, 278);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// メニューボタン選択時発生
        /// </summary>
        [Description("メニューボタン選択された場合に発生します。"), Category("Users")]
        public event UMenu.CsButtonSelectedEventHandler ButtonSelected {
            // Synchronized locks on this instance, so concurrent adds and removes of handlers on
            // bm cannot lose each other's combine or remove.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.bm = (UMenu.CsButtonSelectedEventHandler)Delegate.Combine(this.bm, value);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.bm = (UMenu.CsButtonSelectedEventHandler)Delegate.Remove(this.bm, value);
            }
        }

        /// <summary>
        /// メニューボタン選択時発生
        /// </summary>
        protected virtual void OnButtonSelected(CSButtonSelectedEventArgs e) {
            // With no subscribers nothing is raised; the button args are then simply dropped.
            if (this.bm != null) {
                this.bm(this, e);
            }
        }

        /// <summary>
        /// メニューボタン選択時発生
        /// </summary>
        private UMenu.CsButtonSelectedEventHandler bm;

        private int _headCol = 0;

        /// <summary>
        /// ヘッダーボタンの列数を設定、参照
        /// </summary>
        [Category("Users"), Description("ヘッダーボタンの列数を指定します")]
        public int HeaderCol {
            get {
                return this._headCol;
            }

            set {
                this._headCol = value;
            }
        }

        private int _col = 0;
        private int _colSpan = 0;

        /// <summary>
        /// メニューボタンの列間を設定、参照
        /// </summary>
        [Category("Users"), Description("ボタンの列間の余白を指定します")]
        public int ColSpan {
            get {
                return this._colSpan;
            }

            set {
                // SetMenu subtracts ColSpan from every menu button's width, leaving that gap
                // between columns; RowSpan does the same for height.
                this._colSpan = value;
            }
        }

        /// <summary>
        /// メニューボタンの列数を設定、参照
        /// </summary>
        [Category("Users"), Description("ボタンの列数を指定します")]
        public int Col {
            get {
                return this._col;
            }

            set {
                // SetMenu divides the control width by Col for the column width, so Col must be
                // nonzero; with 0 the division throws, the exception is only logged and no menu is
                // built.
                this._col = value;
            }
        }

        private int _row = 0;
        private int _rowSpan = 0;

        /// <summary>
        /// メニューボタンの行間を設定、参照
        /// </summary>
        [Description("ボタンの行間の余白を指定します"), Category("Users")]
        public int RowSpan {
            get {
                return this._rowSpan;
            }

            set {
                this._rowSpan = value;
            }
        }

        /// <summary>
        /// メニューボタンの行数を設定、参照
        /// </summary>
        [Description("ボタンの行数を指定します"), Category("Users")]
        public int Row {
            get {
                return this._row;
            }

            set {
                // Row is the number of buttons stacked in one column: SetMenu divides the page
                // height by it and uses it to turn MenuSeq into a grid cell, so it must also be
                // nonzero.
                this._row = value;
            }
        }

        private bool _highlight = false;

        /// <summary>
        /// ボタン押下時の強調表示プロパティ
        /// </summary>
        [Description("ボタン押下時に強調するか指定します。"), Category("Users"), DefaultValue(false)]
        public bool HighLight {
            get {
                return this._highlight;
            }

            set {
                this._highlight = value;
            }
        }

        /// <summary>
        /// 表示のみプロパティ
        /// </summary>
        private bool _displayOnly = false;
        [Description("表示のみで入力を行わない場合に指定します。"), Category("Users"), DefaultValue(false)]
        public bool DisplayOnly {
            get {
                return this._displayOnly;
            }

            set {
                try {
                    // Setting the same value again returns early, so Enabled is not touched even
                    // if it was changed elsewhere in between.
                    if (this._displayOnly == value) {
                        return;
                    }
                    this._displayOnly = value;
                    // DisplayOnly true disables the whole control, so no button can be clicked and
                    // the focus handlers return without writing to the status bar.
                    if (this._displayOnly) {
                        this.Enabled = false;
                    } else {
                        this.Enabled = true;
                    }
                } catch (Exception ex) {
                    Bf.Errorlog(ex);
                }
            }
        }

        /// <summary>
        /// コントロールの有効、無効
        /// </summary>
        [Description("このコントロールの有効無効の制御を行います。ラベルなどは無効にしないためのプロパテイです。"), Category("Users"), Browsable(false)]
        public bool EnabledControl {
            set {
                // Write-only; it sets Enabled directly without changing _displayOnly, so
                // DisplayOnly can then report a value that no longer matches Enabled.
                this.Enabled = value;
            }
        }

        /// <summary>
        /// 背景
        /// </summary>
        private bool _gradation = false;

        public UMenu() {
            this.InitializeComponent();
        }

        /// <summary>
        /// 画面を構築
        /// </summary>
        public void Setup(bool gradation) {
            try {
                // Only true is stored: passing false returns without resetting _gradation, so once
                // set it stays set. The flag is passed to each button's Setup inside SetMenu, so
                // Setup must run first to affect them.
                if (!gradation) {
                    return;
                }
                this._gradation = gradation;
            } catch (Exception ex) {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// 画面を構築
        /// </summary>
        public void Initialize() {
            try {
            } catch (Exception ex) {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// メニュー定義
        /// </summary>
        /// <param name="company">会社コード</param>
        /// <param name="menuId">メニューID</param>
        /// <param name="userRank">ユーザーランク</param>
        public void SetMenu(short company, string menuId, short userRank) {
            int r = 0;
            int cl = 0;
            int index = 0;
            int row = this._row;
            int col = this._col;
            int w = 0;
            int h = 0;
            int panelTop = 0;
            LControl lcontrol = new LControl();
            Panel p = new Panel();
            BData hdata = new BData();
            BData hdata2 = new BData();
            try {
                // Example: Width 169 and Col 1 give w 169; Height 278 and Row 8 give h (278 - 38)
                // / 8 = 30. The 38 is the top at which each page panel is placed.
                w = this.Width / col;
                h = (this.Height - 38) / row;

                // Single quotes are doubled so the id can sit inside the quoted SQL literal; a
                // null id becomes an empty string.
                string safeMenuId = (menuId ?? "").Replace("'", "''");
                // Counts the header rows of all pages for this menu, which decides how wide each
                // page button is.
                hdata2.ExecuteReader("Select Count(*) From LMenu Where Company=" + company + " And MenuId='" + safeMenuId + "' And MenuSeq=0 And RecId=0");
                int recordCount = 0;
                if (hdata2.Read()) {
                    recordCount = hdata2.ToInt16(0);
                }
                hdata2.Close();
                int panelWidth = 0;
                // With no header rows the full width is used; otherwise it is split evenly, e.g.
                // width 169 with 3 headers gives 56 per page button, each drawn 52 wide.
                if (recordCount == 0) {
                    panelWidth = this.Width;
                } else {
                    panelWidth = this.Width / recordCount;
                }
                // Ordering by MenuPage then MenuSeq puts each page's seq 0 header row before its
                // buttons, as long as its other MenuSeq values are above 0.
                hdata.ExecuteReader("Select * From LMenu Where Company=" + company + " And MenuId='" + safeMenuId + "' And RecId=0 Order By MenuPage, MenuSeq");

                while (hdata.Read()) {
                    short seq = hdata.ToInt16("MenuSeq");
                    // A seq 0 row starts a new page: a panel for its buttons plus a header button
                    // that switches to it.
                    if (seq == 0) {

                        // p is replaced here, and every following detail row is added to whichever
                        // panel p refers to, so detail rows join the page of the latest header row
                        // read.
                        p = new Panel();
                        p.Location = new Point(0, 38);
                        p.Size = new Size(this.Width, this.Height - 38);
                        p.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
                        // Only page 1 starts visible; the others are shown through
                        // ButtonHead_Click.
                        if (hdata.ToInt16("MenuPage") == 1) {
                            p.Visible = true;
                        } else {
                            p.Visible = false;
                        }
                        this.Controls.Add(p);

                        UButton bHead = new UButton();
                        bHead.ButtonStyle = UButton.ButtonStyles.Gradation;

                        // Every Color code, including unknown ones, gives the same Silver header.
                        switch (hdata.ToString("Color")) {
                            case "B":
                                bHead.ButtonColor = UButton.ButtonType.Silver;
                                break;
                            case "C":
                                bHead.ButtonColor = UButton.ButtonType.Silver;
                                break;
                            case "R":
                                bHead.ButtonColor = UButton.ButtonType.Silver;
                                break;
                            case "M":
                                bHead.ButtonColor = UButton.ButtonType.Silver;
                                break;
                            case "P":
                                bHead.ButtonColor = UButton.ButtonType.Silver;
                                break;
                            case "G":
                                bHead.ButtonColor = UButton.ButtonType.Silver;
                                break;
                            case "L":
                                bHead.ButtonColor = UButton.ButtonType.Silver;
                                break;
                            case "O":
                                bHead.ButtonColor = UButton.ButtonType.Silver;
                                break;
                            default:
                                bHead.ButtonColor = UButton.ButtonType.Silver;
                                break;
                        }
                        // panelTop serves as the x offset: each page button is placed panelWidth
                        // to the right of the previous one.
                        bHead.Location = new Point(panelTop, 0);
                        bHead.Size = new Size(panelWidth - 4, 32);
                        bHead.ForeColor = Color.DimGray;
                        bHead.Text = hdata.ToString("Title").Trim().Replace("　", " ");
                        // Tag holds the page panel; every other method that walks panelHead casts
                        // it back to reach that page's buttons.
                        bHead.Tag = p;
                        bHead.Click += new EventHandler(this.ButtonHead_Click);
                        bHead.Setup(this._gradation);
                        panelTop += panelWidth;
                        r = 0;
                        cl = 0;
                        this.panelHead.Controls.Add(bHead);

                        continue;
                    }
                    UButton b = new UButton();
                    b.ButtonStyle = UButton.ButtonStyles.Gradation;

                    // Every Color code gives RoyalBlue; the raw code is still kept in field 3 of
                    // Tag.
                    switch (hdata.ToString("Color")) {
                        case "B":
                            b.ButtonColor = UButton.ButtonType.RoyalBlue;
                            break;
                        case "C":
                            b.ButtonColor = UButton.ButtonType.RoyalBlue;
                            break;
                        case "R":
                            b.ButtonColor = UButton.ButtonType.RoyalBlue;
                            break;
                        case "M":
                            b.ButtonColor = UButton.ButtonType.RoyalBlue;
                            break;
                        case "P":
                            b.ButtonColor = UButton.ButtonType.RoyalBlue;
                            break;
                        case "G":
                            b.ButtonColor = UButton.ButtonType.RoyalBlue;
                            break;
                        case "L":
                            b.ButtonColor = UButton.ButtonType.RoyalBlue;
                            break;
                        case "O":
                            b.ButtonColor = UButton.ButtonType.RoyalBlue;
                            break;
                        default:
                            b.ButtonColor = UButton.ButtonType.RoyalBlue;
                            break;
                    }
                    // index numbers detail buttons from 1 across all pages and becomes field 0 of
                    // Tag and Index in the event args.
                    index++;
                    seq = hdata.ToInt16("MenuSeq");
                    // MenuSeq counts from 1 down each column. Example with Row 5: seq 7 gives r 1
                    // and remainder 2, so cl 1, the second row of the second column; seq 5 gives r
                    // 1, lowered to 0 since the remainder is 0, and cl 4, the bottom of the first
                    // column.
                    r = seq / row;
                    if (seq % row == 0) {
                        r--;
                    }
                    if ((cl = seq % row) == 0) {
                        cl = row - 1;
                    } else {
                        cl--;
                    }
                    b.ForeColor = Color.White;
                    b.TextAlign = ContentAlignment.MiddleLeft;
                    b.Text = hdata.ToString("Title");
                    // Tag layout by position: 0 index, 1 MenuPage, 2 MenuSeq, 3 Color, 4 Attr, 5
                    // CallFunction, 6 CallPath, 7 Title, 8 Param, 9 Memo, 10 TooltipText, then a
                    // trailing separator. The readers split on a tab and read these positions.
                    b.Tag = index.ToString() + GalviRen.Common.Global.SplitChar
                        + hdata.ToInt16("MenuPage").ToString() + GalviRen.Common.Global.SplitChar
                        + hdata.ToInt16("MenuSeq").ToString() + GalviRen.Common.Global.SplitChar
                        + hdata.ToString("Color") + GalviRen.Common.Global.SplitChar
                        + hdata.ToInt16("Attr") + GalviRen.Common.Global.SplitChar
                        + hdata.ToInt32("CallFunction") + GalviRen.Common.Global.SplitChar
                        + hdata.ToString("CallPath") + GalviRen.Common.Global.SplitChar
                        + hdata.ToString("Title") + GalviRen.Common.Global.SplitChar
                        + hdata.ToString("Param") + GalviRen.Common.Global.SplitChar
                        + hdata.ToString("Memo") + GalviRen.Common.Global.SplitChar
                        + hdata.ToString("TooltipText") + GalviRen.Common.Global.SplitChar;
                    // r picks the column, so it sets x; cl picks the row, so it sets y.
                    b.Location = new Point(r * w, cl * h);
                    b.Size = new Size(w - _colSpan, h - _rowSpan);
                    b.Click += new EventHandler(this.ButtonFunction_Click);
                    b.Enter += new EventHandler(this.UserEnter);
                    b.Leave += new EventHandler(this.UserLeave);
                    b.MouseEnter += new EventHandler(this.UserEnter);
                    b.MouseLeave += new EventHandler(this.UserLeave);
                    b.Setup(this._gradation);
                    p.Controls.Add(b);
                    b.Enabled = true;
                }
            } catch (Exception ex) {
                Bf.Errorlog(ex);
            } finally {
                // The main reader is closed even when building fails; the count reader was closed
                // right after its single read.
                hdata.Close();
            }
        }

        /// <summary>
        /// メニューボタンの有効、無効を行います
        /// </summary>
        /// <param name="id"></param>
        /// <param name="enabled"></param>
        public void EnabledButton(string id, bool enabled) {
            try {
                // Walks every page panel and matches on CallPath (field 6) upper-cased, so id must
                // be passed in upper case to match; all buttons sharing that path are changed.
                for (int i = 0; i < this.panelHead.Controls.Count; i++) {
                    if (this.panelHead.Controls[i] is UButton) {
                        Panel p = (Panel)this.panelHead.Controls[i].Tag;
                        for (int ii = 0; ii < p.Controls.Count; ii++) {
                            if (p.Controls[ii] is UButton) {
                                UButton b = (UButton)p.Controls[ii];
                                string tag = (string)b.Tag;
                                string[] arry = tag.Split(new char[] { '\t' });
                                if (Convert.ToString(arry[6]).ToUpper() == id) {
                                    // Disabling always applies, while enabling is subject to the
                                    // rank check below.
                                    if (enabled) {
                                        // If an entry is found for this company, 100 and the
                                        // CallPath, and its Data1 is nonzero, a User.F.Rank above
                                        // Data1 keeps the button disabled. Example: Data1 3 with
                                        // rank 5 disables, rank 3 enables; Data1 0 or no entry
                                        // enables.
                                        if (SControl.GetArray(GalviRen.Common.Global.Company, (short)100, Convert.ToString(arry[6]))) {
                                            if (SControl.F.Data1 == 0) {
                                                b.Enabled = true;
                                            } else {
                                                if (User.F.Rank > SControl.F.Data1) {
                                                    b.Enabled = false;
                                                } else {
                                                    b.Enabled = true;
                                                }
                                            }
                                        } else {
                                            b.Enabled = true;
                                        }
                                    } else {
                                        b.Enabled = enabled;
                                    }
                                }
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                // Any failure, such as a Tag that is not a string, stops the walk; buttons already
                // changed stay changed.
                Bf.Errorlog(ex);
                return;
            }
        }

        /// <summary>
        /// メニューボタンの表示、非表示を行います
        /// </summary>
        /// <param name="id"></param>
        /// <param name="visible"></param>
        public void VisibleButton(string id, bool visible) {
            // Same matching and rank rule as EnabledButton, applied to Visible instead of Enabled.
            try {
                for (int i = 0; i < this.panelHead.Controls.Count; i++) {
                    if (this.panelHead.Controls[i] is UButton) {
                        Panel p = (Panel)this.panelHead.Controls[i].Tag;
                        for (int ii = 0; ii < p.Controls.Count; ii++) {
                            if (p.Controls[ii] is UButton) {
                                UButton b = (UButton)p.Controls[ii];
                                string tag = (string)b.Tag;
                                string[] arry = tag.Split(new char[] { '\t' });
                                if (Convert.ToString(arry[6]).ToUpper() == id) {
                                    if (visible) {
                                        if (SControl.GetArray(GalviRen.Common.Global.Company, (short)100, Convert.ToString(arry[6]))) {
                                            if (SControl.F.Data1 == 0) {
                                                b.Visible = true;
                                            } else {
                                                if (User.F.Rank > SControl.F.Data1) {
                                                    b.Visible = false;
                                                } else {
                                                    b.Visible = true;
                                                }
                                            }
                                        } else {
                                            b.Visible = true;
                                        }
                                    } else {
                                        b.Visible = visible;
                                    }
                                }
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                Bf.Errorlog(ex);
                return;
            }
        }

        /// <summary>
        /// ヘッダーのボタンをクリックした
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonHead_Click(object sender, EventArgs e) {
            try {
                if (sender is UButton) {
                    // Every page panel is hidden before the chosen one is shown, so only the
                    // clicked header's page remains visible.
                    for (int i = 0; i < this.panelHead.Controls.Count; i++) {
                        if (this.panelHead.Controls[i] is UButton) {
                            Panel p = (Panel)this.panelHead.Controls[i].Tag;
                            p.Visible = false;
                        }
                    }
                    UButton b = (UButton)sender;
                    Panel panel = (Panel)b.Tag;
                    panel.Visible = true;
                }
            } catch (Exception ex) {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// ファンクションのボタンを押した
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonFunction_Click(object sender, EventArgs e) {
            try {
                if (sender is UButton) {
                    UButton b = (UButton)sender;
                    // Args are built only when a handler is attached; with none the click does
                    // nothing.
                    if (this.bm != null) {
                        CSButtonSelectedEventArgs ex = new CSButtonSelectedEventArgs();

                        string tag = (string)b.Tag;
                        string[] arry = tag.Split(new char[] { '\t' });
                        // Fields are read back by position from the Tag string; Function is
                        // converted to short from the Int32 CallFunction written there, so a value
                        // outside the short range throws and is only logged.
                        ex.Index = Convert.ToInt32(arry[0]);
                        ex.Page = Convert.ToInt16(arry[1]);
                        ex.Seq = Convert.ToInt16(arry[2]);
                        ex.Color = Convert.ToString(arry[3]);
                        ex.Attr = Convert.ToInt16(arry[4]);
                        ex.Function = Convert.ToInt16(arry[5]);
                        ex.Path = Convert.ToString(arry[6]);
                        ex.Name = Convert.ToString(arry[7]);
                        ex.Param = Convert.ToString(arry[8]);
                        ex.Memo = Convert.ToString(arry[9]);
                        ex.TooltipText = Convert.ToString(arry[10]);
                        this.OnButtonSelected(ex);
                    }
                }
            } catch (Exception ex) {
                Bf.Errorlog(ex);
            }
        }

        /// <summary>
        /// コントロールがフォーカスを取得した
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserEnter(object sender, EventArgs e) {
            try {
                // A disabled control writes nothing, which also covers DisplayOnly mode.
                if (!this.Enabled) {
                    return;
                }
                if (sender is UButton) {
                    UButton b = (UButton)sender;
                    string tag = (string)b.Tag;
                    string[] arry = tag.Split(new char[] { '\t' });
                    // Field 10 is the row's TooltipText; a blank one leaves the status bar as it
                    // is.
                    if (arry[10].Trim() != "") {
                        UStatusBar.SetText(this.FindForm(), arry[10].Trim());
                    }
                }
            } catch { }
        }

        /// <summary>
        /// コントロールがフォーカスを失った
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserLeave(object sender, EventArgs e) {
            try {
                if (!this.Enabled) {
                    return;
                }
                // Clears the status text on each leave, whether or not any text was shown on
                // enter.
                UStatusBar.SetText(this.FindForm(), "");
            } catch { }
        }

        /// <summary>
        /// ファンクションキーをチェックし、メニューボタンから選択された場合はイベント
        /// </summary>
        /// <param name="functionKey"></param>
        public bool UMenuFunction(string functionKey) {
            // Header buttons are checked in their order in panelHead; for each, its title is tried
            // first, then the buttons of its page only if that page is visible.
            try {
                for (int i = 0; i < this.panelHead.Controls.Count; i++) {
                    if (this.panelHead.Controls[i] is UButton) {
                        Panel p = (Panel)this.panelHead.Controls[i].Tag;
                        UButton b = (UButton)this.panelHead.Controls[i];
                        // A header title of at least two characters is compared by its first two,
                        // e.g. a title starting "F1" matches key "F1"; the page is then switched,
                        // the loop stops and the method returns false.
                        if (b.Text.Length > 1) {
                            if (functionKey == b.Text.Substring(0, 2)) {
                                this.ButtonHead_Click(b, new System.EventArgs());
                                break;
                            }
                        }
                        if (p.Visible) {
                            for (int ii = 0; ii < p.Controls.Count; ii++) {
                                if (p.Controls[ii] is UButton) {
                                    UButton b2 = (UButton)p.Controls[ii];
                                    string tag = (string)b2.Tag;
                                    string[] arry = tag.Split(new char[] { '\t' });
                                    // Param (field 8) is trimmed and upper-cased before comparing,
                                    // so functionKey must be given in upper case.
                                    if (Convert.ToString(arry[8]).ToUpper().Trim() == functionKey) {
                                        // With no handler attached a match is not reported and the
                                        // search continues, ending in false unless a header
                                        // matches.
                                        if (this.bm != null) {
                                            CSButtonSelectedEventArgs ex = new CSButtonSelectedEventArgs();
                                            ex.Index = Convert.ToInt32(arry[0]);
                                            ex.Page = Convert.ToInt16(arry[1]);
                                            ex.Seq = Convert.ToInt16(arry[2]);
                                            ex.Color = Convert.ToString(arry[3]);
                                            ex.Attr = Convert.ToInt16(arry[4]);
                                            ex.Function = Convert.ToInt16(arry[5]);
                                            ex.Path = Convert.ToString(arry[6]);
                                            ex.Name = Convert.ToString(arry[7]);
                                            ex.Param = Convert.ToString(arry[8]);
                                            ex.Memo = Convert.ToString(arry[9]);
                                            ex.TooltipText = Convert.ToString(arry[10]);
                                            this.OnButtonSelected(ex);
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return false;
            } catch (Exception ex) {
                // On failure the method returns whatever Errorlog returns for the exception.
                return Bf.Errorlog(ex);
            }
        }

        #region イベントハンドラ定義

        /// <summary>
        /// メニューボタンを押下した場合に発生
        /// </summary>
        public delegate void CsButtonSelectedEventHandler(object sender, CSButtonSelectedEventArgs e);
        #endregion
    }

    /// <summary>
    /// メニューボタンの押下に関する情報を表します
    /// </summary>
    public class CSButtonSelectedEventArgs : EventArgs {
        /// <summary>メニューボタン連番を設定、参照</summary>
        public int Index;
        /// <summary>メニュー頁(MenuPage)を設定、参照</summary>
        public short Page;
        /// <summary>メニューボタン表示順序(MenuSeq)を設定、参照</summary>
        public short Seq;
        /// <summary>メニューボタン色(Color)を設定、参照</summary>
        public string Color;
        /// <summary>属性(アトリビュート情報)(Attr)を設定、参照</summary>
        public short Attr;
        /// <summary>機能コード(CallFunction)を設定、参照</summary>
        public short Function;
        /// <summary>呼出パス(CallPath)を設定、参照</summary>
        public string Path;
        /// <summary>キャプション(Title)を設定、参照</summary>
        public string Name;
        /// <summary>パラメータ(Param)を設定、参照</summary>
        public string Param;
        /// <summary>関連情報１(Memo)を設定、参照</summary>
        public string Memo;
        /// <summary>
        /// Filled from field 10 of the button Tag, the same text UserEnter shows in the status bar.
        /// </summary>
        public string TooltipText;
    }
}
