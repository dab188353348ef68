namespace GalviRen.Controls
{
	/// <summary>
	/// コード選択 (UCombo と同じ。InputType でコードブック・会社・店舗などの一覧を出す)
	/// </summary>
	public class UCode : UCombo
	{
	}
}
