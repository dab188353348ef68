using System;

namespace GalviRen
{
    //*************************************************
    //* 入力コントロールの入力結果イベントの引数
    //*************************************************
    public class InputResultEventArgs : EventArgs
    {
        // 入力結果 (true: 正常)
        public bool Result;
        // 結果のメッセージ
        public string ResultMessage = "";
        // 入力値
        public object Value;
        // 通知もとのコントロール名
        public string ControlName = "";
        // 入力完了 (false: 入力途中の通知)
        public bool Complete = true;

        public InputResultEventArgs(bool result, string resultMessage)
        {
            Result = result;
            ResultMessage = resultMessage;
        }
        public InputResultEventArgs(bool result, string resultMessage, object value, string controlName, bool complete)
        {
            Result = result;
            ResultMessage = resultMessage;
            Value = value;
            ControlName = controlName;
            Complete = complete;
        }
    }
}
