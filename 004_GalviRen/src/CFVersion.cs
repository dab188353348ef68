using System;
using System.Drawing;
using System.Windows.Forms;
using GalviRen.Common;
using GalviRen.Forms;
using GalviRen.Controls;

namespace GalviRen
{
	public class CFVersion : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared instance behind Single; it is null until first use and is replaced whenever the
		/// previous form has been disposed.
		/// </summary>
		private static CFVersion instanceField;

		/// <summary> 必要なデザイナ変数です。</summary>
		private System.Windows.Forms.Label labelCopyRight;
		private System.Windows.Forms.Label labelOperatingSystem;
		private System.Windows.Forms.Label labelSystemVersion;
		private System.Windows.Forms.Label labelLoginUserx;
		private System.Windows.Forms.Label labelComputerNamex;
		private System.Windows.Forms.Label labelWriter;
		private System.Windows.Forms.Label labelLoginUser;
		private System.Windows.Forms.Label labelComputerName;
		private System.Windows.Forms.Label labelSystemName;
		private System.Windows.Forms.Label labelUser;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelUserName;
		private GalviRen.Controls.UButton buttonEnd;
		private System.Windows.Forms.PictureBox pictureLogo;
		private Uc _uc = new Uc();
		private System.ComponentModel.Container components = null;

		#region シングルトン
		//*************************************************************************************************************************
		// シングルトンパターン
		//*************************************************************************************************************************
		private CFVersion()
		{
            InitializeComponent();
            try
            {
				_uc.Setup(this, true);				//Setupはここ

                _uc.Initialize(this);					// Defautの指定
				
				labelSystemName.Text				=Global.SystemName;
				// The same UserName setting feeds both the header label and the large name label;
				// an absent setting yields an empty string.
				labelUser.Text						=Forms.Login.SSetting.Get(Global.Company,"Setting","Common","UserName","");
				labelUserName.Text					=Forms.Login.SSetting.Get(Global.Company,"Setting","Common","UserName","");
				labelSystemVersion.Text				="Version "+System.Windows.Forms.Application.ProductVersion;
				labelCopyRight.Text					="CopyRight(c) "+Forms.Login.SSetting.Get(Global.Company,"Setting","Common","CopyRight","");
				// Falls back to "Windows2000/XP" when no OperatingSystem setting is stored.
				labelOperatingSystem.Text			=Forms.Login.SSetting.Get(Global.Company,"Setting","Common","OperatingSystem","Windows2000/XP");
				labelLoginUser.Text					=System.Windows.Forms.SystemInformation.UserName;
				labelComputerName.Text				=System.Windows.Forms.SystemInformation.ComputerName;
				
				// Rebuilds the title from the system name just assigned, replacing the designer's
				// fixed title.
				Text								=labelSystemName.Text+" バージョン情報";
			
				// Runs the leave handlers once so both header labels start in their Global "leave"
				// colours instead of the designer colours.
				SystemMouseLeave(this, new EventArgs());
				HeaderMouseLeave(this, new EventArgs());

			}
			catch(Exception ex)
			{
				// Any failure is only logged, so the form is still created and shows designer
				// defaults for labels not yet assigned.
				Bf.Errorlog(ex);
			}
		}

		//*************************************************************************************************************************
		//プロパティ
		//*************************************************************************************************************************
		public static CFVersion Single
		{
			get
			{
				// Single does not show the form; the caller must show a new instance, while an
				// existing live one is only brought to the front.
				if ( ( instanceField == null ) || ( instanceField.IsDisposed == true ) )
				{
					instanceField = new CFVersion();
				}
				else
				{
					instanceField.Activate();
				}
				return instanceField;
			}
		}
		#endregion

