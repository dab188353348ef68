namespace GalviRen.Controls
{
	/// <summary>
	/// 詳細選択 (CFSelect) の条件
	/// </summary>
	public class USelect
	{
		/// <summary>
		/// 選択条件 (Mode 0: 全て 1: 個別選択 2: 範囲)
		/// </summary>
		public struct DataStruct
		{
			public short Mode;
			public short NotSelect;		// 1: 選択したもの以外
			public short From;
			public string FromName;
			public short To;
			public string ToName;
			public short[] Select;
			public string[] SelectName;
			public short SelectCount;
		}
	}
}
