// Replacement for GrapeCity InputMan (GrapeCity.Win.Input.Edit): a text box over TextBox with the
// members UMemo and ULabels use: colours while disabled, select-all on entry, scroll bars shown only
// when the text needs them (ScrollBarMode.Considering), plus the EditBase members.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GrapeCity.Win.Input
{
    public class Edit : EditBase
    {
        private Color _disabledForeColor = Color.Empty;
        private Color _disabledBackColor = Color.Empty;
        private bool _swapped;
        private Color _savedForeColor, _savedBackColor;
        private ScrollBars _scrollBars = ScrollBars.None;
        private ScrollBarMode _scrollBarMode = ScrollBarMode.Fixed;

        /// <summary>Select the whole text when the control is entered.</summary>
        public bool HighlightText { get; set; }
        /// <summary>Kept only: a TextBox can't draw an ellipsis.</summary>
        public EllipsisMode Ellipsis { get; set; }
        /// <summary>Kept only.</summary>
        public ControlEffect ControlEffect { get; set; }
        /// <summary>Kept only: no history list is offered.</summary>
        public bool ShowHistory { get; set; }

        /// <summary>Text colour while the control is disabled (Empty: unchanged).</summary>
        public Color DisabledForeColor
        {
            get { return _disabledForeColor; }
            set { _disabledForeColor = value; ApplyColors(); }
        }

        /// <summary>Background colour while the control is disabled (Empty: unchanged).</summary>
        public Color DisabledBackColor
        {
            get { return _disabledBackColor; }
            set { _disabledBackColor = value; ApplyColors(); }
        }

        public override Color ForeColor
        {
            get { return _swapped ? _savedForeColor : base.ForeColor; }
            set { if (_swapped) { _savedForeColor = value; ApplyColors(); } else base.ForeColor = value; }
        }

        public override Color BackColor
        {
            get { return _swapped ? _savedBackColor : base.BackColor; }
            set { if (_swapped) { _savedBackColor = value; ApplyColors(); } else base.BackColor = value; }
        }

        public ScrollBarMode ScrollBarMode
        {
            get { return _scrollBarMode; }
            set { _scrollBarMode = value; UpdateScrollBars(); }
        }

        /// <summary>The scroll bars wanted; with ScrollBarMode.Considering only those the text needs are shown.</summary>
        public new ScrollBars ScrollBars
        {
            get { return _scrollBars; }
            set { _scrollBars = value; UpdateScrollBars(); }
        }

        private void ApplyColors()
        {
            if (!Enabled)
            {
                if (!_swapped) { _savedForeColor = base.ForeColor; _savedBackColor = base.BackColor; _swapped = true; }
                base.ForeColor = _disabledForeColor.IsEmpty ? _savedForeColor : _disabledForeColor;
                base.BackColor = _disabledBackColor.IsEmpty ? _savedBackColor : _disabledBackColor;
            }
            else if (_swapped)
            {
                _swapped = false;
                base.ForeColor = _savedForeColor;
                base.BackColor = _savedBackColor;
            }
        }

        private void UpdateScrollBars()
        {
            if (Initializing) return;
            ScrollBars wanted = _scrollBars;
            if (_scrollBarMode == ScrollBarMode.Considering && Multiline)
            {
                string[] lines = Lines;
                bool vertical = lines.Length * Font.Height > ClientSize.Height;
                bool horizontal = false;
                if (!WordWrap)
                {
                    foreach (string line in lines)
                    {
                        if (TextRenderer.MeasureText(line, Font).Width > ClientSize.Width) { horizontal = true; break; }
                    }
                }
                if (!vertical) wanted &= ~ScrollBars.Vertical;
                if (!horizontal) wanted &= ~ScrollBars.Horizontal;
            }
            if (base.ScrollBars != wanted) base.ScrollBars = wanted;
        }

        protected override void OnInitialized() { UpdateScrollBars(); ApplyColors(); }

        protected override void OnEnabledChanged(EventArgs e)
        {
            ApplyColors();
            base.OnEnabledChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            UpdateScrollBars();
            base.OnTextChanged(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBars();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (HighlightText)
            {
                // After the click that gave focus has placed the caret.
                if (IsHandleCreated) BeginInvoke((MethodInvoker)SelectAll); else SelectAll();
            }
        }
    }
}