		private void buttonEnd_Click(object sender, System.EventArgs e)					//抜ける
		{
			try
			{
				buttonEnd.Visible=false;
				this.Close();
				buttonEnd.Visible=true;
			}
			catch(Exception ex)
			{
				// Errors from closing are reported in a message box over this form rather than
				// thrown.
				UForm.MessageError(this,ex);																				//エラーメッセージを表示する。
			}
		}
		private void HeaderMouseEnter(object sender, System.EventArgs e)	
		{
			labelUser.BackColor	=Global.UserMouseEnter;
			labelUser.ForeColor	=Global.UserForeColor;
		}
		private void HeaderMouseLeave(object sender, System.EventArgs e)	
		{
			// Only the back colour is reset here, so the fore colour set on enter stays in place.
			labelUser.BackColor	=Global.UserMouseLeave;
		}
		private void SystemMouseEnter(object sender, System.EventArgs e)	
		{
			labelSystemName.BackColor	=Global.SystemMouseEnter;
			labelSystemName.ForeColor	=Global.SystemForeColor;
		}
		private void SystemMouseLeave(object sender, System.EventArgs e)	
		{
			labelSystemName.BackColor	=Global.SystemMouseLeave;
			labelSystemName.ForeColor	=Global.SystemForeColor;
		}
		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components stays null unless the designer adds components, so the check avoids a
			// null dereference.
			if( disposing && components != null )
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}
		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFVersion));
			this.labelCopyRight = new System.Windows.Forms.Label();
			this.labelOperatingSystem = new System.Windows.Forms.Label();
			this.labelSystemVersion = new System.Windows.Forms.Label();
			this.labelLoginUserx = new System.Windows.Forms.Label();
			this.labelComputerNamex = new System.Windows.Forms.Label();
			this.labelWriter = new System.Windows.Forms.Label();
			this.buttonEnd = new GalviRen.Controls.UButton();
			this.labelLoginUser = new System.Windows.Forms.Label();
			this.labelComputerName = new System.Windows.Forms.Label();
			this.labelSystemName = new System.Windows.Forms.Label();
			this.labelUser = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.labelUserName = new System.Windows.Forms.Label();
			this.pictureLogo = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// labelCopyRight
			// 
			this.labelCopyRight.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.labelCopyRight.ForeColor = System.Drawing.Color.RoyalBlue;
			this.labelCopyRight.Location = new System.Drawing.Point(4, 256);
			this.labelCopyRight.Name = "labelCopyRight";
			this.labelCopyRight.Size = new System.Drawing.Size(332, 20);
			this.labelCopyRight.TabIndex = 22;
			this.labelCopyRight.Tag = "*";
			this.labelCopyRight.Text = "CopyRight(c) 山本　太郎";
			this.labelCopyRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelOperatingSystem
			// 
			this.labelOperatingSystem.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.labelOperatingSystem.ForeColor = System.Drawing.Color.BlueViolet;
			this.labelOperatingSystem.Location = new System.Drawing.Point(108, 184);
			this.labelOperatingSystem.Name = "labelOperatingSystem";
			this.labelOperatingSystem.Size = new System.Drawing.Size(328, 12);
			this.labelOperatingSystem.TabIndex = 20;
			this.labelOperatingSystem.Tag = "*";
			this.labelOperatingSystem.Text = "WindowsXP Pro SP3 / Vista SP1";
			this.labelOperatingSystem.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelSystemVersion
			// 
			this.labelSystemVersion.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.labelSystemVersion.ForeColor = System.Drawing.Color.Blue;
			this.labelSystemVersion.Location = new System.Drawing.Point(0, 36);
			this.labelSystemVersion.Name = "labelSystemVersion";
			this.labelSystemVersion.Size = new System.Drawing.Size(120, 12);
			this.labelSystemVersion.TabIndex = 19;
			this.labelSystemVersion.Tag = "*";
			this.labelSystemVersion.Text = "Version 1.0.0";
			this.labelSystemVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelLoginUserx
			// 
			this.labelLoginUserx.Location = new System.Drawing.Point(188, 109);
			this.labelLoginUserx.Name = "labelLoginUserx";
			this.labelLoginUserx.Size = new System.Drawing.Size(74, 16);
			this.labelLoginUserx.TabIndex = 23;
			this.labelLoginUserx.Tag = "*";
			this.labelLoginUserx.Text = "ユーザ名";
			// 
			// labelComputerNamex
			// 
			this.labelComputerNamex.Location = new System.Drawing.Point(188, 140);
			this.labelComputerNamex.Name = "labelComputerNamex";
			this.labelComputerNamex.Size = new System.Drawing.Size(76, 16);
			this.labelComputerNamex.TabIndex = 24;
			this.labelComputerNamex.Tag = "*";
			this.labelComputerNamex.Text = "コンピュータ名";
			// 
			// labelWriter
			// 
			this.labelWriter.Location = new System.Drawing.Point(8, 204);
			this.labelWriter.Name = "labelWriter";
			this.labelWriter.Size = new System.Drawing.Size(461, 38);
			this.labelWriter.TabIndex = 25;
			this.labelWriter.Tag = "*";
			this.labelWriter.Text = "このプログラムは著作権法および国際条約により保護されています。このプログラムの全部又は一部を無断で複製または配布を行うと著作" +
				"権の侵害となりますのでご注意下さい。";
			// 
			// buttonEnd
			// 
			this.buttonEnd.AutoChange = true;
			this.buttonEnd.ButtonColor = GalviRen.Controls.UButton.ButtonType.RoyalBlue;
			this.buttonEnd.ButtonStyle = GalviRen.Controls.UButton.ButtonStyles.Gradation;
			this.buttonEnd.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonEnd.ForeColor = System.Drawing.Color.White;
			this.buttonEnd.Gaidance = "このフォームを閉じます。";
			this.buttonEnd.Location = new System.Drawing.Point(364, 248);
			this.buttonEnd.Name = "buttonEnd";
			this.buttonEnd.Size = new System.Drawing.Size(104, 34);
			this.buttonEnd.TabIndex = 26;
			this.buttonEnd.Text = "OK";
			this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
			// 
			// labelLoginUser
			// 
			this.labelLoginUser.AutoEllipsis = true;
			this.labelLoginUser.Location = new System.Drawing.Point(268, 108);
			this.labelLoginUser.Name = "labelLoginUser";
			this.labelLoginUser.Size = new System.Drawing.Size(180, 18);
			this.labelLoginUser.TabIndex = 27;
			this.labelLoginUser.Text = "1";
			this.labelLoginUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelComputerName
			// 
			this.labelComputerName.AutoEllipsis = true;
			this.labelComputerName.Location = new System.Drawing.Point(268, 140);
			this.labelComputerName.Name = "labelComputerName";
			this.labelComputerName.Size = new System.Drawing.Size(180, 18);
			this.labelComputerName.TabIndex = 28;
			this.labelComputerName.Text = "1";
			this.labelComputerName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSystemName
			// 
			this.labelSystemName.BackColor = System.Drawing.Color.Silver;
			this.labelSystemName.Font = new System.Drawing.Font("Broadway", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSystemName.ForeColor = System.Drawing.Color.White;
			this.labelSystemName.Location = new System.Drawing.Point(0, 0);
			this.labelSystemName.Name = "labelSystemName";
			this.labelSystemName.Size = new System.Drawing.Size(116, 32);
			this.labelSystemName.TabIndex = 40;
			this.labelSystemName.Tag = "*";
			this.labelSystemName.Text = "RALNONO.Net";
			this.labelSystemName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelSystemName.MouseLeave += new System.EventHandler(this.SystemMouseLeave);
			this.labelSystemName.MouseEnter += new System.EventHandler(this.SystemMouseEnter);
			// 
			// labelUser
			// 
			this.labelUser.BackColor = System.Drawing.Color.DarkSlateBlue;
			this.labelUser.Font = new System.Drawing.Font("HGPｺﾞｼｯｸE", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.labelUser.ForeColor = System.Drawing.Color.White;
			this.labelUser.Location = new System.Drawing.Point(116, 0);
			this.labelUser.Name = "labelUser";
			this.labelUser.Size = new System.Drawing.Size(360, 32);
			this.labelUser.TabIndex = 39;
			this.labelUser.Tag = "*";
			this.labelUser.Text = "お客様名";
			this.labelUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelUser.MouseLeave += new System.EventHandler(this.HeaderMouseLeave);
			this.labelUser.MouseEnter += new System.EventHandler(this.HeaderMouseEnter);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label1.ForeColor = System.Drawing.Color.Red;
			this.label1.Location = new System.Drawing.Point(190, 663);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(1, 1);
			this.label1.TabIndex = 44;
			this.label1.Tag = "*";
			this.label1.Text = "著作 2006/06/27 山本　太郎(S00/00/00生) 000-000-0000 東京都サンプル区サンプル町1-1-1 ";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.Visible = false;
			// 
			// labelUserName
			// 
			this.labelUserName.Font = new System.Drawing.Font("HGP創英角ﾎﾟｯﾌﾟ体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.labelUserName.ForeColor = System.Drawing.Color.MediumPurple;
			this.labelUserName.Location = new System.Drawing.Point(8, 60);
			this.labelUserName.Name = "labelUserName";
			this.labelUserName.Size = new System.Drawing.Size(408, 24);
			this.labelUserName.TabIndex = 46;
			this.labelUserName.Tag = "*";
			this.labelUserName.Text = "テストファイナンス株式会社";
			// 
			// pictureLogo
			// 
			this.pictureLogo.BackColor = System.Drawing.Color.White;
			this.pictureLogo.Image = ((System.Drawing.Image)(resources.GetObject("pictureLogo.Image")));
			this.pictureLogo.Location = new System.Drawing.Point(8, 84);
			this.pictureLogo.Name = "pictureLogo";
			this.pictureLogo.Size = new System.Drawing.Size(92, 116);
			this.pictureLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureLogo.TabIndex = 47;
			this.pictureLogo.TabStop = false;
			// 
			// CFVersion
			// 
			this.AcceptButton = this.buttonEnd;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.buttonEnd;
			this.ClientSize = new System.Drawing.Size(474, 288);
			this.Controls.Add(this.pictureLogo);
			this.Controls.Add(this.labelUserName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelSystemName);
			this.Controls.Add(this.labelUser);
			this.Controls.Add(this.labelComputerName);
			this.Controls.Add(this.labelLoginUser);
			this.Controls.Add(this.buttonEnd);
			this.Controls.Add(this.labelWriter);
			this.Controls.Add(this.labelComputerNamex);
			this.Controls.Add(this.labelLoginUserx);
			this.Controls.Add(this.labelCopyRight);
			this.Controls.Add(this.labelOperatingSystem);
			this.Controls.Add(this.labelSystemVersion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFVersion";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "RALNONO.Net バージョン情報";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
