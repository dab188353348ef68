using System;

namespace GalviRen
{
    //*************************************************
    //* コード一覧の選択イベントの引数
    //*************************************************
    public class InputSelectedEventArgs : EventArgs
    {
        // 選択されたコードと名称
        public int Code;
        public string Name = "";

        public InputSelectedEventArgs(int code, string name)
        {
            Code = code;
            Name = name;
        }
    }
}
