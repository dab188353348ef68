/*
 * A WinForms check box that tracks its own input state. It keeps a status and a message, shows
 * errors as an ErrorProvider icon and as text in a status bar found on the parent form, shows
 * guidance text on focus or hover, and raises InputResult when the checked state changes. The
 * status bar is looked up lazily through UStatusBar.FindUStatus(FindForm()) and cached in
 * _uStatus, which ResetError, SetError and the enter/leave handlers share. DisplayOnly disables
 * the control and suppresses guidance, InputResult and StatusMessage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using GalviRen.Common;

namespace GalviRen.Controls
{
	/// <summary>
	/// UCheckBox の概要の説明です。
	/// </summary>
	public class UCheckBox : CheckBox
	{
		#region player

		/// <summary>
		/// Cached status bar; while the lookup keeps returning null, every use retries it.
		/// </summary>
		private UStatus _uStatus = null;
		/// <summary>
		/// Created only by SetError, and only when the control is not DisplayOnly; ResetError
		/// clears its text when it exists.
		/// </summary>
		private ErrorProvider		_errorProvider = null;

		#region event
		/// <summary>
		/// 入力結果の情報を通知するイベントハンドラです
		/// </summary>
		public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);
		/// <summary>
		/// Backing delegate for the custom add/remove accessors; it is null while no handler is
		/// attached.
		/// </summary>
		private InputResultEventHandler InputResultEvent = null;
		/// <summary>
		/// 入力結果を通知
		/// </summary>
		[Description("入力結果を通知します。")]
		[Category("Users"), ]
		public event InputResultEventHandler  InputResult
		{
			add{InputResultEvent+=value;}
			remove{InputResultEvent-=value;}
		}

		/// <summary>
		/// このコントロールで入力した結果情報を外部(ユーザープログラム)に通知する
		/// ことができます。通知する場合は InpuResultイベントを登録してください。
		/// </summary>
		/// <param name="e">入力結果の情報を保持したEventArgsです。</param>
		protected virtual void OnInputResult(InputResultEventArgs e)
		{
			if (InputResultEvent != null)
			{
				InputResultEvent(this, e);
			}
		}

		#endregion event

		#region property

		/// <summary>
		/// 各コントロールに文言（・・・画面などの文言）をいれることがで
		/// きます。
		/// これが指定されていると、Control Tag 目的語 Errorメッセージが作成できるように
		/// なります。
		/// </summary>
		private string _aliasName = "";
		[Description("タイトル(別名)を設定します")]
		[DefaultValue("")]
		[Category("Users"), ]
		public string AliasName
		{
			get{return _aliasName;}
			set{_aliasName = value;}
		}
		/// <summary>
		/// フォーカス取得時にステータスバーに表示するメッセージです。
		/// 
		/// </summary>
		private string _gaidance = "";
		[Description("アクション(フォーカス取得,マウスがコントロール内にはいった時にステータスバーに表示するメッセージです。")]
		[Category("Users"), ]
		[DefaultValue("")]
		public string Gaidance
		{
			get{return _gaidance;}
			set{_gaidance = value;}
		}
		/// <summary>
		/// コントロールに対して入力を行わない場合.
		/// </summary>
		private bool _displayOnly = false;
		[Description("表示のみで入力を行わない場合に指定します。")]
		[DefaultValue(false)]
		[Category("Users"), ]
		public bool DisplayOnly
		{
			get 
			{
				return _displayOnly;
			}
			set
			{
				_displayOnly = value;
				// DisplayOnly drives Enabled directly, so setting it to false re-enables the
				// control even if it was disabled some other way.
				if (_displayOnly == false){
					this.Enabled = true;
				}
				else
				{
					this.Enabled = false;
				}
			}
		}

		[Description("このコントロールの有効無効の制御を行います。ラベルなどは無効にしないためのプロパテイです。")]
		[Browsable(false)]
		[Category("Users"), ]
		public bool EnabledControl
		{
			// Write-only; it changes Enabled without touching _displayOnly, so a later DisplayOnly
			// = false turns the control back on.
			set{ Enabled = value;}
		}

		#region 入力結果関連プロパテイ
		/// <summary>
		/// UCheckBoxのプログレス状態(処理結果)を返します。
		/// </summary>
		public enum State 
		{
			/// <summary>
			/// 正常終了
			/// </summary>
			Normal,					
			/// <summary>
			/// 未入力
			/// </summary>
			NotInput,				
			/// <summary>
			/// 初期化
			/// </summary>
			Initialize = 7,
			/// <summary>
			/// 開発者側でエラーを出した
			/// </summary>
			Users,
			/// <summary>
			/// わからないエラー
			/// </summary>
			InternalError,
		}

		/// <summary>
		/// 入力結果のステップです。
		/// </summary>
		private State _status = State.Initialize;
		/// <summary>
		/// Status starts as Initialize (7, which makes Users 8 and InternalError 9); in this class
		/// only SetError (Users) and ResetError (Initialize) assign it.
		/// </summary>
		[Description("このコントロールの入力結果ステータスを返します。")]
		[Browsable(false)]
		[Category("Users"), ]
		public State Status
		{
			get{return _status;}
		}

		/// <summary>
		/// 入力結果のメッセージです。
		/// </summary>
		private string _statusMessage = "";
		[Description("このコントロールの入力結果メッセージを返します。")]
		[Browsable(false)]
		[Category("Users"), ]
		public  string StatusMessage
		{
			get
			{
				// Returns empty when there is no message, the control is display-only, or it is
				// hidden.
				if (_statusMessage == "") return "";
				if (_displayOnly) return "";
				if(this.Visible == false) return "";

				string	wMessage;
				if (_aliasName != "")
				{
					// The label is AliasName, or Text when the alias is empty, passed through
					// Bf.SEditZL with 10. For AliasName "Agree" and message "required" the result
					// is that call's output plus a tab plus "required".
					wMessage = Bf.SEditZL(_aliasName,10);
				}
				else
				{
					wMessage = Bf.SEditZL(this.Text,10);
				}
				wMessage = wMessage + "\t" + _statusMessage;
				return wMessage;
			}
		}
		#endregion 入力結果関連プロパテイ

		#endregion property

		#endregion player


		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// コンストラクター
		/// </summary>
		public UCheckBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Set only by Setup(true) and not read elsewhere in this class.
		/// </summary>
		private bool _gradation = false;

		/// <summary>
		/// セットアップ
		/// </summary>
		/// <param name="gradation"></param>
		public void Setup(bool gradation)
		{
			try
			{
				// Passing false changes nothing, so an earlier Setup(true) stays in effect.
				if (gradation == false)
				{
					return;
				}
				_gradation = gradation;
				this.ForeColor = Global.Input3DNormalColor;
				this.BackColor = Color.Transparent;
			}
			catch(Exception e)
			{
				Bf.Errorlog(e);
			}
		}

		/// <summary>
		/// プロパティを再初期化します。
		/// </summary>
		public void Initialize()
		{
			try
			{
				// ResetError runs before Checked is cleared; if Checked was true, the change
				// raises CheckedChanged, which can report InputResult with the now-empty message.
				ResetError();
				this.Checked = false;
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}


		/// <summary>
		/// エラー状態をクリアします
		/// </summary>
		/// <remarks></remarks>
		public void ResetError()
		{
			try
			{
				_status = State.Initialize;
				_statusMessage = "";
				if (_errorProvider != null) _errorProvider.SetError(this,"");
				if (_uStatus == null) _uStatus = UStatusBar.FindUStatus(FindForm());
				if (_uStatus != null) 	_uStatus.SetText(_statusMessage);
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// エラーが発生している場合に使用します。使用者のエラーを
		/// 表示したい場合はこのメソッドを使用コントロールにの左側に○マークをつ
		/// けて、文章をステータスバーに表示します。
		/// </summary>
		/// <param name="errorMessage"></param>
		public bool SetError(string errorMessage,bool errorIcon)
		{
			try
			{
				_status = State.Users;
				_statusMessage = errorMessage;
				// When errorIcon is false the provider is left untouched, so an icon from an
				// earlier call keeps its earlier text.
				if (errorIcon == true)
				{
					if (_displayOnly == false)
					{
						if (_errorProvider == null)
						{
							_errorProvider = new ErrorProvider();
							_errorProvider.ContainerControl =  this.FindForm();
							_errorProvider.SetIconAlignment(this,ErrorIconAlignment.MiddleLeft);
						}
					}
					// An existing provider receives the message even when DisplayOnly is set; only
					// its creation is skipped.
					if (_errorProvider != null)_errorProvider.SetError(this,_statusMessage);
				}
				if (_uStatus == null) _uStatus = UStatusBar.FindUStatus( FindForm());
				if (_uStatus != null)
				{
					_uStatus.SetText(_statusMessage);
				}

				// Returns false after showing the error; on an exception it returns whatever the
				// logging call returns.
				return false;
			}
			catch (Exception ex)
			{
				return Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// エラーが発生している場合に使用します。使用者のエラーを
		/// 表示したい場合はこのメソッドを使用コントロールにの左側に○マークをつ
		/// けて、文章をステータスバーに表示します。
		/// </summary>
		/// <param name="errorMessage"></param>
		public bool SetError(string errorMessage)
		{
			// Behaves like SetError(errorMessage, true).
			try
			{
				_status = State.Users;
				_statusMessage = errorMessage;
				if (_displayOnly == false)
				{
					if (_errorProvider == null)
					{
						_errorProvider = new ErrorProvider();
						_errorProvider.ContainerControl =  this.FindForm();
						_errorProvider.SetIconAlignment(this,ErrorIconAlignment.MiddleLeft);
					}
				}
				if (_errorProvider != null)_errorProvider.SetError(this,_statusMessage);
				if (_uStatus == null) _uStatus = UStatusBar.FindUStatus( FindForm());
				if (_uStatus != null)
				{
					_uStatus.SetText(_statusMessage);
				}

				return false;
			}
			catch (Exception ex)
			{
				return Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// Wired to both Enter and MouseEnter. It shows the guidance text only when the control is
		/// enabled, not display-only and has guidance; any exception is ignored.
		/// </summary>
		private void	UserEnter(object sender, System.EventArgs e)
		{
			try
			{
				if (_displayOnly) return;
				if (this.Enabled == false) return;
				if (_gaidance != "")
				{
					if (_uStatus == null) _uStatus = UStatusBar.FindUStatus( FindForm());
					if (_uStatus != null)
					{
						_uStatus.SetText(_gaidance);
					}
				}
			}
			catch {}
		}

		/// <summary>
		/// Wired to Leave and MouseLeave; it clears the whole status bar text, including a message
		/// written there by SetError.
		/// </summary>
		private void	UserLeave(object sender, System.EventArgs e)
		{
			try
			{

				if (_displayOnly) return;
				if (this.Enabled == false) return;
				if (_gaidance != "")
				{
					if (_uStatus == null) _uStatus = UStatusBar.FindUStatus( FindForm());
					if (_uStatus != null)
					{
						_uStatus.SetText("");
					}
				}
			}
			catch {}
		}

		/// <summary>
		/// Raises InputResult only when the control is enabled, not display-only and has a handler.
		/// The arguments carry the current error message, the boxed Checked value and the control's
		/// Name.
		/// </summary>
		private void UCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (this.Enabled == false) return;
				if (_displayOnly) return;

				//画面の入力結果を返します
				if (InputResultEvent != null)
				{
					InputResultEventArgs iev = new InputResultEventArgs(
						true,_statusMessage,(object)this.Checked,this.Name,true);
					OnInputResult(iev);
				}
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
			}
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only designer components are disposed here; the lazily created ErrorProvider is not.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// UCheckBox
			// 
			this.AutoEllipsis = true;
			this.Size = new System.Drawing.Size(446, 150);
			this.MouseLeave += new System.EventHandler(this.UserLeave);
			this.MouseEnter += new System.EventHandler(this.UserEnter);
			this.Leave += new System.EventHandler(this.UserLeave);
			this.Enter += new System.EventHandler(this.UserEnter);
			this.CheckedChanged += new System.EventHandler(this.UCheckBox_CheckedChanged);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
