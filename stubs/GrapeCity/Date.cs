// Replacement for GrapeCity InputMan (GrapeCity.Win.Input.Date): date/time input over a TextBox with
// parsing, as UDate uses it. The value may be empty (Value null, Number 0). While focused the text
// follows Format, otherwise DisplayFormat; what is typed is parsed field by field (digits, full-width
// too; the era as its name, its letter M/T/S/H/R or its number 1-5). F-keys etc. come from Shortcuts;
// the drop-down (button or KeyActions.PopUp) is a MonthCalendar.
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace GrapeCity.Win.Input
{
    /// <summary>A date and time held by Date.Value (a reference, so that "no date" is null).</summary>
    public sealed class DateValue
    {
        public DateValue(DateTime dateTime) { DateTime = dateTime; }
        public DateTime DateTime { get; private set; }
        public string ToString(string format) { return DateTime.ToString(format); }
        public override string ToString() { return DateTime.ToString(); }
    }

    public class Date : EditBase
    {
        // Japanese eras: name, letter, first day. Numbered 1 (明治) to 5 (令和).
        private static readonly string[] EraNames = { "明治", "大正", "昭和", "平成", "令和" };
        private const string EraLetters = "MTSHR";
        private static readonly DateTime[] EraStarts =
        {
            new DateTime(1868, 9, 8), new DateTime(1912, 7, 30), new DateTime(1926, 12, 25),
            new DateTime(1989, 1, 8), new DateTime(2019, 5, 1)
        };

        private DateTime? _value;
        private DateFormat _format;
        private DateDisplayFormat _displayFormat;
        private DropDown _dropDown;
        private Button _button;
        private bool _editing;
        private bool _showing;      // Text is being set from the value
        private bool _quiet;        // ... and only reformatted: no TextChanged

        public HighlightText HighlightText { get; set; }

        public DateFormat Format
        {
            get { return _format; }
            set { _format = value; ShowValue(true); }
        }

        public DateDisplayFormat DisplayFormat
        {
            get { return _displayFormat; }
            set { _displayFormat = value; ShowValue(true); }
        }

        public DropDown DropDown
        {
            get { return _dropDown; }
            set { _dropDown = value; UpdateButton(); }
        }

        /// <summary>The date, or null when there is none.</summary>
        public DateValue Value
        {
            get { return _value.HasValue ? new DateValue(_value.Value) : null; }
            set { SetValue(value == null ? (DateTime?)null : value.DateTime); }
        }

        /// <summary>The date as yyyyMMddHHmmss; 0 when there is none.</summary>
        public long Number
        {
            get { return _value.HasValue ? long.Parse(_value.Value.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)) : 0; }
            set
            {
                if (value == 0) { SetValue(null); return; }
                DateTime d;
                if (!DateTime.TryParseExact(value.ToString("00000000000000"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                {
                    throw new ArgumentOutOfRangeException("value", value, "not a date yyyyMMddHHmmss");
                }
                SetValue(d);
            }
        }

        private string Pattern
        {
            get
            {
                DateFormat f = _editing ? _format ?? _displayFormat : (DateFormat)_displayFormat ?? _format;
                return f != null ? f.Pattern : "yyyy/MM/dd";
            }
        }

        private void SetValue(DateTime? value)
        {
            _value = value;
            ShowValue(false);
        }

        /// <summary>Writes the value into Text with the current pattern; <paramref name="quiet"/>: no TextChanged.</summary>
        private void ShowValue(bool quiet)
        {
            if (Initializing) return;
            string text;
            if (_value.HasValue) text = FormatDate(_value.Value, Pattern);
            else text = _editing || _displayFormat == null ? "" : _displayFormat.NullText;
            _showing = true; _quiet = quiet;
            try { Text = text; }
            finally { _showing = false; _quiet = false; }
        }

        protected override void OnInitialized() { ShowValue(true); UpdateButton(); }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_showing)
            {
                DateTime? parsed;
                _value = TryParse(Text, Pattern, _value, out parsed) ? parsed : null;
            }
            if (!_quiet) base.OnTextChanged(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            _editing = true;
            ShowValue(true);
            UpdateButton();
            base.OnEnter(e);
            if (HighlightText == HighlightText.Select)
            {
                if (IsHandleCreated) BeginInvoke((MethodInvoker)SelectAll); else SelectAll();
            }
            else
            {
                SelectionStart = 0;
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            _editing = false;
            ShowValue(true);
            UpdateButton();
            base.OnLeave(e);
        }

        protected override bool DoAction(KeyActions action)
        {
            switch (action)
            {
                case KeyActions.PopUp:
                    PopUp();
                    return true;
                case KeyActions.Delete:
                    if (!ReadOnly) SetValue(null);
                    return true;
                case KeyActions.Right:
                case KeyActions.Down:
                    return NextField() || ShortcutCollection.NextControl(this);
                default:
                    return base.DoAction(action);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Overwrite goes character by character, over the literals to the next field.
            if (EditMode == EditMode.Replace && !ReadOnly && !char.IsControl(e.KeyChar))
            {
                int i = SelectionStart;
                while (i < TextLength && !IsFieldChar(Text, i)) i++;
                if (i < TextLength) Select(i, 0);
            }
            base.OnKeyPress(e);
        }

        /// <summary>Selects the field after the caret's field; false at the last one.</summary>
        private bool NextField()
        {
            string t = Text;
            int i = SelectionStart + SelectionLength;
            if (SelectionLength == 0) { while (i < t.Length && IsFieldChar(t, i)) i++; }
            while (i < t.Length && !IsFieldChar(t, i)) i++;
            if (i >= t.Length) return false;
            int end = i;
            while (end < t.Length && IsFieldChar(t, end)) end++;
            Select(i, end - i);
            return true;
        }

        private static bool IsFieldChar(string t, int i)
        {
            char c = t[i];
            if (char.IsDigit(c) || (c < 128 && char.IsLetter(c))) return true;
            foreach (string era in EraNames) { if (era.IndexOf(c) >= 0) return true; }
            return false;
        }

        /// <summary>Opens a calendar under the control; the picked day becomes the value (the time is kept).</summary>
        private void PopUp()
        {
            if (ReadOnly || !Enabled || (_dropDown != null && !_dropDown.Enabled)) return;
            var calendar = new MonthCalendar { MaxSelectionCount = 1 };
            if (_value.HasValue) calendar.SetDate(_value.Value);
            var host = new ToolStripControlHost(calendar) { Margin = Padding.Empty, Padding = Padding.Empty };
            var popup = new ToolStripDropDown { Padding = Padding.Empty };
            popup.Items.Add(host);
            calendar.DateSelected += (s, e) =>
            {
                TimeSpan time = _value.HasValue ? _value.Value.TimeOfDay : TimeSpan.Zero;
                popup.Close();
                SetValue(e.Start.Date + time);
                Focus();
            };
            popup.Closed += (s, e) => popup.Dispose();
            popup.Show(this, new Point(0, Height));
        }

        private void UpdateButton()
        {
            bool show = _dropDown != null && (_dropDown.Visibility == Visibility.Visible || _editing);
            if (show && _button == null)
            {
                _button = new Button { Dock = DockStyle.Right, Width = 16, TabStop = false, Cursor = Cursors.Default };
                _button.Paint += (s, e) =>
                {
                    int x = _button.Width / 2, y = _button.Height / 2;
                    e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) });
                };
                _button.Click += (s, e) => { Focus(); PopUp(); };
                Controls.Add(_button);
            }
            if (_button != null)
            {
                _button.Visible = show;
                if (_dropDown != null) _button.FlatStyle = _dropDown.FlatStyle;
            }
        }

        // ---- formatting and parsing --------------------------------------------------------------

        private static int EraOf(DateTime d)
        {
            for (int i = EraStarts.Length - 1; i >= 0; i--) { if (d >= EraStarts[i]) return i; }
            return 0;
        }

        /// <summary>Splits a pattern into runs of one letter (tokens) and literal characters.</summary>
        private static bool IsToken(char c) { return "yMdHmsge".IndexOf(c) >= 0; }

        internal static string FormatDate(DateTime d, string pattern)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < pattern.Length; )
            {
                char c = pattern[i];
                int n = 1;
                while (i + n < pattern.Length && pattern[i + n] == c) n++;
                if (!IsToken(c)) { sb.Append(pattern, i, n); i += n; continue; }
                int era = EraOf(d);
                switch (c)
                {
                    case 'y': sb.Append(n <= 2 ? (d.Year % 100).ToString("00") : d.Year.ToString("0000")); break;
                    case 'M': sb.Append(d.Month.ToString(n == 1 ? "0" : "00")); break;
                    case 'd': sb.Append(d.Day.ToString(n == 1 ? "0" : "00")); break;
                    case 'H': sb.Append(d.Hour.ToString(n == 1 ? "0" : "00")); break;
                    case 'm': sb.Append(d.Minute.ToString(n == 1 ? "0" : "00")); break;
                    case 's': sb.Append(d.Second.ToString(n == 1 ? "0" : "00")); break;
                    case 'g': sb.Append(n == 1 ? EraLetters[era].ToString() : EraNames[era]); break;
                    case 'e': sb.Append((d.Year - EraStarts[era].Year + 1).ToString(n == 1 ? "0" : "00")); break;
                }
                i += n;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads <paramref name="text"/> field by field in the order of <paramref name="pattern"/>.
        /// Fields the pattern lacks come from <paramref name="previous"/> (time patterns) or are 1/0.
        /// True with null when nothing was typed; false when the text is not a date.
        /// </summary>
        internal static bool TryParse(string text, string pattern, DateTime? previous, out DateTime? result)
        {
            result = null;
            int p = 0;
            var folded = new StringBuilder(text.Length);   // full-width letters and digits as ASCII
            foreach (char ch in text) folded.Append(ch >= '\uFF01' && ch <= '\uFF5E' ? (char)(ch - 0xFEE0) : ch);
            text = folded.ToString();
            bool any = false;
            for (int i = 0; i < text.Length; i++) { if (IsFieldChar(text, i)) { any = true; break; } }
            if (!any) return true;

            DateTime basis = (previous ?? DateTime.Today).Date;
            int year = -1, month = 1, day = 1, hour = 0, minute = 0, second = 0, era = -1, eraYear = -1;
            bool hasDate = false;
            for (int i = 0; i < pattern.Length; )
            {
                char c = pattern[i];
                int n = 1;
                while (i + n < pattern.Length && pattern[i + n] == c) n++;
                i += n;
                if (!IsToken(c)) continue;
                if (c == 'g')
                {
                    while (p < text.Length && !IsFieldChar(text, p)) p++;
                    if (p >= text.Length) return false;
                    era = ReadEra(text, ref p);
                    if (era < 0) return false;
                    hasDate = true;
                    continue;
                }
                while (p < text.Length && !char.IsDigit(text[p])) p++;
                int max = c == 'y' && n > 2 ? 4 : 2, value = 0, digits = 0;
                while (p < text.Length && digits < max && char.IsDigit(text[p]))
                {
                    value = value * 10 + (int)char.GetNumericValue(text[p]);
                    p++; digits++;
                }
                if (digits == 0) return false;
                switch (c)
                {
                    case 'y': year = n <= 2 ? 2000 + value : value; hasDate = true; break;
                    case 'M': month = value; hasDate = true; break;
                    case 'd': day = value; hasDate = true; break;
                    case 'H': hour = value; break;
                    case 'm': minute = value; break;
                    case 's': second = value; break;
                    case 'e': eraYear = value; hasDate = true; break;
                }
            }
            if (era >= 0) year = eraYear >= 1 ? EraStarts[era].Year + eraYear - 1 : -1;
            if (!hasDate) { year = basis.Year; month = basis.Month; day = basis.Day; }
            if (year < 1 || year > 9999 || month < 1 || month > 12 || hour > 23 || minute > 59 || second > 59) return false;
            if (day < 1 || day > DateTime.DaysInMonth(year, month)) return false;
            result = new DateTime(year, month, day, hour, minute, second);
            return true;
        }

        private static int ReadEra(string text, ref int p)
        {
            for (int e = 0; e < EraNames.Length; e++)
            {
                if (string.CompareOrdinal(text, p, EraNames[e], 0, EraNames[e].Length) == 0) { p += EraNames[e].Length; return e; }
            }
            char c = char.ToUpperInvariant(text[p]);
            int i = EraLetters.IndexOf(c);
            if (i < 0 && char.IsDigit(c)) i = (int)char.GetNumericValue(c) - 1;
            if (i < 0 || i >= EraNames.Length)
            {
                for (int e = 0; e < EraNames.Length; e++) { if (EraNames[e][0] == text[p]) { i = e; break; } }
            }
            if (i < 0 || i >= EraNames.Length) return -1;
            p++;
            return i;
        }
    }
}
