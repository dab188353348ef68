// Replacement for GrapeCity InputMan (GrapeCity.Win.Input.Combo and ComboItem): a drop-down list over
// ComboBox, as UCombo uses it. The items are ComboItems (shown text Content, key Value, own colour);
// hidden items take no room in the list and disabled ones are grey; the user can't select either
// (nor anything when ReadOnly), while code can select any item through SelectedIndex, Value or FindObject.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GrapeCity.Win.Input
{
    public class ComboItem
    {
        public ComboItem() { Enabled = true; Visible = true; ForeColor = Color.Empty; }

        /// <summary>Text shown in the list.</summary>
        public string Content { get; set; }
        public string Description { get; set; }
        /// <summary>Key of the item (FindObject, Combo.Value).</summary>
        public object Value { get; set; }
        /// <summary>Text colour (Empty: the Combo's).</summary>
        public Color ForeColor { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }

        public override string ToString() { return Content ?? ""; }
    }

    public class Combo : ComboBox, ISupportInitialize
    {
        private int _byCode;        // > 0: the selection is being set by code
        private bool _quiet;        // a refused user selection is being undone
        private int _last = -1;     // selection before the current change

        public Combo()
        {
            DrawMode = DrawMode.OwnerDrawVariable;
        }

        /// <summary>The user can't change the selection.</summary>
        public bool ReadOnly { get; set; }
        /// <summary>Open the list when the control is entered.</summary>
        public bool AutoDropDown { get; set; }
        /// <summary>Widen the list to its widest item when it opens.</summary>
        public bool DropDownAutoSize { get; set; }
        /// <summary>Drop-down settings (Enabled false: KeyActions.PopUp does nothing).</summary>
        public new DropDown DropDown { get; set; }
        public ShortcutCollection Shortcuts { get; set; }
        /// <summary>Kept only: a ComboBox centres its text.</summary>
        public AlignVertical TextVAlign { get; set; }

        /// <summary>Selected index set by code: any item may be selected.</summary>
        public new int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set
            {
                _byCode++;
                try { base.SelectedIndex = value; }
                finally { _byCode--; }
                _last = base.SelectedIndex;
            }
        }

        /// <summary>Value of the selected item (null: none); setting it selects the first item with that value.</summary>
        public object Value
        {
            get { var item = SelectedItem as ComboItem; return item != null ? item.Value : null; }
            set { SelectedIndex = FindObject(value, -1, TargetMember.Value); }
        }

        /// <summary>Index of the first item after <paramref name="startIndex"/> whose member equals <paramref name="value"/>; -1 if none.</summary>
        public int FindObject(object value, int startIndex, TargetMember target)
        {
            for (int i = Math.Max(startIndex + 1, 0); i < Items.Count; i++)
            {
                var item = Items[i] as ComboItem;
                if (item != null && SameValue(item.Value, value)) return i;
            }
            return -1;
        }

        private static bool SameValue(object a, object b)
        {
            if (Equals(a, b)) return true;
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDecimal(a) == Convert.ToDecimal(b);
            return false;
        }

        private static bool IsNumber(object o)
        {
            return o is byte || o is sbyte || o is short || o is ushort || o is int || o is uint
                || o is long || o is ulong || o is float || o is double || o is decimal;
        }

        private bool Selectable(int index)
        {
            var item = Items[index] as ComboItem;
            return item == null || (item.Visible && item.Enabled);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            int index = base.SelectedIndex;
            if (_byCode == 0 && index >= 0 && (ReadOnly || !Selectable(index)))
            {
                // Refused: go on past unselectable items in the direction moved, or stay.
                int to = _last;
                if (!ReadOnly)
                {
                    int step = index > _last ? 1 : -1;
                    for (int j = index; j >= 0 && j < Items.Count; j += step)
                    {
                        if (Selectable(j)) { to = j; break; }
                    }
                }
                _quiet = to == _last;
                _byCode++;
                try { base.SelectedIndex = to; }
                finally { _byCode--; _quiet = false; }
                return;
            }
            _last = index;
            if (!_quiet) base.OnSelectedIndexChanged(e);
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            var item = e.Index >= 0 && e.Index < Items.Count ? Items[e.Index] as ComboItem : null;
            e.ItemHeight = item != null && !item.Visible ? 0 : ItemHeight;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= Items.Count || e.Bounds.Height <= 0) return;
            var item = Items[e.Index] as ComboItem;
            Color color;
            if (item != null && !item.Enabled) color = SystemColors.GrayText;
            else if ((e.State & DrawItemState.Selected) != 0) color = SystemColors.HighlightText;
            else if (item != null && !item.ForeColor.IsEmpty) color = item.ForeColor;
            else color = ForeColor;
            TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font ?? Font, e.Bounds, color,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);
            e.DrawFocusRectangle();
        }

        protected override void OnDropDown(EventArgs e)
        {
            if (ReadOnly && IsHandleCreated) { BeginInvoke((MethodInvoker)(() => DroppedDown = false)); }
            if (DropDownAutoSize)
            {
                int width = DropDownWidth;
                foreach (object o in Items)
                {
                    width = Math.Max(width, TextRenderer.MeasureText(GetItemText(o), Font).Width + SystemInformation.VerticalScrollBarWidth + 8);
                }
                DropDownWidth = width;
            }
            base.OnDropDown(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (AutoDropDown && !ReadOnly && Items.Count > 0 && IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)(() => { if (Focused) DroppedDown = true; }));
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            KeyActions action;
            if (Shortcuts != null && Shortcuts.TryGet(keyData, out action))
            {
                switch (action)
                {
                    case KeyActions.Delete:
                        if (!ReadOnly) base.SelectedIndex = -1;
                        return true;
                    case KeyActions.PopUp:
                        if (!ReadOnly && (DropDown == null || DropDown.Enabled)) DroppedDown = true;
                        return true;
                    case KeyActions.Menu:
                        if (ShortcutCollection.ShowMenu(this)) return true;
                        break;
                    default:
                        if (ShortcutCollection.NextControl(this)) return true;
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        void ISupportInitialize.BeginInit() { BeginUpdate(); }
        void ISupportInitialize.EndInit() { EndUpdate(); }
    }
}
