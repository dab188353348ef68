// Replacement for GrapeCity InputMan (GrapeCity.Win.Input), which can't be had here: the enums
// that UCombo, UDate, UMemo and ULabels (004_GalviRen/src/Controls) use, with only the values they name
// (plus a zero default where the callers leave a setting at its start value).
namespace GrapeCity.Win.Input
{
    /// <summary>Horizontal text alignment; Edit and Date map it onto TextBox.TextAlign.</summary>
    public enum AlignHorizontal { Left, Right, Center }

    /// <summary>Vertical text alignment (kept only: a TextBox always draws text at the top).</summary>
    public enum AlignVertical { Top, Center, Bottom }

    /// <summary>Typing inserts characters or overwrites the character at the caret.</summary>
    public enum EditMode { Insert, Replace }

    /// <summary>Date: whether the whole text is selected when the control is entered.</summary>
    public enum HighlightText { None, Select }

    /// <summary>Edit: ellipsis for text that doesn't fit (kept only: a TextBox can't draw it).</summary>
    public enum EllipsisMode { None, Character }

    /// <summary>Edit: Fixed shows the scroll bars ScrollBars names; Considering shows them only when the text needs them.</summary>
    public enum ScrollBarMode { Fixed, Considering }

    /// <summary>Edit: visual effect setting (kept only).</summary>
    public enum ControlEffect { None, Exclusive }

    /// <summary>What a key in a ShortcutCollection does.</summary>
    public enum KeyActions
    {
        /// <summary>Move on: to the next field of a Date, from its last field (or in an Edit) to the next control.</summary>
        Right,
        /// <summary>Move on: a Combo has one field, so to the next control.</summary>
        Down,
        /// <summary>Open the drop-down (Date: a calendar; Combo: the list).</summary>
        PopUp,
        /// <summary>Show the control's context menu.</summary>
        Menu,
        /// <summary>Move focus to the next control in tab order.</summary>
        GoToNextControl,
        /// <summary>Clear the value (Edit: the text; Date: no date; Combo: no selection).</summary>
        Delete
    }

    /// <summary>Combo.FindObject: which member of the ComboItems is compared.</summary>
    public enum TargetMember { Value }

    /// <summary>Side of the drop-down button.</summary>
    public enum ButtonPosition { Right }

    /// <summary>When the drop-down button of a Date is shown: Auto while the control has focus, Visible always.</summary>
    public enum Visibility { Auto, Visible }
}
