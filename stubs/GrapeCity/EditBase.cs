// Replacement for GrapeCity InputMan (GrapeCity.Win.Input): the TextBox base shared by Edit and Date.
// It carries what both use: insert/overwrite typing (EditMode), shortcut keys (Shortcuts), horizontal
// alignment (TextHAlign) and the designer's BeginInit/EndInit.
using System.ComponentModel;
using System.Windows.Forms;

namespace GrapeCity.Win.Input
{
    public abstract class EditBase : TextBox, ISupportInitialize
    {
        private AlignHorizontal _textHAlign = AlignHorizontal.Left;
        protected bool Initializing { get; private set; }

        public EditMode EditMode { get; set; }
        public ShortcutCollection Shortcuts { get; set; }
        /// <summary>Kept only: a TextBox always draws its text at the top.</summary>
        public AlignVertical TextVAlign { get; set; }

        public AlignHorizontal TextHAlign
        {
            get { return _textHAlign; }
            set
            {
                _textHAlign = value;
                TextAlign = value == AlignHorizontal.Right ? HorizontalAlignment.Right
                          : value == AlignHorizontal.Center ? HorizontalAlignment.Center
                          : HorizontalAlignment.Left;
            }
        }

        void ISupportInitialize.BeginInit() { Initializing = true; }
        void ISupportInitialize.EndInit() { Initializing = false; OnInitialized(); }

        /// <summary>Called after the designer's settings are all made.</summary>
        protected virtual void OnInitialized() { }

        /// <summary>Runs <paramref name="action"/>; false lets the key through.</summary>
        protected virtual bool DoAction(KeyActions action)
        {
            switch (action)
            {
                case KeyActions.Right:
                case KeyActions.Down:
                case KeyActions.GoToNextControl:
                    return ShortcutCollection.NextControl(this);
                case KeyActions.Menu:
                    return ShortcutCollection.ShowMenu(this);
                case KeyActions.Delete:
                    if (!ReadOnly) Text = "";
                    return true;
                default:
                    return false;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            KeyActions action;
            if (Shortcuts != null && Shortcuts.TryGet(keyData, out action) && DoAction(action)) return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Overwrite: the typed character replaces the one at the caret (not a line break).
            if (EditMode == EditMode.Replace && !ReadOnly && !char.IsControl(e.KeyChar)
                && SelectionLength == 0 && SelectionStart < TextLength
                && Text[SelectionStart] != '\r' && Text[SelectionStart] != '\n')
            {
                SelectionLength = 1;
            }
            base.OnKeyPress(e);
        }
    }
}
