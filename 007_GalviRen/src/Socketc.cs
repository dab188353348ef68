using System;
using System.Text;
using System.Net.Sockets;
using System.Collections;

namespace GalviRen
{
	/// <summary>
	///ソケットデータクラス
	/// </summary>
	public class Socketc
	{
		/// <summary>
		/// レスポンスデータは不定なため、受信データ格納用にバッファを使用する。
		/// </summary>
		public const int BufferSize = 65534;
		/// <summary>
		/// 受信データ(バッファ)
		/// </summary>
		public byte[] Buffer = new byte[Socketc.BufferSize];
		/// <summary>
		/// 受信データ(作業用)
		/// </summary>
		public StringBuilder ReceiveData = new StringBuilder("");
		/// <summary>
		/// 受信データ(配列)
		/// </summary>
		public ArrayList ReceiveArray;
		/// <summary>
		/// 受信データ(バイナリ)
		/// </summary>
		public byte[] ReceiveBinaryData;
		/// <summary>
		/// 受信データ(ヘッダー部)
		/// </summary>
		public byte[] ReceiveBinaryText;
		/// <summary>
		/// 作業用ソケット
		/// </summary>
		public Socket WorkSockets = null;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Socketc()
		{
		}
	}
}
