/*
 * Shows a modal settings dialog that edits the display parameters stored in the P structure of a
 * caller-supplied SheetHandling. Start copies P into the controls and hides each panel whose
 * feature flag is false, forcing that setting to its default. It then fills the checkbox grid
 * through SetFlag and blocks in ShowDialog. The update button handler validates the input, writes
 * the controls back into P, builds the Display summary string, calls PutParam and closes the
 * dialog with OK. _sheet, _maxCount and _setMessage carry state from Start into that handler, so
 * Start must run before the dialog can be used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GalviRen.Common;
using GalviRen.Controls;

namespace GalviRen
{
    /// <summary>
    /// 条件設定
    /// </summary>
    public class CFSheet : Form
    {
        #region コントロール

        private Panel panelSort;
        private Panel panelFixedCol;
        private Panel panelColSave;
        private Panel panelRowSave;
        private Panel panelCondition;
        private Panel panelTopRow;
        private Panel panelNowCount;
        private RadioButton radioButtonColNoSave;
        private RadioButton radioButtonColSave;
        private RadioButton radioButtonRowNoSave;
        private RadioButton radioButtonRowSave;
        private RadioButton radioButtonRowDefault;
        private RadioButton radioButtonColDefault;
        private RadioButton radioButtonSortDesceding;
        private RadioButton radioButtonSortAscending;
        private RadioButton radioButtonTopRowNo;
        private RadioButton radioButtonTopRow;
        private Label labelRowSave;
        private Label labelTopRow;
        private Label labelSort;
        private Label labelColSave;
        private UButton buttonUpdate;
        private UButton buttonEnd;
        private UNumeric inputFixedCol;
        private UStatus uStatus;
        private UNumeric inputNowCount;
        /// <summary>
        /// Single-column grid with one checkbox row per condition; a checked box is stored as 0 in
        /// P.Flag.
        /// </summary>
        private FarPoint.Win.Spread.FpSpread spreadColor;
        private FarPoint.Win.Spread.SheetView spreadColor_Sheet1;

        #endregion

        #region 変数

        /// <summary>シートクラス</summary>
        private SheetHandling _sheet = new SheetHandling();

        /// <summary>ユーザコントロールクラス</summary>
        private Uc _uc = new Uc();

        /// <summary>最大指定数</summary>
        private Int64 _maxCount = 0;

        /// <summary>条件の完了後メッセージを表示させるか</summary>
        private Boolean _setMessage = false;

        /// <summary>コンポーネント</summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region 初期処理

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sheet">SheetHandlingクラス</param>
        public CFSheet(SheetHandling sheet)
        {
            // Must run first so that spreadColor and the other controls exist before _uc and the
            // local SheetHandling are set up against them.
            InitializeComponent();

            try
            {
                _uc.Setup(this, true);
                _uc.Initialize(this);
                // The SheetHandling created by the field initializer is initialized on spreadColor
                // and then replaced by the caller's instance, so every later method reads and
                // writes the caller's object. If any of the three calls above throws, the
                // replacement is skipped and the form keeps its own instance.
                _sheet.Initialize(spreadColor);
                _sheet = sheet;
            }
            catch (Exception err)
            {
                Bf.Errorlog(err);
            }
        }

        #endregion

        #region コールバック終了処理

        /// <summary>
        /// スプレッドシートの設定
        /// </summary>
        /// <param name="objectForm">呼びもとのフォーム</param>
        /// <param name="setMessage">保存しましたメッセージの表示</param>
        /// <param name="nowCount">表示件数の表示</param>
        /// <param name="maxCount">最大表示可能件数</param>
        /// <param name="sort">並びかえ順の表示</param>
        /// <param name="rowHeight">行高保存の表示</param>
        /// <param name="columnSave">列幅保存の表示</param>
        /// <param name="topRow">再表示時の行の表示</param>
        /// <returns>戻り値</returns>
        public DialogResult Start(Form objectForm, Boolean setMessage, Boolean nowCount, Int64 maxCount, Boolean sort, Boolean rowHeight, Boolean columnSave, Boolean topRow)
        {
            try
            {
                // Kept for buttonUpdate_Click, which shows the saved message only when this is
                // true.
                _setMessage = setMessage;

                // 表示件数フラグによって、画面の変更を行う

                if (nowCount == true)
                {
                    inputNowCount.Value = _sheet.P.NowCount;

                    // A maxCount of 0 leaves the caption as designed and _maxCount at 0, which
                    // turns off the upper-limit check in buttonUpdate_Click. For example, 5000
                    // produces "( 5,000 件まで…" through the "###,###,###,##0" format.
                    if (maxCount != 0)
                    {
                        inputNowCount.UnitCaption = "( " + maxCount.ToString("###,###,###,##0") + " 件まで指定できます。省略時は" + maxCount.ToString("###,###,###,##0") + " 件が最大表示件数です。)";
                        _maxCount = maxCount;
                    }
                }
                else
                {
                    // When the panel is hidden the value is forced to 0, so buttonUpdate_Click
                    // saves NowCount as 0 and adds no count text to Display.
                    inputNowCount.Value = 0;
                    panelNowCount.Visible = false;
                }

                // 固定列

                inputFixedCol.Value = _sheet.P.FixedCol;

                // 並びかえの設定フラグによって、画面の変更を行う

                if (sort == true)
                {
                    // Only 0 checks ascending; any other stored value leaves ascending unchecked,
                    // and buttonUpdate_Click then saves 1.
                    switch (_sheet.P.Sort)
                    {
                        case 0:
                            radioButtonSortAscending.Checked = true;
                            break;
                        case 1:
                            radioButtonSortDesceding.Checked = true;
                            break;
                    }
                }
                else
                {
                    radioButtonSortAscending.Checked = true;
                    panelSort.Visible = false;
                }

                // 列幅保存の設定フラグによって、画面の変更を行う

                if (columnSave == true)
                {
                    // ColSave codes are 0 for the default width, 1 for save and 2 for do not save.
                    // From the default state, the do-not-save option is disabled.
                    switch (_sheet.P.ColSave)
                    {
                        case 0:
                            radioButtonColDefault.Checked = true;
                            radioButtonColNoSave.Enabled = false;
                            break;
                        case 1:
                            radioButtonColSave.Checked = true;
                            break;
                        case 2:
                            radioButtonColNoSave.Checked = true;
                            break;
                    }

                    // With no stored column widths the do-not-save option, which displays the
                    // stored widths, is disabled whatever ColSave holds.
                    if (_sheet.P.ColWidth.Length == 0)
                    {
                        radioButtonColNoSave.Enabled = false;
                    }
                }
                else
                {
                    radioButtonColDefault.Checked = true;
                    panelColSave.Visible = false;
                }

                // 行高の保存の設定フラグによって、画面の変更を行う

                if (rowHeight == true)
                {
                    // RowSave uses the same 0/1/2 codes as ColSave.
                    switch (_sheet.P.RowSave)
                    {
                        case 0:
                            radioButtonRowDefault.Checked = true;
                            radioButtonRowNoSave.Enabled = false;
                            break;
                        case 1:
                            radioButtonRowSave.Checked = true;
                            break;
                        case 2:
                            radioButtonRowNoSave.Checked = true;
                            break;
                    }

                    // With no rows in the sheet, saving the row height is disabled.
                    if (_sheet.RowCount == 0)
                    {
                        radioButtonRowSave.Enabled = false;
                    }

                    // A stored row height of 0 means there is nothing to display, so the
                    // do-not-save option is disabled.
                    if (_sheet.P.RowHeight == 0)
                    {
                        radioButtonRowNoSave.Enabled = false;
                    }
                }
                else
                {
                    radioButtonRowDefault.Checked = true;
                    panelRowSave.Visible = false;
                }

                // 再表示時の行の設定フラグによって、画面の変更を行う

                if (topRow == true)
                {
                    // TopRow 0 means always start from the first row, and 1 means start from the
                    // row that was shown before.
                    switch (_sheet.P.TopRow)
                    {
                        case 0:
                            radioButtonTopRowNo.Checked = true;
                            break;
                        case 1:
                            radioButtonTopRow.Checked = true;
                            break;
                    }
                }
                else
                {
                    radioButtonTopRowNo.Checked = true;
                    panelTopRow.Visible = false;
                }

                // 条件の設定

                SetFlag();

                //フォームを開く

                ShowDialog(objectForm);

                // ShowDialog blocks until a button or the close box sets DialogResult. The pending
                // messages are then processed before the result is read.
                Application.DoEvents();                                               // メッセージ処理

                Application.DoEvents();                                               // メッセージ処理

                // OK only after buttonUpdate_Click completes; Cancel from the end button, the Esc
                // key or the close box.
                return DialogResult;
            }
            catch (Exception err)
            {
                Bf.Errorlog(err);
                // Abort tells the caller that setup failed before or while the dialog was shown.
                return DialogResult.Abort;
            }
        }

        /// <summary>
        /// 条件を設定します。
        /// </summary>
        private void SetFlag()
        {
            // Rebuilds the grid from scratch, so rows added earlier through SetCondition are
            // removed by the reset to zero rows.
            try
            {
                spreadColor.ActiveSheet.RowCount = 0;

                // FlagName and FlagColor are read at the same index as Flag, so they must be at
                // least as long as Flag.
                for (int i = 0; i < _sheet.P.Flag.Length; i++)
                {
                    // The first null or empty name ends the list, so no conditions after a gap are
                    // shown.
                    if (_sheet.P.FlagName[i] == null || _sheet.P.FlagName[i] == "")
                    {
                        break;
                    }

                    FarPoint.Win.Spread.CellType.CheckBoxCellType _check = new FarPoint.Win.Spread.CellType.CheckBoxCellType();

                    // The grid grows one row at a time, so its row count always equals the number
                    // of named conditions read so far.
                    spreadColor.ActiveSheet.RowCount = i + 1;
                    _check.Caption = _sheet.P.FlagName[i];
                    spreadColor.ActiveSheet.Cells[i, 0].CellType = _check;

                    spreadColor.ActiveSheet.Rows[i].Height = 20;
                    spreadColor.ActiveSheet.Rows[i].ForeColor = Bf.SetForeColor(_sheet.P.FlagColor[i]);
                    spreadColor.ActiveSheet.Cells[i, 0].VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;

                    // The tag holds the 1-based position, for example 1 for Flag[0]; SetCondition
                    // stores its index argument unchanged.
                    spreadColor.ActiveSheet.Cells[i, 0].Tag = i + 1;

                    // The stored convention is inverted: 0 means selected and shows as checked,
                    // and any other value shows as unchecked.
                    if (_sheet.P.Flag[i] == 0)
                    {
                        spreadColor.ActiveSheet.Cells[i, 0].Value = true;
                    }
                    else
                    {
                        spreadColor.ActiveSheet.Cells[i, 0].Value = false;
                    }
                }
            }
            catch (Exception err)
            {
                Bf.Errorlog(err);
            }
        }

        /// <summary>
        /// 条件をセットします。
        /// </summary>
        /// <param name="index">配列番号</param>
        /// <param name="name">名称</param>
        /// <param name="color">文字色</param>
        public void SetCondition(Int32 index, String name, String color)
        {
            // Appends one checkbox row after the existing rows. Start's call to SetFlag clears the
            // grid, so rows appended before Start do not reach the dialog.
            try
            {
                FarPoint.Win.Spread.CellType.CheckBoxCellType _check = new FarPoint.Win.Spread.CellType.CheckBoxCellType();

                Int32 _num = spreadColor.ActiveSheet.RowCount;

                _num = _num + 1;

                spreadColor.ActiveSheet.RowCount = _num;
                spreadColor.ActiveSheet.Rows[_num - 1].Height = 20;
                spreadColor.ActiveSheet.Rows[_num - 1].ForeColor = Bf.SetForeColor(color);

                _check.Caption = name;
                spreadColor.ActiveSheet.Cells[_num - 1, 0].CellType = _check;

                // An index outside P.Flag leaves the checkbox value unset. A negative index is not
                // guarded, and the resulting exception is logged.
                if (index < _sheet.P.Flag.Length)
                {
                    if (_sheet.P.Flag[index] == 0)
                    {
                        spreadColor.ActiveSheet.Cells[_num - 1, 0].Value = true;
                    }
                    else
                    {
                        spreadColor.ActiveSheet.Cells[_num - 1, 0].Value = false;
                    }
                }

                spreadColor.ActiveSheet.Cells[_num - 1, 0].VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
                // Unlike SetFlag, the tag is the caller's index as passed, not index + 1.
                spreadColor.ActiveSheet.Cells[_num - 1, 0].Tag = index;
            }
            catch (Exception err)
            {
                Bf.Errorlog(err);
            }
        }

        /// <summary>
        /// パラメータを返します。
        /// </summary>
        /// <returns>パラメータ</returns>
        public SheetHandling.StructPara GetParameter()
        {
            // Returns P as it stands on _sheet, including anything buttonUpdate_Click wrote into
            // it.
            return _sheet.P;
        }

        /// <summary>
        /// パラメータをセットします。
        /// </summary>
        /// <param name="param">パラメータ</param>
        public void SetParameter(SheetHandling.StructPara param)
        {
            // Start reads P to fill the controls, so this must be called before Start for the new
            // values to appear.
            _sheet.P = param;
        }

        #endregion

        #region フォーム処理

        private void CFSheet_Load(object sender, EventArgs e)
        {
            try
            {
                // The key joins the form name with _sheet.Function, so each function keeps its own
                // dialog position and size. The same key is used when saving in
                // CFSheet_FormClosed.
                Bf.LoadFormLocation(this, this.Name + "_" + _sheet.Function.ToString());                    // フォーム位置・サイズ復元

                spreadColor.Focus();
            }
            catch (Exception err)
            {
                Bf.Errorlog(err);
            }
        }

        /// <summary>
        /// Saves under the same key that CFSheet_Load restores from.
        /// </summary>
        private void CFSheet_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Bf.SaveFormLocation(this, this.Name + "_" + _sheet.Function.ToString());                    // フォーム位置・サイズ保存
            }
            catch (Exception err)
            {
                Bf.Errorlog(err);
            }
        }

        #endregion

        #region イベント

        /// <summary>
        /// スプレッドシートでセルがクリックされたら更新されたフラグを立てます
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void spreadColor_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
        {
            try
            {
                // This handler also serves CellDoubleClick, and clicks on either header never
                // enable the update button.
                if (e.ColumnHeader == true || e.RowHeader == true)
                {
                    return;
                }

                buttonUpdate.Enabled = true;
            }
            catch (Exception err)
            {
                Bf.Errorlog(err);
            }
        }

        /// <summary>
        /// 条件を設定したら、更新ボタンを押せるようにします。
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void spreadColor_Change(object sender, FarPoint.Win.Spread.ChangeEventArgs e)
        {
            try
            {
                // Any edit in the grid, such as toggling a checkbox, enables the update button.
                buttonUpdate.Enabled = true;
            }
            catch (Exception err)
            {
                UForm.MessageError(this, err);
            }
        }

        /// <summary>
        /// フォーカスが入ったら項目名を青の太字で表示させます。
        /// </summary>
        private void radioButtonEnter(object sender, EventArgs e)
        {
            try
            {
                // オブジェクトから、名称を探す

                RadioButton _rb = (RadioButton)sender;

                Label _label = null;
                // The group label is found from the control's Name string, so renaming a radio
                // button without updating these cases silently drops the highlight.
                switch (_rb.Name)
                {
                    case "radioButtonSortAscending":
                    case "radioButtonSortDesceding":
                        _label = labelSort;
                        break;
                    case "radioButtonColDefault":
                    case "radioButtonColSave":
                    case "radioButtonColNoSave":
                        _label = labelColSave;
                        break;
                    case "radioButtonRowDefault":
                    case "radioButtonRowSave":
                    case "radioButtonRowNoSave":
                        _label = labelRowSave;
                        break;
                    case "radioButtonTopRowNo":
                    case "radioButtonTopRow":
                        _label = labelTopRow;
                        break;
                    default:
                        return;
                }

                // 文字色と文字スタイルの表示

                if (_label != null)
                {
                    // Bold blue marks the group that holds focus; radioButtonLeave restores the
                    // regular look.
                    _label.ForeColor = Color.Blue;
                    _label.Font = new Font(Global.DefaultFontName, Global.DefaultFontSize, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
                }
            }
            catch (Exception err)
            {
                UForm.MessageError(this, err);
            }
        }

        /// <summary>
        /// フォーカスが離れたら文字色と文字スタイルを元に戻します。
        /// </summary>
        private void radioButtonLeave(object sender, EventArgs e)
        {
            try
            {
                // オブジェクトから、名称を探す

                RadioButton _rb = (RadioButton)sender;

                Label _label = null;
                switch (_rb.Name)
                {
                    case "radioButtonSortAscending":
                    case "radioButtonSortDesceding":
                        _label = labelSort;
                        break;
                    case "radioButtonColDefault":
                    case "radioButtonColSave":
                    case "radioButtonColNoSave":
                        _label = labelColSave;
                        break;
                    case "radioButtonRowDefault":
                    case "radioButtonRowSave":
                    case "radioButtonRowNoSave":
                        _label = labelRowSave;
                        break;
                    case "radioButtonTopRowNo":
                    case "radioButtonTopRow":
                        _label = labelTopRow;
                        break;
                    default:
                        return;
                }

                // 文字色と文字スタイルの解除

                if (_label != null)
                {
                    // Resets the label to the system text colour and regular weight, matching the
                    // appearance before radioButtonEnter ran.
                    _label.ForeColor = SystemColors.ControlText;
                    _label.Font = new Font(Global.DefaultFontName, Global.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
                }
            }
            catch (Exception err)
            {
                UForm.MessageError(this, err);
            }
        }

        /// <summary>
        /// 入力が終了したら、更新ボタンを押せるようにします。
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void InputComplete(Object sender, InputResultEventArgs e)
        {
            try
            {
                // This overload handles UNumeric.InputResult from the two numeric inputs.
                buttonUpdate.Enabled = true;
            }
            catch (Exception err)
            {
                UForm.MessageError(this, err);
            }
        }

        /// <summary>
        /// 入力が終了したら、更新ボタンを押せるようにします。
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void InputComplete(Object sender, EventArgs e)
        {
            // This overload handles CheckedChanged from every radio button. WinForms also raises
            // that event for the Checked assignments made in Start, so the update button can
            // already be enabled when the dialog opens.
            try
            {
                buttonUpdate.Enabled = true;
            }
            catch (Exception err)
            {
                UForm.MessageError(this, err);
            }
        }

        /// <summary>
        /// 終了ボタンを押しました
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void buttonEnd_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting DialogResult on a modal form closes it, and Start returns Cancel.
                DialogResult = DialogResult.Cancel;
            }
            catch (Exception err)
            {
                UForm.MessageError(this, err);
            }

        }

        #endregion

        #region ボタン

        /// <summary>
        /// 更新ボタンを押しました
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            // Validation steps return early and leave the dialog open. The flag check comes after
            // several fields of P have already been overwritten in memory, but PutParam is not
            // called on that path.
            try
            {
                // 表示件数をチェック

                if (_maxCount != 0)
                {
                    // For example, with _maxCount 5000 an input of 6000 is rejected with "5,000
                    // 件以上は指定できません".
                    if (inputNowCount.Value > (Decimal)_maxCount)
                    {
                        UForm.MessageError(this, inputNowCount, _maxCount.ToString("###,###,###,##0") + " 件以上は指定できません。再入力して下さい。");
                        return;
                    }
                }

                // 固定列のチェック

                Int32 _colCount = _sheet.SpreadList.ActiveSheet.Columns.Count;

                // The limit is the column count of the list sheet, and a value equal to that count
                // is accepted.
                if (inputFixedCol.Value > _colCount)
                {
                    UForm.MessageError(this, inputFixedCol, "固定列数は " + _colCount.ToString("##0") + " 以上は指定できません。再入力して下さい。");
                    return;
                }

                // 表示件数

                _sheet.P.NowCount = (int)inputNowCount.Value;

                // 固定列

                _sheet.P.FixedCol = (int)inputFixedCol.Value;

                // 並びかえ順

                if (radioButtonSortAscending.Checked == true)
                {
                    // Sort is 0 for ascending and 1 for anything else.
                    _sheet.P.Sort = 0;
                }
                else
                {
                    _sheet.P.Sort = 1;
                }

                // 列幅の保存

                if (radioButtonColDefault.Checked == true)
                {
                    // The three checks are independent. Radio buttons in one panel are mutually
                    // exclusive, so at most one matches; if none is checked, ColSave keeps its
                    // previous value.
                    _sheet.P.ColSave = 0;
                }
                if (radioButtonColSave.Checked == true)
                {
                    _sheet.P.ColSave = 1;
                }
                if (radioButtonColNoSave.Checked == true)
                {
                    _sheet.P.ColSave = 2;
                }

                // 行高の保存

                if (radioButtonRowDefault.Checked == true)
                {
                    // RowSave follows the same rule as ColSave above.
                    _sheet.P.RowSave = 0;
                }
                if (radioButtonRowSave.Checked == true)
                {
                    _sheet.P.RowSave = 1;
                }
                if (radioButtonRowNoSave.Checked == true)
                {
                    _sheet.P.RowSave = 2;
                }

                // 行高さの値

                _sheet.P.RowHeight = _sheet.SpreadList.ActiveSheet.GetRowHeight(0);

                // 列幅

                _sheet.P.ColWidth = new int[_sheet.SpreadList.ActiveSheet.ColumnCount];

                // Every column width is captured whatever ColSave was set to. Convert.ToInt32
                // rounds the float width to the nearest even integer on a tie, so 80.5 becomes 80.
                for (int i = 0; i < _sheet.SpreadList.ActiveSheet.ColumnCount; i++)
                {
                    FarPoint.Win.Spread.Column _col;

                    _col = _sheet.SpreadList.ActiveSheet.Columns[i];

                    _sheet.P.ColWidth[i] = Convert.ToInt32(_col.Width);
                }

                // 再表示時の行

                if (radioButtonTopRowNo.Checked == true)
                {
                    // TopRow is 0 for always starting from the first row, and 1 otherwise.
                    _sheet.P.TopRow = 0;
                }
                else
                {
                    _sheet.P.TopRow = 1;
                }

                // 条件

                _sheet.P.Flag = new Int32[spreadColor.ActiveSheet.RowCount];

                // Stays true only if no grid row is checked.
                Boolean _flag = true;

                for (int i = 0; i < spreadColor.ActiveSheet.RowCount; i++)
                {
                    // A checked row is stored as 0 and an unchecked row as 1, matching how SetFlag
                    // reads Flag.
                    if (Convert.ToBoolean(spreadColor.ActiveSheet.Cells[i, 0].Value))
                    {
                        _sheet.P.Flag[i] = 0;
                        _flag = false;
                    }
                    else
                    {
                        _sheet.P.Flag[i] = 1;
                    }
                }

                // With a single row, unchecking everything is accepted; with two or more rows, at
                // least one must stay checked.
                if (_flag == true && spreadColor.ActiveSheet.RowCount > 1)
                {
                    UForm.MessageError(this, "最低１つは条件設定して下さい。");
                    return;
                }

                // 表示条件

                _sheet.P.Display = "";

                String _radix = "";
                String _text = "";

                // Flag now has one entry per grid row. Its entries are matched to FlagName and
                // FlagAlias by position, and the loop stops at the first blank name, as SetFlag
                // does.
                for (int i = 0; i < _sheet.P.Flag.Length; i++)
                {
                    if (_sheet.P.FlagName[i] == null || _sheet.P.FlagName[i] == "")
                    {
                        break;
                    }

                    // A non-empty alias replaces the name in the summary text.
                    if (_sheet.P.FlagAlias[i] == "")
                    {
                        _text = _sheet.P.FlagName[i];
                    }
                    else
                    {
                        _text = _sheet.P.FlagAlias[i];
                    }

                    // Only selected conditions appear. For example, names A, B and C with Flag {0,
                    // 1, 0} and no aliases give "A / C".
                    if (_sheet.P.Flag[i] == 0)
                    {
                        // The separator is empty before the first item and " / " after it, so the
                        // text never starts with a separator.
                        _sheet.P.Display = _sheet.P.Display + _radix + _text;
                        _radix = " / ";
                    }
                }

                // A limit of 0 means unlimited and is left out. With a limit of 1000 the earlier
                // example becomes "A / C / 最大表示件数:1,000件".
                if (_sheet.P.NowCount != 0)
                {
                    _sheet.P.Display = _sheet.P.Display + _radix + "最大表示件数:" + _sheet.P.NowCount.ToString("###,###,##0") + "件";
                    _radix = " / ";
                }

                // Called only after every validation step has passed and all of P, including
                // Display, has been filled.
                _sheet.PutParam();

                if (_setMessage)
                {
                    UForm.MessageInformation(this, "設定内容を保存しました。次回の照会から適用されます。");
                }

                // Closes the modal dialog so that Start returns OK.
                DialogResult = DialogResult.OK;
            }
            catch (Exception err)
            {
                // Any exception is shown to the user and leaves the dialog open, with no
                // DialogResult set.
                UForm.MessageError(this, err);
            }

        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region コンポーネントの初期化

        /// <summary>
        /// Builds the layout and wires the events. The update button starts disabled and is enabled
        /// by the change handlers. It is the accept button and the end button is the cancel button,
        /// so Enter and Esc map to them. The grid starts with one checkbox row, which SetFlag
        /// replaces.
        /// </summary>
        private void InitializeComponent()
        {
            FarPoint.Win.Spread.CellType.CheckBoxCellType checkBoxCellType1 = new FarPoint.Win.Spread.CellType.CheckBoxCellType();
            FarPoint.Win.Spread.CellType.CheckBoxCellType checkBoxCellType2 = new FarPoint.Win.Spread.CellType.CheckBoxCellType();
            this.buttonUpdate = new UButton();
            this.buttonEnd = new UButton();
            this.panelFixedCol = new Panel();
            this.inputFixedCol = new UNumeric();
            this.panelCondition = new Panel();
            this.spreadColor = new FarPoint.Win.Spread.FpSpread();
            this.spreadColor_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.panelSort = new Panel();
            this.labelSort = new Label();
            this.radioButtonSortDesceding = new RadioButton();
            this.radioButtonSortAscending = new RadioButton();
            this.panelNowCount = new Panel();
            this.inputNowCount = new UNumeric();
            this.panelColSave = new Panel();
            this.labelColSave = new Label();
            this.radioButtonColNoSave = new RadioButton();
            this.radioButtonColSave = new RadioButton();
            this.radioButtonColDefault = new RadioButton();
            this.panelRowSave = new Panel();
            this.labelRowSave = new Label();
            this.radioButtonRowNoSave = new RadioButton();
            this.radioButtonRowSave = new RadioButton();
            this.radioButtonRowDefault = new RadioButton();
            this.panelTopRow = new Panel();
            this.radioButtonTopRow = new RadioButton();
            this.radioButtonTopRowNo = new RadioButton();
            this.labelTopRow = new Label();
            this.uStatus = new UStatus();
            this.panelFixedCol.SuspendLayout();
            this.panelCondition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spreadColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadColor_Sheet1)).BeginInit();
            this.panelSort.SuspendLayout();
            this.panelNowCount.SuspendLayout();
            this.panelColSave.SuspendLayout();
            this.panelRowSave.SuspendLayout();
            this.panelTopRow.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonUpdate.AutoChange = true;
            this.buttonUpdate.ButtonColor = UButton.ButtonType.RoyalBlue;
            this.buttonUpdate.ButtonStyle = UButton.ButtonStyles.Gradation;
            this.buttonUpdate.Enabled = false;
            this.buttonUpdate.ForeColor = Color.White;
            this.buttonUpdate.Gaidance = "指定した条件で設定を行います。";
            this.buttonUpdate.Location = new Point(486, 4);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new Size(113, 36);
            this.buttonUpdate.TabIndex = 7;
            this.buttonUpdate.Text = "設定(&U)";
            this.buttonUpdate.Click += new EventHandler(this.buttonUpdate_Click);
            // 
            // buttonEnd
            // 
            this.buttonEnd.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonEnd.AutoChange = true;
            this.buttonEnd.ButtonColor = UButton.ButtonType.Pink;
            this.buttonEnd.ButtonStyle = UButton.ButtonStyles.Gradation;
            this.buttonEnd.DialogResult = DialogResult.Cancel;
            this.buttonEnd.ForeColor = Color.White;
            this.buttonEnd.Gaidance = "このフォームを閉じます。";
            this.buttonEnd.Location = new Point(486, 48);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new Size(113, 36);
            this.buttonEnd.TabIndex = 8;
            this.buttonEnd.Text = "終了(&E)";
            this.buttonEnd.Click += new EventHandler(this.buttonEnd_Click);
            // 
            // panelFixedCol
            // 
            this.panelFixedCol.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.panelFixedCol.Controls.Add(this.inputFixedCol);
            this.panelFixedCol.Location = new Point(4, 142);
            this.panelFixedCol.Name = "panelFixedCol";
            this.panelFixedCol.Size = new Size(592, 24);
            this.panelFixedCol.TabIndex = 1;
            // 
            // inputFixedCol
            // 
            this.inputFixedCol.BackColor = SystemColors.Control;
            this.inputFixedCol.Caption = "固定列";
            this.inputFixedCol.CaptionWidth = 100;
            this.inputFixedCol.Format = "##";
            this.inputFixedCol.InputType = UNumeric.Type.Code;
            this.inputFixedCol.Location = new Point(5, 4);
            this.inputFixedCol.Name = "inputFixedCol";
            this.inputFixedCol.Size = new Size(571, 18);
            this.inputFixedCol.TabIndex = 0;
            this.inputFixedCol.UnitCaption = "( 左側の列に対して指定した列数分はスクロールされなくなります。 既定値は0です。)";
            this.inputFixedCol.UnitWidth = 450;
            this.inputFixedCol.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.inputFixedCol.InputResult += new UNumeric.InputResultEventHandler(this.InputComplete);
            // 
            // panelCondition
            // 
            this.panelCondition.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
            this.panelCondition.Controls.Add(this.spreadColor);
            this.panelCondition.Location = new Point(4, 4);
            this.panelCondition.Name = "panelCondition";
            this.panelCondition.Size = new Size(332, 106);
            this.panelCondition.TabIndex = 17;
            // 
            // spreadColor
            // 
            this.spreadColor.About = "3.0.2006.2005";
            this.spreadColor.AccessibleDescription = "spreadColor, Sheet1, Row 0, Column 0, ";
            this.spreadColor.AutoClipboard = false;
            this.spreadColor.BackColor = SystemColors.Control;
            this.spreadColor.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.spreadColor.Dock = DockStyle.Fill;
            this.spreadColor.EditModePermanent = true;
            this.spreadColor.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.spreadColor.Location = new Point(0, 0);
            this.spreadColor.MoveActiveOnFocus = false;
            this.spreadColor.Name = "spreadColor";
            this.spreadColor.RightToLeft = RightToLeft.No;
            this.spreadColor.SelectionBlockOptions = ((FarPoint.Win.Spread.SelectionBlockOptions)((FarPoint.Win.Spread.SelectionBlockOptions.Cells | FarPoint.Win.Spread.SelectionBlockOptions.Rows)));
            this.spreadColor.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.spreadColor_Sheet1});
            this.spreadColor.Size = new Size(332, 106);
            this.spreadColor.TabIndex = 0;
            this.spreadColor.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.spreadColor.CellDoubleClick += new FarPoint.Win.Spread.CellClickEventHandler(this.spreadColor_CellClick);
            this.spreadColor.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.spreadColor_CellClick);
            this.spreadColor.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.spreadColor_Change);
            // 
            // spreadColor_Sheet1
            // 
            this.spreadColor_Sheet1.Reset();
            this.spreadColor_Sheet1.SheetName = "Sheet1";
            this.spreadColor_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.spreadColor_Sheet1.ColumnCount = 1;
            this.spreadColor_Sheet1.RowCount = 1;
            this.spreadColor_Sheet1.AutoCalculation = false;
            this.spreadColor_Sheet1.Cells.Get(0, 0).CellType = checkBoxCellType1;
            this.spreadColor_Sheet1.Cells.Get(0, 0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.spreadColor_Sheet1.Cells.Get(0, 0).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
            this.spreadColor_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "設定の種類";
            this.spreadColor_Sheet1.Columns.Get(0).CellType = checkBoxCellType2;
            this.spreadColor_Sheet1.Columns.Get(0).ForeColor = SystemColors.ControlText;
            this.spreadColor_Sheet1.Columns.Get(0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.spreadColor_Sheet1.Columns.Get(0).Label = "設定の種類";
            this.spreadColor_Sheet1.Columns.Get(0).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
            this.spreadColor_Sheet1.Columns.Get(0).Width = 310F;
            this.spreadColor_Sheet1.PrintInfo.ZoomFactor = 1F;
            this.spreadColor_Sheet1.Protect = false;
            this.spreadColor_Sheet1.RowHeader.Columns.Default.Resizable = false;
            this.spreadColor_Sheet1.RowHeader.Columns.Get(0).Width = 23F;
            this.spreadColor_Sheet1.RowHeader.Visible = false;
            this.spreadColor_Sheet1.Rows.Get(0).Height = 19F;
            this.spreadColor_Sheet1.SelectionBackColor = Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.spreadColor_Sheet1.SelectionStyle = FarPoint.Win.Spread.SelectionStyles.Both;
            this.spreadColor_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // panelSort
            // 
            this.panelSort.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.panelSort.Controls.Add(this.labelSort);
            this.panelSort.Controls.Add(this.radioButtonSortDesceding);
            this.panelSort.Controls.Add(this.radioButtonSortAscending);
            this.panelSort.Location = new Point(4, 168);
            this.panelSort.Name = "panelSort";
            this.panelSort.Size = new Size(592, 20);
            this.panelSort.TabIndex = 2;
            // 
            // labelSort
            // 
            this.labelSort.Location = new Point(5, 5);
            this.labelSort.Name = "labelSort";
            this.labelSort.Size = new Size(89, 12);
            this.labelSort.TabIndex = 0;
            this.labelSort.Tag = "*";
            this.labelSort.Text = "既定の並び替え";
            // 
            // radioButtonSortDesceding
            // 
            this.radioButtonSortDesceding.Location = new Point(290, 4);
            this.radioButtonSortDesceding.Name = "radioButtonSortDesceding";
            this.radioButtonSortDesceding.Size = new Size(196, 16);
            this.radioButtonSortDesceding.TabIndex = 2;
            this.radioButtonSortDesceding.Text = "降順  ( 9 → 0 の順 )";
            this.radioButtonSortDesceding.Leave += new EventHandler(this.radioButtonLeave);
            this.radioButtonSortDesceding.Enter += new EventHandler(this.radioButtonEnter);
            this.radioButtonSortDesceding.CheckedChanged += new EventHandler(this.InputComplete);
            // 
            // radioButtonSortAscending
            // 
            this.radioButtonSortAscending.Location = new Point(106, 4);
            this.radioButtonSortAscending.Name = "radioButtonSortAscending";
            this.radioButtonSortAscending.Size = new Size(156, 16);
            this.radioButtonSortAscending.TabIndex = 1;
            this.radioButtonSortAscending.Text = "昇順  ( 0 → 9 の順 )";
            this.radioButtonSortAscending.Leave += new EventHandler(this.radioButtonLeave);
            this.radioButtonSortAscending.Enter += new EventHandler(this.radioButtonEnter);
            this.radioButtonSortAscending.CheckedChanged += new EventHandler(this.InputComplete);
            // 
            // panelNowCount
            // 
            this.panelNowCount.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.panelNowCount.Controls.Add(this.inputNowCount);
            this.panelNowCount.Location = new Point(4, 121);
            this.panelNowCount.Name = "panelNowCount";
            this.panelNowCount.Size = new Size(592, 20);
            this.panelNowCount.TabIndex = 0;
            // 
            // inputNowCount
            // 
            this.inputNowCount.BackColor = SystemColors.Control;
            this.inputNowCount.Caption = "最大表示件数";
            this.inputNowCount.CaptionWidth = 100;
            this.inputNowCount.Format = "###,###";
            this.inputNowCount.InputType = UNumeric.Type.Code;
            this.inputNowCount.Location = new Point(5, 0);
            this.inputNowCount.Name = "inputNowCount";
            this.inputNowCount.Size = new Size(563, 18);
            this.inputNowCount.TabIndex = 0;
            this.inputNowCount.UnitCaption = "件  ( 0を指定すると無制限になります。 )";
            this.inputNowCount.UnitWidth = 420;
            this.inputNowCount.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.inputNowCount.InputResult += new UNumeric.InputResultEventHandler(this.InputComplete);
            // 
            // panelColSave
            // 
            this.panelColSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.panelColSave.Controls.Add(this.labelColSave);
            this.panelColSave.Controls.Add(this.radioButtonColNoSave);
            this.panelColSave.Controls.Add(this.radioButtonColSave);
            this.panelColSave.Controls.Add(this.radioButtonColDefault);
            this.panelColSave.Location = new Point(4, 193);
            this.panelColSave.Name = "panelColSave";
            this.panelColSave.Size = new Size(592, 20);
            this.panelColSave.TabIndex = 3;
            // 
            // labelColSave
            // 
            this.labelColSave.Location = new Point(5, 5);
            this.labelColSave.Name = "labelColSave";
            this.labelColSave.Size = new Size(88, 12);
            this.labelColSave.TabIndex = 0;
            this.labelColSave.Tag = "*";
            this.labelColSave.Text = "列幅の保存";
            // 
            // radioButtonColNoSave
            // 
            this.radioButtonColNoSave.Location = new Point(290, 3);
            this.radioButtonColNoSave.Name = "radioButtonColNoSave";
            this.radioButtonColNoSave.Size = new Size(276, 16);
            this.radioButtonColNoSave.TabIndex = 3;
            this.radioButtonColNoSave.Text = "保存しない （ 保存されている列幅で表示 ）";
            this.radioButtonColNoSave.Leave += new EventHandler(this.radioButtonLeave);
            this.radioButtonColNoSave.Enter += new EventHandler(this.radioButtonEnter);
            this.radioButtonColNoSave.CheckedChanged += new EventHandler(this.InputComplete);
            // 
            // radioButtonColSave
            // 
            this.radioButtonColSave.Location = new Point(201, 3);
            this.radioButtonColSave.Name = "radioButtonColSave";
            this.radioButtonColSave.Size = new Size(77, 16);
            this.radioButtonColSave.TabIndex = 2;
            this.radioButtonColSave.Text = "保存する";
            this.radioButtonColSave.Leave += new EventHandler(this.radioButtonLeave);
            this.radioButtonColSave.Enter += new EventHandler(this.radioButtonEnter);
            this.radioButtonColSave.CheckedChanged += new EventHandler(this.InputComplete);
            // 
            // radioButtonColDefault
            // 
            this.radioButtonColDefault.Location = new Point(106, 3);
            this.radioButtonColDefault.Name = "radioButtonColDefault";
            this.radioButtonColDefault.Size = new Size(84, 16);
            this.radioButtonColDefault.TabIndex = 1;
            this.radioButtonColDefault.Text = "規定の幅";
            this.radioButtonColDefault.Leave += new EventHandler(this.radioButtonLeave);
            this.radioButtonColDefault.Enter += new EventHandler(this.radioButtonEnter);
            this.radioButtonColDefault.CheckedChanged += new EventHandler(this.InputComplete);
            // 
            // panelRowSave
            // 
            this.panelRowSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.panelRowSave.Controls.Add(this.labelRowSave);
            this.panelRowSave.Controls.Add(this.radioButtonRowNoSave);
            this.panelRowSave.Controls.Add(this.radioButtonRowSave);
            this.panelRowSave.Controls.Add(this.radioButtonRowDefault);
            this.panelRowSave.Location = new Point(4, 217);
            this.panelRowSave.Name = "panelRowSave";
            this.panelRowSave.Size = new Size(592, 20);
            this.panelRowSave.TabIndex = 4;
            // 
            // labelRowSave
            // 
            this.labelRowSave.Location = new Point(5, 5);
            this.labelRowSave.Name = "labelRowSave";
            this.labelRowSave.Size = new Size(88, 12);
            this.labelRowSave.TabIndex = 0;
            this.labelRowSave.Tag = "*";
            this.labelRowSave.Text = "行高の保存";
            // 
            // radioButtonRowNoSave
            // 
            this.radioButtonRowNoSave.Location = new Point(290, 3);
            this.radioButtonRowNoSave.Name = "radioButtonRowNoSave";
            this.radioButtonRowNoSave.Size = new Size(276, 16);
            this.radioButtonRowNoSave.TabIndex = 3;
            this.radioButtonRowNoSave.Text = "保存しない （ 保存されている行高で表示 ）";
            this.radioButtonRowNoSave.Leave += new EventHandler(this.radioButtonLeave);
            this.radioButtonRowNoSave.Enter += new EventHandler(this.radioButtonEnter);
            this.radioButtonRowNoSave.CheckedChanged += new EventHandler(this.InputComplete);
            // 
            // radioButtonRowSave
            // 
            this.radioButtonRowSave.Location = new Point(201, 3);
            this.radioButtonRowSave.Name = "radioButtonRowSave";
            this.radioButtonRowSave.Size = new Size(77, 16);
            this.radioButtonRowSave.TabIndex = 2;
            this.radioButtonRowSave.Text = "保存する";
            this.radioButtonRowSave.Leave += new EventHandler(this.radioButtonLeave);
            this.radioButtonRowSave.Enter += new EventHandler(this.radioButtonEnter);
            this.radioButtonRowSave.CheckedChanged += new EventHandler(this.InputComplete);
            // 
            // radioButtonRowDefault
            // 
            this.radioButtonRowDefault.Location = new Point(106, 3);
            this.radioButtonRowDefault.Name = "radioButtonRowDefault";
            this.radioButtonRowDefault.Size = new Size(88, 16);
            this.radioButtonRowDefault.TabIndex = 1;
            this.radioButtonRowDefault.Text = "規定の高さ";
            this.radioButtonRowDefault.Leave += new EventHandler(this.radioButtonLeave);
            this.radioButtonRowDefault.Enter += new EventHandler(this.radioButtonEnter);
            this.radioButtonRowDefault.CheckedChanged += new EventHandler(this.InputComplete);
            // 
            // panelTopRow
            // 
            this.panelTopRow.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.panelTopRow.Controls.Add(this.radioButtonTopRow);
            this.panelTopRow.Controls.Add(this.radioButtonTopRowNo);
            this.panelTopRow.Controls.Add(this.labelTopRow);
            this.panelTopRow.Location = new Point(4, 240);
            this.panelTopRow.Name = "panelTopRow";
            this.panelTopRow.Size = new Size(592, 20);
            this.panelTopRow.TabIndex = 5;
            // 
            // radioButtonTopRow
            // 
            this.radioButtonTopRow.Location = new Point(240, 3);
            this.radioButtonTopRow.Name = "radioButtonTopRow";
            this.radioButtonTopRow.Size = new Size(190, 16);
            this.radioButtonTopRow.TabIndex = 2;
            this.radioButtonTopRow.Text = "表示されていた行から";
            this.radioButtonTopRow.Leave += new EventHandler(this.radioButtonLeave);
            this.radioButtonTopRow.Enter += new EventHandler(this.radioButtonEnter);
            this.radioButtonTopRow.CheckedChanged += new EventHandler(this.InputComplete);
            // 
            // radioButtonTopRowNo
            // 
            this.radioButtonTopRowNo.Location = new Point(106, 3);
            this.radioButtonTopRowNo.Name = "radioButtonTopRowNo";
            this.radioButtonTopRowNo.Size = new Size(117, 16);
            this.radioButtonTopRowNo.TabIndex = 1;
            this.radioButtonTopRowNo.Text = "常に１行目から";
            this.radioButtonTopRowNo.Leave += new EventHandler(this.radioButtonLeave);
            this.radioButtonTopRowNo.Enter += new EventHandler(this.radioButtonEnter);
            this.radioButtonTopRowNo.CheckedChanged += new EventHandler(this.InputComplete);
            // 
            // labelTopRow
            // 
            this.labelTopRow.Location = new Point(5, 5);
            this.labelTopRow.Name = "labelTopRow";
            this.labelTopRow.Size = new Size(99, 12);
            this.labelTopRow.TabIndex = 0;
            this.labelTopRow.Tag = "*";
            this.labelTopRow.Text = "再表示する時の行";
            // 
            // uStatus
            // 
            this.uStatus.DisplayDateTime = false;
            this.uStatus.Location = new Point(0, 266);
            this.uStatus.Name = "uStatus";
            this.uStatus.ShowItemToolTips = true;
            this.uStatus.Size = new Size(604, 22);
            this.uStatus.TabIndex = 6;
            this.uStatus.Text = "uStatus1";
            // 
            // CFSheet
            // 
            this.AcceptButton = this.buttonUpdate;
            this.AutoScaleBaseSize = new Size(5, 12);
            this.CancelButton = this.buttonEnd;
            this.ClientSize = new Size(604, 288);
            this.Controls.Add(this.panelTopRow);
            this.Controls.Add(this.panelRowSave);
            this.Controls.Add(this.panelColSave);
            this.Controls.Add(this.panelNowCount);
            this.Controls.Add(this.panelSort);
            this.Controls.Add(this.panelCondition);
            this.Controls.Add(this.panelFixedCol);
            this.Controls.Add(this.buttonUpdate);
            this.Controls.Add(this.buttonEnd);
            this.Controls.Add(this.uStatus);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(610, 320);
            this.Name = "CFSheet";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "設定";
            this.Load += new EventHandler(this.CFSheet_Load);
            this.FormClosed += new FormClosedEventHandler(this.CFSheet_FormClosed);
            this.panelFixedCol.ResumeLayout(false);
            this.panelCondition.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spreadColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spreadColor_Sheet1)).EndInit();
            this.panelSort.ResumeLayout(false);
            this.panelNowCount.ResumeLayout(false);
            this.panelColSave.ResumeLayout(false);
            this.panelRowSave.ResumeLayout(false);
            this.panelTopRow.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
