namespace GalviRen
{
	/// <summary>
	/// クライアント通信の定数
	/// </summary>
	public static class Constants
	{
		// 電文の項目区切り (Global.SplitChar と同じ)
		public const char fieldSeparator = '\t';

		/// <summary>
		/// 処理結果区分 (Baseh.ResultType)
		/// </summary>
		public static class DataProcessingResultType
		{
			// システムエラー (サーバーの SetResult と同じ "S")
			public const string ProgramError = "S";
		}
	}
}
