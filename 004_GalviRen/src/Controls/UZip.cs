using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Controls
{
	/// <summary>
	/// 郵便番号の入力。入力された番号の住所を LAddress から引いて SelectedAddress で通知する
	/// </summary>
	public class UZip : UText
	{
		public delegate void SelectedAddressEventHandler(object sender, SelectedAddressEventArgs e);

		[Category("Users"), Description("郵便番号から引いた住所を通知します。")]
		public event SelectedAddressEventHandler SelectedAddress;

		private Button buttonHelp;
		private bool _search = true;
		private bool _helpButton = false;

		// 引いた住所 (表示用・漢字)
		private string _address = "";
		private string _address1 = "";
		private string _address2 = "";
		private string _address3 = "";
		private string _addressx = "";
		private string _addressx1 = "";
		private string _addressx2 = "";
		private string _addressx3 = "";

		public UZip()
		{
			this.buttonHelp = new Button();
			this.buttonHelp.Text = "〒";
			this.buttonHelp.Size = new Size(22, 18);
			this.buttonHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonHelp.Visible = false;
			this.buttonHelp.TabStop = false;
			this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
			this.Controls.Add(this.buttonHelp);
			this.buttonHelp.BringToFront();
			this.inputText.ImeMode = ImeMode.Disable;
			this.TextLength = 8;
		}

		[Category("Users"), Description("住所検索ボタンを表示します。"), DefaultValue(false)]
		public bool HelpButton
		{
			get { return _helpButton; }
			set { _helpButton = buttonHelp.Visible = value; ResizeControl(); }
		}

		[Category("Users"), Description("入力確定時に住所を検索します。"), DefaultValue(true)]
		public bool Search
		{
			get { return _search; }
			set { _search = value; }
		}

		public string Address { get { return _address; } set { _address = value ?? ""; } }
		public string Address1 { get { return _address1; } set { _address1 = value ?? ""; } }
		public string Address2 { get { return _address2; } set { _address2 = value ?? ""; } }
		public string Address3 { get { return _address3; } set { _address3 = value ?? ""; } }
		public string Addressx { get { return _addressx; } set { _addressx = value ?? ""; } }
		public string Addressx1 { get { return _addressx1; } set { _addressx1 = value ?? ""; } }
		public string Addressx2 { get { return _addressx2; } set { _addressx2 = value ?? ""; } }
		public string Addressx3 { get { return _addressx3; } set { _addressx3 = value ?? ""; } }

		protected override bool Allowed(char c)
		{
			return (c >= '0' && c <= '9') || c == '-';
		}

		protected override void OnInputResult(InputResultEventArgs e)
		{
			if (e.Complete && e.Result && _search) FindAddress();
			base.OnInputResult(e);
		}

		/// <summary>
		/// 郵便番号 (ハイフンなし 7 桁) の住所を引いて通知する
		/// </summary>
		private bool FindAddress()
		{
			try
			{
				string zip = this.Text.Replace("-", "").Trim();
				if (zip.Length != 7) return false;
				LAddress lAddress = new LAddress();
				if (!lAddress.Get(zip)) return false;

				_address1 = lAddress.F.Address1;
				_address2 = lAddress.F.Address2;
				_address3 = lAddress.F.Address3;
				_address = _address1 + _address2 + _address3;
				_addressx1 = lAddress.F.AddressX1;
				_addressx2 = lAddress.F.AddressX2;
				_addressx3 = lAddress.F.AddressX3;
				_addressx = _addressx1 + _addressx2 + _addressx3;
				if (SelectedAddress != null)
				{
					SelectedAddressEventArgs args = new SelectedAddressEventArgs();
					args.Zip = zip;
					args.Address = _address;
					args.Address1 = _address1;
					args.Address2 = _address2;
					args.Address3 = _address3;
					args.Addressx = _addressx;
					args.Addressx1 = _addressx1;
					args.Addressx2 = _addressx2;
					args.Addressx3 = _addressx3;
					SelectedAddress(this, args);
				}
				return true;
			}
			catch (Exception ex)
			{
				return Bf.Errorlog(ex);
			}
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			if (!FindAddress()) SetError("郵便番号の住所が見つかりません。");
		}

		protected override void ResizeControl()
		{
			base.ResizeControl();
			if (buttonHelp == null) return;
			buttonHelp.Location = new Point(this.Width - buttonHelp.Width, 0);
			inputText.Width = Math.Max(0, this.Width - inputText.Left - (_helpButton ? buttonHelp.Width : 0));
		}
	}
}
