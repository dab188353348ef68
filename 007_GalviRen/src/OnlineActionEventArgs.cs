using System;
using System.Collections;

namespace GalviRen
{
	/// <summary>
	/// オンライン・アクションイベントの引数
	/// </summary>
	public class OnlineActionEventArgs : EventArgs
	{
		/// <summary>
		/// 呼び出し用メンバ
		/// </summary>
		public string Id;
		/// <summary>
		/// アクション
		/// </summary>
		public Type Action;
		/// <summary>
		/// ステータス
		/// </summary>
		public string Status;
		/// <summary>
		/// Length
		/// </summary>
		public long Length;
		/// <summary>
		/// 実行結果文字列
		/// </summary>
		public string Data;
		/// <summary>
		/// 実行結果配列
		/// </summary>
		public ArrayList DataArray;
		/// <summary>
		/// バイナリデータ
		/// </summary>
		public object ArrivalData;
		/// <summary>
		/// 受信データの行数
		/// </summary>
		public long Count;
		/// <summary>
		/// 案内
		/// </summary>
		public string Gaidance;
		/// <summary>
		/// 送信先アドレス
		/// </summary>
		public string SendIpAddress;
		/// <summary>
		/// 送信先ポート
		/// </summary>
		public string SendPort;
		/// <summary>
		/// 呼び出しもとにキャンセルを要求するかどうかを示す値を渡す
		/// </summary>
		public bool Cancel;
		public OnlineActionEventArgs()
		{
		}
		/// <summary>
		/// アクションの種類
		/// </summary>
		public enum Type
		{
			Initialized=1,
			Send=4,
			ReceiveWait=6,
			Receive=7,
			ReceiveEnd=8,
			Error=9,
			/// <summary>
			/// Connect and Recv101 have no initializer, so they take 10 and 11 after Error = 9;
			/// inserting a member before them shifts both. The names below are aliases that share
			/// their targets' values. A switch can use only one name per value as a case label, and
			/// ToString may return any of the aliases.
			/// </summary>
			Connect,
			Recv101,
			// 送信側の結果の名前 (SocketClient が起こすのは 送信完了 = Send, 通信エラー = Error, 受信完了 = ReceiveEnd)
			Complete = ReceiveEnd,
			CompleteArrverNormalClosed = Send,
			CompleteArrverAbnormalClosed = Error,
			SendOK = Send,
			SendNormal = Send,
			SendNomal = Send,
			SendEnd = Send,
			SendError = Error,
			SendErr = Error,
			SendTimeOut = Error,
			Recv100 = Send,
			// クライアント画面での名前 (応答の受信 = Receive, 受信完了 = ReceiveEnd)
			Cs900h = Receive,
			EndConnect = Receive,
			Strucrecive = Receive,
			ServerResponse = Receive,
			End = ReceiveEnd,
			OperationEnd = ReceiveEnd,
		}
	}
}
