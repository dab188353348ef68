namespace GalviRen.Controls
{


    public partial class UCalendar : System.Windows.Forms.UserControl
	{
		private UStatus _uStatus = null;

		System.Windows.Forms.Label[,] labeld;
		System.Windows.Forms.Label[] labelm;
		System.Windows.Forms.Label _nextButton;
		System.Windows.Forms.Label _prevButton;
      

		/// <summary>
		/// 変更時に入力結果を通知します。
		/// </summary>
		/// <param name="sender">発行者を指定</param>
		/// <param name="e">通知されるイベント</param>
		public delegate void InputResultEventHandler(object sender, InputResultEventArgs e);
		public delegate void RequestCalendarEventHandler(object sender, RequestCalendarEventArgs e);

		[System.ComponentModel.Description("入力結果を通知します。")]
		[System.ComponentModel.Category("Users")]
		public event InputResultEventHandler InputResult;
		protected virtual void OnInputResult(InputResultEventArgs e)
		{
			if (InputResult != null)                        // InputResult イベントのリスナがいる場合(!= null)に通知する
			{
				InputResult(this, e);                       // InputResultイベントのハンドルメソッドを呼出す
			}
		}


		[System.ComponentModel.Category("Users"), System.ComponentModel.Description("入力結果を通知します。")] 
		public event RequestCalendarEventHandler RequestCalendar;
		protected virtual void OnRequestCalendar(RequestCalendarEventArgs e)
		{
			if (RequestCalendar != null)                        // RequestCalendar イベントのリスナがいる場合(!= null)に通知する
			{
				RequestCalendar(this, e);                       // RequestCalendarイベントのハンドルメソッドを呼出す
			}
		}

		private System.Windows.Forms.ToolTip toolTip;

		#region プロパティ
		// ガイダンス
		string _gaidance = "";		
      
		private bool _displayOnly = false; //表示のみ
      
		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Description("アクション(フォーカス取得,マウスがコントロール内にはいった時に通知するメッセージです。")] 
		public string Gaidance
		{
			get{return _gaidance;}
			set{_gaidance = value;}
		}

		public enum Request{Year,YearMonth}

		Request _requestCalendar = Request.YearMonth;

		[System.ComponentModel.Description("前月(前年)・次月(次年)の照会ボタンの照会単位を指定します。")]
		[System.ComponentModel.Category("Users")] 
		public Request RequestMode
		{
			get{return _requestCalendar;}
			set{_requestCalendar = value;}
		}

		[System.ComponentModel.Description("表示のみで入力を行わない場合に指定します。")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Category("Users")]
		public bool DisplayOnly
		{
			get{return _displayOnly;}
			set{_displayOnly = value;}
		}

		bool _textSet =  false;

		[System.ComponentModel.Description("このコントロールの日ラベルのテキストを表示する場合(true)・表示しない時(false)をセットします。")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Category("Users")]
      public bool TextSet
      {
         get
         {
            return _textSet;
         }
         set
         {
            _textSet = value;
         }
      }

		// カレンダー
		private int _calendarX = 1;

		[System.ComponentModel.DefaultValue(1)]
		[System.ComponentModel.Description("カレンダーの横方向の月数を指定します。")]
		[System.ComponentModel.Category("Users")]
		public int CalendarX
		{
			get{return _calendarX;}
			set
			{
				try
				{
					if(value * _calendarY > 12)
					{
						throw new System.Exception("X軸とY軸を乗じた総月数は12ヶ月を超えています。");
					}
					_calendarX = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch
				{
				}
			}
		}

		private int _calendarY = 1;

		[System.ComponentModel.Description("カレンダーの縦方向の月数を指定します。")]
		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.DefaultValue(1)]
		public int CalendarY
		{
			get{return _calendarY;}
			set
			{
				try
				{
					if(value * _calendarX > 12)
					{
						throw new System.Exception("X軸とY軸を乗じた総月数は12ヶ月を超えています。");
					}
					_calendarY = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}
      
		bool _calendarScroll = false;

		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("カレンダーのスクロール(年又は年月)の移動ボタンの表示を行います。")]
		[System.ComponentModel.Category("Users")]
		public bool CalendarScroll
		{
			get{return _calendarScroll;}
			set{_calendarScroll = value;}
		}

		private System.Drawing.Color _spanBackColor = System.Drawing.Color.White;

		[System.ComponentModel.Description("月と月の間の背景色を指定します。")]
		[System.ComponentModel.Category("Users")]
		public System.Drawing.Color SpanBackColor
		{
			get{return _spanBackColor;}
			set
			{
				try
				{
					_spanBackColor = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		private int _spanHeight = 4;

		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.DefaultValue(4)]
		[System.ComponentModel.Description("月と月の間の余白の高さを指定します。")]
		public int SpanHeight
		{
			get{return _spanHeight;}
			set
			{
				try
				{
					_spanHeight = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		private int _spanWidth = 4;

		[System.ComponentModel.Description("月と月の間の余白の幅を指定します。")]
		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.DefaultValue(4)]
		public int SpanWidth
		{
			get{return _spanWidth;}
			set
			{
				try
				{
					_spanWidth = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		// カレンダールール

		//月タイトル
		System.Drawing.Font _monthHeaderFont = null;		

		[System.ComponentModel.Description("月を表示するヘッダーのフォントを指定します。")]
		[System.ComponentModel.Category("Users")]
		public System.Drawing.Font MonthHeaderFont
		{
			get{return _monthHeaderFont;}
			set
			{
				try
				{
					_monthHeaderFont = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		System.Drawing.Color _monthBackColor = System.Drawing.Color.CornflowerBlue;

		[System.ComponentModel.Description("月を表示するヘッダーの背景色を指定します。")]
		[System.ComponentModel.Category("Users")]
		public System.Drawing.Color MonthBackColor
		{
			get{return _monthBackColor;}
			set
			{
				try
				{
					_monthBackColor  = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		System.Drawing.Color _monthForeColor = System.Drawing.Color.MediumBlue;

		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.Description("月を表示するヘッダーの文字色を指定します。")]
		public System.Drawing.Color MonthForeColor
		{
			get{return _monthForeColor;}
			set
			{
				try
				{
					_monthForeColor = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		private int _monthHeaderHeight = 18;

		[System.ComponentModel.DefaultValue(18)]
		[System.ComponentModel.Description("月を表示するヘッダーラベルの高さを指定します。")]
		[System.ComponentModel.Category("Users")]
		public int MonthHeaderHeight
		{
			get{return _monthHeaderHeight;}
			set
			{
				try
				{
					_monthHeaderHeight = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		private bool _monthHeaderYear = false; 

		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("表示のみで入力を行わない場合に指定します。")]
		[System.ComponentModel.Category("Users")]
		public bool MonthHeaderYear
		{
			get{return _monthHeaderYear;}
			set{_monthHeaderYear = value;}
		}
		private bool _monthHeaderEnglish = false;

		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.Description("月を表示するヘッダーラベルに月英語の表記を指定します。")] 
		public bool MonthHeaderEnglish
		{
			get{return _monthHeaderEnglish;}
			set{_monthHeaderEnglish = value;}
		}

		//週タイトル
		System.Drawing.Font _weekHeaderFont = null;

		[System.ComponentModel.Description("週を表示するヘッダーのフォントを指定します。")]
		[System.ComponentModel.Category("Users")]
		public System.Drawing.Font WeekHeaderFont
		{
			get{return _weekHeaderFont;}
			set
			{
				try
				{
					_weekHeaderFont = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		System.Drawing.Color _weekBackColor = System.Drawing.Color.White;

		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.Description("週を表示するヘッダーの背景色を指定します。")]
		public System.Drawing.Color WeekBackColor
		{
			get{return _weekBackColor;}
			set
			{
				try
				{
					_weekBackColor = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		private int _weekHeaderHeight = 18;

		[System.ComponentModel.DefaultValue(18)]
		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.Description("週を表示するヘッダーラベルの高さを指定します。")]
		public int WeekHeaderHeight
		{
			get{return _weekHeaderHeight;}
			set
			{
				try
				{
					_weekHeaderHeight = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		//日
		System.Drawing.Font _dayHeaderFont = null;

		[System.ComponentModel.Description("日毎のフォントを指定します")]
		[System.ComponentModel.Category("Users")]
		public System.Drawing.Font DayHeaderFont
		{
			get{return _dayHeaderFont;}
			set
			{
				try
				{
					_dayHeaderFont = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		System.Drawing.Color _dayBackColor = System.Drawing.Color.White;

		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.Description("日毎の背景色を指定します")]
		public System.Drawing.Color DayBackColor
		{
			get{return _dayBackColor;}
			set
			{
				
				try
				{
					_dayBackColor = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		private int _dayHeight = 18;

		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.DefaultValue(18)]
		[System.ComponentModel.Description("日を表示する高さを指定します。")]
		public int DayHeight
		{
			get{return _dayHeight;}
			set
			{
				try
				{
					_dayHeight = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		private int _dayWidth = 26;

		[System.ComponentModel.DefaultValue(26)]
		[System.ComponentModel.Description("日を表示する幅を指定します。")]
		[System.ComponentModel.Category("Users")]
		public int DayWidth
		{
			get{return _dayWidth;}
			set
			{
				try
				{
					_dayWidth = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		System.Drawing.Color _saturdayForeColor = System.Drawing.Color.Blue;

		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.Description("土曜日の文字色を指定します。")]
		public System.Drawing.Color SaturdayForeColor
		{
			get{return _saturdayForeColor;}
			set
			{
				try
				{
					_saturdayForeColor = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		System.Drawing.Color _sundayForeColor = System.Drawing.Color.Red;

		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.Description("日曜日の文字色を指定します。")]
		public System.Drawing.Color SundayForeColor
		{
			get{return _sundayForeColor;}
			set
			{
				try
				{
					_sundayForeColor = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		System.Drawing.Color _holidayForeColor = System.Drawing.Color.Red;

		[System.ComponentModel.Category("Users")]
		[System.ComponentModel.Description("祝日の文字色を指定します。")]
		public System.Drawing.Color HolidayForeColor
		{
			get{return _holidayForeColor;}
			set
			{
				try
				{
					_holidayForeColor = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		System.Drawing.Color _everydayBackColor = System.Drawing.Color.White;

		[System.ComponentModel.Description("平日の背景色を指定します。")]
		[System.ComponentModel.Category("Users")]
		public System.Drawing.Color EverydayBackColor
		{
			get{return _everydayBackColor;}
			set
			{
				try
				{
					_everydayBackColor = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}

		System.Drawing.Color _closeddayBackColor = System.Drawing.Color.Pink;

		[System.ComponentModel.Description("休業日のの背景色を指定します。休業日は土曜・日曜・祝日とは違います。")]
		[System.ComponentModel.Category("Users")]
		public System.Drawing.Color CloseddayBackColor
		{
			get{return _closeddayBackColor;}
			set
			{
				try
				{
					_closeddayBackColor = value;
					if(this.DesignMode)
					{
						if(SetupLayout() == true)
						{
							SetupMonthDay();
						}
					}
				}
				catch(System.Exception e)
				{
					throw e;
				}
			}
		}
		short _year = 0;
		short _month = 0;
		int _startYear = 0;
		int _startMonth = 0;
		int _endYear = 0;
		int _endMonth = 0;
		System.Windows.Forms.Label _beforeLabel = null;
		System.Drawing.Color _beforeBackColor = System.Drawing.Color.Empty;
		System.Drawing.Color _beforeForeColor = System.Drawing.Color.Empty;

		#endregion プロパティ

		#region Dispose処理
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		#endregion

		#region コンポーネント デザイナー生成コード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			// 
			// UCalendar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "UCalendar";
			this.Size = new System.Drawing.Size(247, 150);
			this.MouseLeave += new System.EventHandler(this.UCalendar_MouseLeave);
			this.Leave += new System.EventHandler(this.UCalendar_MouseLeave);
			this.FontChanged += new System.EventHandler(this.UCalendar_FontChanged);
			this.Enter += new System.EventHandler(this.UCalendar_MouseEnter);
			this.MouseEnter += new System.EventHandler(this.UCalendar_MouseEnter);
			this.ResumeLayout(false);

        }

        #endregion

	}
}
