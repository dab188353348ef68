using System.Windows.Forms;

namespace GalviRen
{
    //*************************************************
    //* テーブルのコントロール (TableSelectedEventArgs / TableBeforeSelectedEventArgs の GTable 欄の型)
    //*************************************************
    public class GTable : Control
    {
    }
}
