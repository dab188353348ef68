using System;

namespace GalviRen
{
    //*************************************************
    //* 処理経過を親フォームに知らせるイベントの引数
    //*************************************************
    public class ActionEventArgs : EventArgs
    {
        // 要求の種類
        public enum Request
        {
            Message,
            メッセージ = Message
        }

        public Request Type;
        public string Action = "";
        public string Message = "";
        public string Status = "";

        public ActionEventArgs(Request type, string action, string message, string status)
        {
            Type = type;
            Action = action;
            Message = message;
            Status = status;
        }
    }
}
