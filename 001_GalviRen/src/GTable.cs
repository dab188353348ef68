using System;
using System.Drawing;
using System.Windows.Forms;
using GalviRen.Data;

namespace GalviRen
{
    //*************************************************
    //* テーブル (ITable の一卓) のボタン
    //*   卓名と使用中の座席を表示し、クリックで選択イベントを上げる
    //*************************************************
    public class GTable : Control
    {
        public ITable Table = new ITable();
        public int Request = 0;

        public event EventHandler<TableBeforeSelectedEventArgs> TableBeforeSelected;
        public event EventHandler<TableSelectedEventArgs> TableSelected;

        public GTable()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        // ITable の一卓を表示する
        public void SetData(ITable.StructITable fields)
        {
            this.Table.F = fields;
            this.SetBounds(fields.X, fields.Y, fields.Width > 0 ? fields.Width : 80, fields.Height > 0 ? fields.Height : 60);
            this.BackColor = fields.CaptionBackColor != null && fields.CaptionBackColor != "" ? Color.FromName(fields.CaptionBackColor) : SystemColors.Control;
            this.ForeColor = fields.CaptionForeColor != null && fields.CaptionForeColor != "" ? Color.FromName(fields.CaptionForeColor) : SystemColors.ControlText;
            this.Text = (fields.TableName != null && fields.TableName != "") ? fields.TableName : fields.TableNo.ToString();
            this.Invalidate();
        }

        // 使用中の座席 (例 "1-3,5")
        public string SeatText
        {
            get { return this.Table.F.SeatUsing == null ? "" : new TableHandle().GetTable(this.Table.GetSeat()); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = this.ClientRectangle;
            r.Width--; r.Height--;
            e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
            TextRenderer.DrawText(e.Graphics, this.Text + (this.SeatText == "" ? "" : "\n(" + this.SeatText + ")"), this.Font, this.ClientRectangle, this.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            TableBeforeSelectedEventArgs before = new TableBeforeSelectedEventArgs(this.Request, this.Table, this, false);
            if (TableBeforeSelected != null) TableBeforeSelected(this, before);
            if (before.Cancel) return;
            if (TableSelected != null) TableSelected(this, new TableSelectedEventArgs(this.Request, this.Table, this, this.Left, this.Top));
        }
    }
}
