using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GalviRen.Common;
using GalviRen.Controls;
using GalviRen.Data;

namespace GalviRen
{
	/// <summary>
	/// コード一覧 (UButtonX のボタンの下に出す選択リスト)
	/// </summary>
	public class CFCodeList2 : Form
	{
		public delegate void InputSelectedEventHandler(object sender, InputSelectedEventArgs e);

		/// <summary>
		/// 選ばれたコードを通知します (一覧を閉じると登録は外れる)
		/// </summary>
		public event InputSelectedEventHandler InputSelected;

		/// <summary>
		/// 一覧の種類
		/// </summary>
		public enum Type
		{
			Codebook,
			Company,
			Goods,
			Manual,
			Shop,
			ShopCode,
			User
		}

		private static CFCodeList2 _single = null;

		/// <summary>
		/// 共用のインスタンス
		/// </summary>
		public static CFCodeList2 Single
		{
			get
			{
				if (_single == null || _single.IsDisposed) _single = new CFCodeList2();
				return _single;
			}
		}

		public bool Multi = false;		// 複数選択
		public int X = 0;				// 表示位置 (スクリーン座標)
		public int Y = 0;

		private ListBox listCode;
		private int _maxRow = 0;
		private List<InputSelectedEventArgs> _items = new List<InputSelectedEventArgs>();

		public CFCodeList2()
		{
			this.listCode = new ListBox();
			this.listCode.Name = "listCode";
			this.listCode.Dock = DockStyle.Fill;
			this.listCode.IntegralHeight = false;
			this.listCode.DrawMode = DrawMode.OwnerDrawFixed;
			this.listCode.ItemHeight = 24;
			this.listCode.DrawItem += new DrawItemEventHandler(this.listCode_DrawItem);
			this.listCode.MouseClick += new MouseEventHandler(this.listCode_MouseClick);
			this.listCode.KeyDown += new KeyEventHandler(this.listCode_KeyDown);
			this.Controls.Add(this.listCode);

			this.Font = new Font(Global.DefaultFontName, Global.DefaultFontSize);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.KeyPreview = true;
			this.Deactivate += new EventHandler(this.CFCodeList2_Deactivate);
		}

		/// <summary>
		/// 一度に表示する行数 (0 は 10 行)
		/// </summary>
		public void SetMaxRow(int maxRow)
		{
			_maxRow = maxRow;
		}

		/// <summary>
		/// 一覧を表示 (items があればそれを、なければ type のマスターを並べる)
		/// </summary>
		public void Start(int width, Type type, short key1, int code, UButtonX.ItemStruct[] items)
		{
			try
			{
				_items.Clear();
				this.listCode.Items.Clear();
				this.listCode.SelectionMode = this.Multi ? SelectionMode.MultiExtended : SelectionMode.One;
				if (items != null && items.Length > 0)
				{
					foreach (UButtonX.ItemStruct item in items) Add(item.Code, item.Text, item.Color);
				}
				else
				{
					LoadMaster(type, key1);
				}
				for (int i = 0; i < _items.Count; i++)
				{
					if (_items[i].Code == code) { this.listCode.SelectedIndex = i; break; }
				}

				int rows = Math.Max(1, Math.Min(_items.Count, _maxRow > 0 ? _maxRow : 10));
				this.Location = new Point(this.X, this.Y);
				this.ClientSize = new Size(Math.Max(width, 120), rows * this.listCode.ItemHeight + 4);
				this.ShowDialog();
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
			finally
			{
				this.InputSelected = null;
			}
		}

		private void Add(int code, string name, string color)
		{
			InputSelectedEventArgs item = new InputSelectedEventArgs(code, name ?? "");
			_items.Add(item);
			this.listCode.Items.Add(color ?? "");
		}

		/// <summary>
		/// マスター (メモリテーブル) から一覧を作る。入力停止・削除済みは出さない
		/// </summary>
		private void LoadMaster(Type type, short key1)
		{
			short company = Global.Company;
			switch (type)
			{
				case Type.Codebook:
					for (int i = 0; LCodebook.ArrayList != null && i < LCodebook.ArrayIndex; i++)
					{
						LCodebook.StructLCodebook f = LCodebook.ArrayList[i];
						if (f.Company == company && f.Key1 == key1 && f.Recid == 0 && f.InputStop == 0) Add(f.Key2, f.Name, f.Color);
					}
					break;
				case Type.ShopCode:
					for (int i = 0; LShopCode.ArrayList != null && i < LShopCode.ArrayIndex; i++)
					{
						LShopCode.StructLShopCode f = LShopCode.ArrayList[i];
						if (f.Company == company && f.Shop == Global.Shop && f.Key1 == key1 && f.Recid == 0 && f.InputStop == 0) Add(f.Key2, f.Name, f.Color);
					}
					break;
				case Type.Company:
					for (int i = 0; LCompany.ArrayList != null && i < LCompany.ArrayIndex; i++)
					{
						LCompany.StructLCompany f = LCompany.ArrayList[i];
						if (f.Recid == 0 && f.InputStop == 0) Add(f.Company, f.CompanyName, f.Color);
					}
					break;
				case Type.Shop:
					for (int i = 0; LShop.ArrayList != null && i < LShop.ArrayIndex; i++)
					{
						LShop.StructLShop f = LShop.ArrayList[i];
						if (f.Company == company && f.Recid == 0 && f.InputStop == 0) Add(f.Shop, f.ShopName, f.Color);
					}
					break;
				case Type.Goods:
					for (int i = 0; LGoods.ArrayList != null && i < LGoods.ArrayIndex; i++)
					{
						LGoods.StructLGoods f = LGoods.ArrayList[i];
						if (f.Company == company && f.Recid == 0 && f.InputStop == 0) Add(f.Goods, f.GoodsName, f.Color);
					}
					break;
				case Type.User:
					for (int i = 0; LUser.ArrayList != null && i < LUser.ArrayIndex; i++)
					{
						LUser.StructLUser f = LUser.ArrayList[i];
						if (f.Recid == 0 && f.InputStop == 0) Add(f.User, f.Name, f.Color);
					}
					break;
			}
		}

		/// <summary>
		/// 選ばれた行を通知して閉じる
		/// </summary>
		private void SelectItem()
		{
			List<InputSelectedEventArgs> selected = new List<InputSelectedEventArgs>();
			foreach (int i in this.listCode.SelectedIndices) selected.Add(_items[i]);
			this.DialogResult = DialogResult.OK;
			foreach (InputSelectedEventArgs item in selected)
			{
				if (InputSelected != null) InputSelected(this, item);
			}
		}

		private void listCode_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= _items.Count) return;
			e.DrawBackground();
			Color color = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : Bf.SetForeColor((string)this.listCode.Items[e.Index]);
			TextRenderer.DrawText(e.Graphics, _items[e.Index].Name, e.Font, e.Bounds, color, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
			e.DrawFocusRectangle();
		}

		private void listCode_MouseClick(object sender, MouseEventArgs e)
		{
			if (!this.Multi && this.listCode.IndexFromPoint(e.Location) >= 0) SelectItem();
		}

		private void listCode_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && this.listCode.SelectedIndex >= 0) SelectItem();
			if (e.KeyCode == Keys.Escape) this.DialogResult = DialogResult.Cancel;
		}

		private void CFCodeList2_Deactivate(object sender, EventArgs e)
		{
			if (this.Visible && this.DialogResult == DialogResult.None) this.DialogResult = DialogResult.Cancel;
		}
	}
}
