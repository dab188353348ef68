// Replacement for GrapeCity InputMan (GrapeCity.Win.Input): the small setting objects the callers
// create in their designer code: DropDown, DateFormat, DateDisplayFormat and ShortcutCollection.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GrapeCity.Win.Input
{
    /// <summary>Drop-down button of a Date or Combo.</summary>
    public class DropDown
    {
        public DropDown(ButtonPosition position, bool enabled, Visibility visibility, FlatStyle flatStyle)
        {
            Position = position;
            Enabled = enabled;
            Visibility = visibility;
            FlatStyle = flatStyle;
        }

        public ButtonPosition Position { get; private set; }
        /// <summary>False: the drop-down can't be opened.</summary>
        public bool Enabled { get; private set; }
        public Visibility Visibility { get; private set; }
        public FlatStyle FlatStyle { get; private set; }
    }

    /// <summary>
    /// Pattern a Date uses while it is edited. Tokens: yyyy, MM, dd, HH, mm, ss, ggg (era name),
    /// ee (year of the era); other characters are literals. The callers pass "" for the two strings after
    /// the pattern: the first is shown when there is no date, the second is not used here.
    /// </summary>
    public class DateFormat
    {
        public DateFormat(string pattern, string nullText, string unused)
        {
            Pattern = pattern ?? "";
            NullText = nullText ?? "";
        }

        public string Pattern { get; private set; }
        public string NullText { get; private set; }
    }

    /// <summary>Pattern a Date shows while it doesn't have focus (same tokens as DateFormat).</summary>
    public class DateDisplayFormat : DateFormat
    {
        public DateDisplayFormat(string pattern, string nullText, string unused) : base(pattern, nullText, unused) { }
    }

    /// <summary>Keys (by name, e.g. "Enter", "F2") and the action each one runs in the control.</summary>
    public class ShortcutCollection
    {
        private readonly Dictionary<Keys, KeyActions> _map = new Dictionary<Keys, KeyActions>();

        public ShortcutCollection(string[] keys, KeyActions[] actions)
        {
            if (keys.Length != actions.Length) throw new ArgumentException("keys and actions differ in length");
            var converter = new KeysConverter();
            for (int i = 0; i < keys.Length; i++)
            {
                _map[(Keys)converter.ConvertFromInvariantString(keys[i])] = actions[i];
            }
        }

        internal bool TryGet(Keys keyData, out KeyActions action)
        {
            return _map.TryGetValue(keyData, out action);
        }

        /// <summary>Moves focus to the control after <paramref name="c"/> in tab order.</summary>
        internal static bool NextControl(Control c)
        {
            Control root = (Control)c.FindForm() ?? c.Parent;
            return root != null && root.SelectNextControl(c, true, true, true, true);
        }

        /// <summary>Shows the context menu of <paramref name="c"/> under it.</summary>
        internal static bool ShowMenu(Control c)
        {
            var at = new Point(0, c.Height);
            if (c.ContextMenuStrip != null) { c.ContextMenuStrip.Show(c, at); return true; }
            if (c.ContextMenu != null) { c.ContextMenu.Show(c, at); return true; }
            return false;
        }
    }
}
