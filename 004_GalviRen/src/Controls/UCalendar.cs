/*
 * Draws a grid of month calendars out of labels and lets the user toggle days as closed days,
 * reporting each toggle and each previous/next request through events. SetupLayout builds one
 * panel per month with 42 day cells, six weeks of seven, and stores them in labeld and the month
 * headers in labelm. SetupMonthDay then fills those cells for consecutive months from a given
 * start year and month. Each day label carries a StructDay in its Tag, and the query and update
 * methods find a day by scanning those Tags. SetupLayout must run before SetupMonthDay and the
 * per-day methods, since they index labeld directly; the previous/next buttons only raise
 * RequestCalendar and leave redrawing to its handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GalviRen.Common;

namespace GalviRen.Controls
{
	/// <summary>
	///		カレンダー情報を出力するユーザーコントロールの動作
	/// </summary>
	public partial class UCalendar
	{		
		//日の構造体
		public struct StructDay{
			/// <summary>
			/// StructDay is a value type, so a copy read from a label's Tag must be written back to
			/// Tag for a change to stick; every method here that edits one does so.
			/// </summary>
			public short Year;			//年
			public short Month;			//月
			public short Day;			//日
			/// <summary>
			/// Set once per cell by SetupLayout from the cell's column and left untouched by
			/// ClearCalendar.
			/// </summary>
			public int Week;			//曜日 0->日曜日 6->土曜日
			/// <summary>
			/// Closed-day flag toggled by DayClick and set by SetHoliday and GetHoliday; public
			/// holidays only fill HolidayName and change the text color, leaving this false.
			/// </summary>
			public bool Holiday;		//休業日
			public string HolidayName;	// 祝日名
		}

		/// <summary>
		/// No day labels exist after construction; labeld stays null until SetupLayout runs.
		/// </summary>
		public UCalendar()
		{
			InitializeComponent();
		}

		/// <summary>
		///		カレンダーのレイアウト(月・週・日ラベル)を作成します。
		/// </summary>
		/// <returns>作成した場合 true</returns>
		public bool SetupLayout()
		{
			try
			{
				// A zero or negative grid builds nothing and returns false, so the property
				// setters and FontChanged skip SetupMonthDay.
				if(_calendarX <= 0 || _calendarY <= 0)
				{
					return false;
				}
				this.SuspendLayout();

				// With the defaults the height is 18 + 18 + 18×6 + 4 = 148 and the width 26×7 + 4
				// = 186; each panel includes one span of padding below and to the right.
				int panelHeight = _monthHeaderHeight + _weekHeaderHeight + _dayHeight * 6 + _spanHeight;
				int panelWidth = _dayWidth * 7 + _spanWidth;
				short monthIndex = 0;
				int dayIndex = 1;
				string[] weekNames = new string[]{"日","月","火","水","木","金","土"};

				// 42 cells per month are enough for a 31-day month whose first day sits at offset
				// 6, since its last day lands at index 36.
				labeld = new System.Windows.Forms.Label[_calendarX * _calendarY, 42];
				labelm = new System.Windows.Forms.Label[_calendarX * _calendarY];
				// Removes every panel built before, so a rebuild discards old labels together with
				// the Tag state they held.
				this.Controls.Clear();

				for(int row = 0; row < _calendarY; row++)
				{
					for(int col = 0; col < _calendarX; col++)
					{
						//月毎のパネル
						System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel();
						panel.Location = new System.Drawing.Point(col * panelWidth, row * panelHeight);
						panel.Name = "panel";
						// The rightmost column drops its trailing span so the grid ends flush with
						// the last month.
						if(col == _calendarX - 1)
						{
							panel.Size = new System.Drawing.Size(panelWidth - _spanWidth, panelHeight);
						}
						else
						{
							panel.Size = new System.Drawing.Size(panelWidth, panelHeight);
						}
						panel.AutoScroll = true;
						panel.BackColor = _spanBackColor;
						this.Controls.Add(panel);

						//月タイトル
						System.Windows.Forms.Label labelHead = new System.Windows.Forms.Label();
						// Incremented before use, so panels are numbered from 1 in row-major
						// order; panel (row, col) lands at index row × CalendarX + col in labelm
						// and labeld.
						monthIndex++;
						// Falls back to the control's font and stores it, so later rebuilds keep
						// reusing that font.
						if(_monthHeaderFont == null)
						{
							_monthHeaderFont = this.Font;
						}
						labelHead.Location = new System.Drawing.Point(0, 0);
						labelHead.BorderStyle = System.Windows.Forms.BorderStyle.None;
						labelHead.Name = "labelHead";
						labelHead.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
						labelHead.Font = _monthHeaderFont;
						labelHead.Size = new System.Drawing.Size(_dayWidth * 7, _monthHeaderHeight);
						// Placeholder numbered by panel position; SetupMonthDay overwrites it
						// through MakeMonthHeader.
						labelHead.Text = monthIndex + " 月 ( " + Bf.SetMonthNameX(monthIndex) + " )";
						labelHead.BackColor = _monthBackColor;
						labelHead.ForeColor = _monthForeColor;
						labelHead.MouseEnter += new System.EventHandler(UCalendar_MouseEnter);
						labelHead.MouseLeave += new System.EventHandler(UCalendar_MouseLeave);
						toolTip.SetToolTip(labelHead, Bf.SetMonthNameJ(monthIndex));
						panel.Controls.Add(labelHead);
						labelm[monthIndex - 1] = labelHead;

						//前後の照会ボタン
						if(_calendarScroll == true)
						{
							// The previous button covers the left edge of the first panel's header
							// and the next button the right edge of the last panel in the top row;
							// BringToFront keeps both above the header label.
							if(col == 0 && row == 0)
							{
								_prevButton = new System.Windows.Forms.Label();
								_prevButton.Location = new System.Drawing.Point(0, 0);
								_prevButton.BorderStyle = System.Windows.Forms.BorderStyle.None;
								_prevButton.Name = "Before";
								_prevButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
								_prevButton.Font = _monthHeaderFont;
								_prevButton.Size = new System.Drawing.Size(24, _monthHeaderHeight);
								_prevButton.Text = "<<";
								_prevButton.BackColor = _monthBackColor;
								_prevButton.ForeColor = _monthForeColor;
								_prevButton.Click += new System.EventHandler(RequestClick);
								_prevButton.MouseEnter += new System.EventHandler(PrevButton_MouseEnter);
								_prevButton.MouseLeave += new System.EventHandler(PrevButton_MouseLeave);
								panel.Controls.Add(_prevButton);
								_prevButton.BringToFront();
							}
							if(col == _calendarX - 1 && row == 0)
							{
								_nextButton = new System.Windows.Forms.Label();
								// With the default day width the header is 182 wide, so the next
								// button starts at x = 158.
								_nextButton.Location = new System.Drawing.Point(labelHead.Size.Width - 24, 0);
								_nextButton.BorderStyle = System.Windows.Forms.BorderStyle.None;
								_nextButton.Name = "Next";
								_nextButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
								_nextButton.Font = _monthHeaderFont;
								_nextButton.Size = new System.Drawing.Size(24, _monthHeaderHeight);
								_nextButton.Text = ">>";
								_nextButton.BackColor = _monthBackColor;
								_nextButton.ForeColor = _monthForeColor;
								_nextButton.Click += new System.EventHandler(RequestClick);
								_nextButton.MouseEnter += new System.EventHandler(NextButton_MouseEnter);
								_nextButton.MouseLeave += new System.EventHandler(NextButton_MouseLeave);
								panel.Controls.Add(_nextButton);
								_nextButton.BringToFront();
							}
						}

						// Reset for each panel so cell indices run 0 to 41 within each month.
						dayIndex = 1;
						for(int weekRow = 0; weekRow < 6; weekRow++)
						{
							//週タイトル
							if(weekRow == 0)
							{
								for(int week = 0; week < 7; week++)
								{
									System.Windows.Forms.Label labelWeek = new System.Windows.Forms.Label();
									labelWeek.Location = new System.Drawing.Point(week * _dayWidth, _monthHeaderHeight);
									labelWeek.BorderStyle = System.Windows.Forms.BorderStyle.None;
									labelWeek.Name = "labelWeek";
									labelWeek.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
									labelWeek.Size = new System.Drawing.Size(_dayWidth, _weekHeaderHeight);
									labelWeek.Font = _weekHeaderFont;
									labelWeek.BackColor = _weekBackColor;
									labelWeek.Text = weekNames[week];
									labelWeek.MouseEnter += new System.EventHandler(UCalendar_MouseEnter);
									labelWeek.MouseLeave += new System.EventHandler(UCalendar_MouseLeave);
									if(week == 0)
									{
										labelWeek.ForeColor = _sundayForeColor;
									}
									if(week == 6)
									{
										labelWeek.ForeColor = _saturdayForeColor;
									}
									panel.Controls.Add(labelWeek);
								}
							}

							//日
							for(int week = 0; week < 7; week++)
							{
								System.Windows.Forms.Label labelDate = new System.Windows.Forms.Label();
								// Day rows start below the month and week headers; with the
								// defaults, row 2, column 3 sits at (78, 72).
								labelDate.Location = new System.Drawing.Point(week * _dayWidth, weekRow * _dayHeight + _monthHeaderHeight + _weekHeaderHeight);
								labelDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
								labelDate.Name = "labelDate";
								labelDate.Size = new System.Drawing.Size(_dayWidth, _dayHeight);
								labelDate.Font = _dayHeaderFont;
								labelDate.BackColor = _dayBackColor;
								labelDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
								labelDate.Click += new System.EventHandler(DayClick);
								labelDate.MouseEnter += new System.EventHandler(UCalendar_MouseEnter);
								labelDate.MouseLeave += new System.EventHandler(UCalendar_MouseLeave);

								// Each cell starts with an empty StructDay holding only its
								// column; SetupMonthDay fills in the date later.
								StructDay sday = new StructDay();
								sday.Week = week;
								sday.Holiday = false;
								labelDate.Tag = sday;

								panel.Controls.Add(labelDate);
								labeld[monthIndex - 1, dayIndex - 1] = labelDate;
								dayIndex++;
							}
						}
					}
				}
				return true;
			}
			catch(System.Exception e)
			{
				throw e;
			}
			finally
			{
				this.ResumeLayout();
			}
		}

		/// <summary>
		///		現在の年月(未設定時はシステム日付)からカレンダーの日付を設定します。
		/// </summary>
		public void SetupMonthDay()
		{
			try
			{
				// A zero year or month is replaced by the value from Bf and stored, so later calls
				// reuse that month.
				if(_year == 0)
				{
					_year = Bf.SysDateYear();
				}
				if(_month == 0)
				{
					_month = Bf.SysDateMonth();
				}
				SetupMonthDay(_year,_month);
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		///		指定年月から順にカレンダーの日付を設定します。
		/// </summary>
		/// <param name="startYear">開始年</param>
		/// <param name="startMonth">開始月</param>
		public void SetupMonthDay(short startYear, short startMonth)
		{
			try
			{
				Compute.CSDate csDate = new Compute.CSDate();
				// Clearing first leaves cells outside each month's days blank with Day 0, which
				// DayClick and the lookups rely on to skip them.
				ClearCalendar();
				_startYear = startYear;
				_startMonth = startMonth;

				Compute.CsHoliday csHoliday = new Compute.CsHoliday();
				string holidayName = "";

				// rows is the number of month panels; each pass fills one panel and then advances
				// the month.
				int rows = labeld.GetLength(0);
				int cols = labeld.GetLength(1);

				for(int j = 0; j < rows; j++)
				{
					// This value is used as the cell offset of day 1, so it must fall within 0 to
					// 6 for day 31 to stay inside the 42 cells.
					int firstWeek = Bf.SetWeek(startYear,startMonth,(short)1);
					labelm[j].Text = MakeMonthHeader(startYear,startMonth);
					short dayMax = csDate.DayMax(startYear,startMonth);

					for(int i = 0; i < dayMax; i++)
					{
						System.Windows.Forms.Label label = labeld[j,firstWeek + i];
						StructDay sday = (StructDay)label.Tag;
						int week = Bf.SetWeek(startYear,startMonth,(short)(i + 1));

						// With TextSet a trailing line break leaves room for a second line that
						// SetText can fill.
						if(_textSet == true)
						{
							label.Text = (i + 1).ToString("#0") + "\r\n";
						}
						else
						{
							label.Text = (i + 1).ToString("#0");
						}

						// Weekend colors are applied before the holiday check, so a holiday on a
						// weekend ends up in the holiday color.
						if(week == 0)
						{
							label.ForeColor = _sundayForeColor;
						}
						if(week == 6)
						{
							label.ForeColor = _saturdayForeColor;
						}

						sday.Year = startYear;
						sday.Month = startMonth;
						sday.Day = (short)(i + 1);

						//本日
						if(startYear == Bf.SysDateYear() && sday.Month == Bf.SysDateMonth() && sday.Day == Bf.SysDateDay())
						{
							// Today's cell gets a single border when the date matches the values
							// from Bf; ClearCalendar removes it on the next fill.
							label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
						}

						//祝日
						holidayName = csHoliday.FindHoliday(sday.Year,sday.Month,sday.Day);
						// A non-empty name only changes the text color and tooltip; the closed-day
						// flag stays false.
						if(holidayName != "")
						{
							label.ForeColor = _holidayForeColor;
							sday.HolidayName = holidayName;
							toolTip.SetToolTip(label,sday.HolidayName);
						}
						label.Tag = sday;
					}

					// After the loop these hold the last panel's year and month, which
					// RequestClick uses as the end of the range.
					_endYear = startYear;
					_endMonth = startMonth;
					// Month 12 rolls over to 1 of the next year; starting at 11 with three panels
					// fills 11, 12, then 1.
					startMonth++;
					if(startMonth > 12)
					{
						startYear++;
						startMonth = 1;
					}
				}
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		///		カレンダーの日付をクリアします。
		/// </summary>
		public void ClearCalendar()
		{
			try
			{
				// A grid not yet built is left alone instead of failing.
				if(labeld == null)
				{
					return;
				}
				int rows = labeld.GetLength(0);
				int cols = labeld.GetLength(1);

				for(int j = 0; j < rows; j++)
				{
					for(int i = 0; i < cols; i++)
					{
						System.Windows.Forms.Label label = labeld[j,i];
						label.Text = "";
						// Every cell, filled or not, returns to default colors, empty text, no
						// border and an empty tooltip; Week is kept because it belongs to the
						// cell's column.
						label.ForeColor = System.Drawing.SystemColors.ControlText;
						label.BackColor = _dayBackColor;

						StructDay sday = (StructDay)label.Tag;
						sday.Year = 0;
						sday.Month = 0;
						sday.Day = 0;
						sday.Holiday = false;
						sday.HolidayName = "";

						label.BorderStyle = System.Windows.Forms.BorderStyle.None;
						label.Tag = sday;
						toolTip.SetToolTip(label,"");
					}
				}
			}
			catch(System.Exception e)
			{
				// Failures here are passed to Bf.Errorlog and not rethrown, unlike most methods in
				// this class.
				Bf.Errorlog(e);
			}
		}

		/// <summary>
		///		指定日の日情報を取得します。
		/// </summary>
		/// <param name="date">yyyymmdd</param>
		public StructDay GetDayData(int date)
		{
			try
			{
				//日付分解
				int year = 0;
				int month = 0;
				int day = 0;

				Compute.CSDate csDate = new Compute.CSDate();
				// Split receives year, month and day by ref, and the three-part overload then does
				// the lookup.
				csDate.Split(date,ref year,ref month,ref day);
				return GetDayData(year,month,day);
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		///		指定日の日情報を取得します。
		/// </summary>
		/// <param name="year">年</param>
		/// <param name="month">月</param>
		/// <param name="day">日</param>
		public StructDay GetDayData(int year, int month, int day)
		{
			try
			{
				// Linear scan over every cell of every panel where the first match wins; with no
				// match a default StructDay with zero fields and a null HolidayName is returned,
				// and asking for 0/0/0 matches the first blank cell.
				for(int j = 0; j < labeld.GetLength(0); j++)
				{
					for(int i = 0; i < 42; i++)
					{
						StructDay sday = (StructDay)labeld[j,i].Tag;
						if(sday.Year == year && sday.Month == month && sday.Day == day)
						{
							return sday;
						}
					}
				}
				return new StructDay();
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		///		指定日をクリックした時と同じ動作を行います。
		/// </summary>
		/// <param name="date">yyyymmdd</param>
		public void SetDate(int date)
		{
			try
			{
				StructDay sday;
				sday = new StructDay();

				// The date is zero-padded to eight digits and cut at characters 0–3, 4–5 and 6–7
				// for year, month and day.
				short year = Bf.ToInt16(date.ToString("00000000").Substring(0,4));
				short month = Bf.ToInt16(date.ToString("00000000").Substring(4,2));
				short day = Bf.ToInt16(date.ToString("00000000").Substring(6,2));

				int rows = labeld.GetLength(0);
				for(int j = 0; j < rows; j++)
				{
					for(int i = 0; i < 42; i++)
					{
						sday = (StructDay)labeld[j,i].Tag;
						if(sday.Year == year && sday.Month == month && sday.Day == day)
						{
							// Going through DayClick means DisplayOnly, the toggle and the
							// InputResult event all apply; a date not on screen does nothing.
							DayClick(labeld[j,i],new System.EventArgs());
							return;
						}
					}
				}
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		///		カレンダーの日ラベルのクリックと連動してセットされる休業日・平日を設定します。
		/// </summary>
		/// <param name="date">yyyymmdd</param>
		/// <param name="holiday">休業日 True:  平日 False:</param>
		public void SetHoliday(int date,bool holiday)
		{
			try
			{
				//日付分解
				int year = 0;
				int month = 0;
				int day = 0;

				Compute.CSDate csDate = new Compute.CSDate();
				csDate.Split(date,ref year,ref month,ref day);
				SetHoliday(year,month,day,holiday);
				return;
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		///		カレンダーの日ラベルのクリックと連動してセットされる休業日・平日を設定します。
		/// </summary>
		/// <param name="year">年</param>
		/// <param name="month">月</param>
		/// <param name="day">日</param>
		/// <param name="holiday">休業日 True:  平日 False:</param>
		public void SetHoliday(int year, int month, int day,bool holiday)
		{
			try
			{
				int rows = labeld.GetLength(0);
				int cols = labeld.GetLength(1);

				for(int j = 0; j < rows; j++)
				{
					for(int i = 0; i < 42; i++)
					{
						StructDay sday = (StructDay)labeld[j,i].Tag;
						if(sday.Year == year && sday.Month == month && sday.Day ==day)
						{
							// Outside a form named MCALENDAR (compared upper-cased), the
							// previously tracked label gets back its saved colors and this label's
							// current colors are saved before the change below.
							if(this.ParentForm.Name.ToUpper() != "MCALENDAR")
							{
								if(_beforeLabel != null)
								{
									_beforeLabel.BackColor = _beforeBackColor;
									_beforeLabel.ForeColor = _beforeForeColor;
								}
								_beforeLabel = labeld[j,i];
								_beforeBackColor = labeld[j,i].BackColor;
								_beforeForeColor = labeld[j,i].ForeColor;
							}

							// Unlike DayClick this sets the flag to the given value instead of
							// toggling it, and raises no event.
							sday.Holiday = holiday;
							if(sday.Holiday == true)
							{
								labeld[j,i].BackColor = _closeddayBackColor;
							}
							else
							{
								labeld[j,i].BackColor = _everydayBackColor;
							}
							labeld[j,i].Tag = sday;
							return;
						}
					}
				}
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// カレンダーに任意の文字列を挿入します。
		/// </summary>
		/// <param name="year">年</param>
		/// <param name="month">月</param>
		/// <param name="day">日</param>
		/// <param name="text">任意に挿入する文字列</param>
		public void SetText(int year, int month, int day, string text)
		{
			try
			{
				int rows = labeld.GetLength(0);
				int cols = labeld.GetLength(1);

				for(int j = 0; j < rows; j++)
				{
					for(int i = 0; i < 42; i++)
					{
						StructDay sday = (StructDay)labeld[j,i].Tag;
						if(sday.Year == year && sday.Month == month && sday.Day ==day)
						{
							// Empty text restores only the day number; otherwise the text goes on
							// a second line under it.
							if(text == "")
							{
								labeld[j,i].Text = sday.Day.ToString("#0");
							}
							else
							{
								labeld[j,i].Text = sday.Day.ToString("#0") + "\r\n" + text;
							}
							return;
						}
					}
				}

			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// カレンダーの任意の文字列をクリアします。
		/// </summary>
		public void TextClear()
		{
			try
			{
				int rows = labeld.GetLength(0);
				int cols = labeld.GetLength(1);
				StructDay sday;
				sday = new StructDay();
				for(int j = 0; j < rows; j++)
				{
					for(int i = 0; i < 42; i++)
					{
						sday = (StructDay)labeld[j,i].Tag;
						// Blank cells with Day 0 stay empty; filled ones go back to the bare day
						// number, which also drops TextSet's trailing line break.
						if(sday.Day == 0)
						{
							labeld[j,i].Text = "";
						}
						else
						{
							labeld[j,i].Text = sday.Day.ToString("#0");
						}
					}
				}
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 現カレンダーの休業日の表示を行います。
		/// </summary>
		/// <param name="year">年</param>
		/// <param name="month">月</param>
		/// <param name="day">日</param>
		public void GetHoliday(int year, int month, int day)
		{
			try
			{
				for(int j = 0; j < labeld.GetLength(0); j++)
				{
					for(int i = 0; i < 42; i++)
					{
						StructDay sday;
						sday = new StructDay();

						sday = (StructDay)labeld[j,i].Tag;
						if(sday.Year == year && sday.Month == month && sday.Day == day)
						{
							// Marks the day closed with a fixed LightPink background rather than
							// CloseddayBackColor.
							sday.Holiday = true;
							labeld[j,i].BackColor = System.Drawing.Color.LightPink;
							labeld[j,i].Tag = sday;
							return;
						}
					}
				}
			}
			catch(System.Exception e)
			{
				Bf.Errorlog(e);
			}
		}
	
		/// <summary>
		/// カレンダーに表示されている指定月の文字列を取得します。
		/// </summary>
		/// <param name="year">年</param>
		/// <param name="month">月</param>
		/// <returns>m月1日からm月31日まで31文字の月文字列 (休業日"*"、平日" ")</returns>
		public string GetMonthCalendar(int year, int month)
		{
			try
			{
				string monthCalendar = "";
				bool flag = false;

				// Panels are tried in order and the first whose cells carry the requested month
				// number ends the search.
				for(int i = 0; i < labeld.GetLength(0); i++)
				{
					monthCalendar = "";
					// For day j+1 all 42 cells are scanned; a matching day appends '*' when closed
					// and ' ' otherwise, so character j of the result describes day j+1.
					for(int j = 0; j < 31; j++)
					{
						for(int k = 0; k < 42; k++)
						{
							StructDay sday = (StructDay)labeld[i,k].Tag;
							if(sday.Month == month)
							{
								flag = true;
								if(sday.Day == j + 1)
								{
									if(sday.Holiday)
									{
										monthCalendar = monthCalendar + "*";
									}
									else
									{
										monthCalendar = monthCalendar + " ";
									}
								}
							}
						}
					}
					// Pads to 31 characters, so a 30-day month gets one trailing space; a panel
					// without the month yields 31 spaces, which is also what comes back when no
					// panel matches.
					if(monthCalendar.Length < 31)
					{
						for(int j = monthCalendar.Length; j < 31; j++)
						{
							monthCalendar = monthCalendar + " ";
						}
					}
					if(flag == true)
					{
						break;
					}
				}
				return monthCalendar;

			}
			catch(System.Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		///月毎のタイトル文の編集を行います。
		/// </summary>
		/// <param name="year">年</param>
		/// <param name="month">月</param>
		private string MakeMonthHeader(int year ,int month)
		{
			try
			{
				string ret = "";
				// With the year flag on, month 4 gives "<year> 年 4 月"; the English flag then
				// appends " (", the text from Bf.SetMonthNameX and ")".
				if(_monthHeaderYear == true)
				{
					ret +=  year + " 年 " + month + " 月";
				}
				else
				{
					ret +=  month + " 月";
				}
				
				if(_monthHeaderEnglish == true)
				{
					ret += " (" + Bf.SetMonthNameX((short)month) + ")";
				}

				return ret;
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}
		
		/// <summary>
		///		日のクリック動作  休業日を設定
		/// </summary>.
		private void DayClick(object sender, System.EventArgs e)
		{
			try
			{
				// Display-only calendars ignore clicks entirely, including the color tracking
				// below.
				if(_displayOnly == true)
				{
					return;
				}
				System.Windows.Forms.Label label = (System.Windows.Forms.Label)sender;
				// The label's colors are saved before the toggle, so when another day is clicked
				// later this one returns to its pre-click colors while its Tag keeps the toggled
				// flag; forms named MCALENDAR skip this tracking.
				if(this.ParentForm.Name.ToUpper() != "MCALENDAR")
				{
					if(_beforeLabel != null)
					{
						_beforeLabel.BackColor = _beforeBackColor;
						_beforeLabel.ForeColor = _beforeForeColor;
					}
					_beforeLabel = label;
					_beforeBackColor = label.BackColor;
					_beforeForeColor = label.ForeColor;
				}

			
				StructDay sday = (StructDay)label.Tag;
				// Cells outside the month carry Day 0 and are not toggled, though they still
				// become the tracked label above.
				if(sday.Day == 0)
				{
					return;
				}

				if(sday.Holiday)
				{
					sday.Holiday = false;
				}
				else
				{
					sday.Holiday = true;
				}

				if(sday.Holiday)
				{
					label.BackColor = _closeddayBackColor;
				}
				else
				{
					label.BackColor = _everydayBackColor;
				}

				label.Tag = sday;
			
				// The event arguments are built only when a listener exists and carry the updated
				// StructDay and the control's Name.
				if(InputResult != null)
				{
					InputResultEventArgs input = new InputResultEventArgs(true,"",sday,this.Name,true);
					OnInputResult(input);
				}
			}
			catch(System.Exception e2)
			{
				Bf.Errorlog(e2);
			}
		}

		/// <summary>
		///		前後月の表示を行います。
		/// </summary>.
		private void RequestClick(object sender, System.EventArgs e)
		{
			try
			{
				Compute.CSDate csDate = new Compute.CSDate();
				System.Windows.Forms.Label label = (System.Windows.Forms.Label)sender;
			
				//開始年月日
				int DateStart = 0;
				int yearStart = 0;
				int monthStart = 0;
				int dayStart = 0;

				//終了年月日
				int DateEnd = 0;
				int yearEnd = 0;
				int monthEnd = 0;
				int dayEnd = 0;

				if(label.Name == "Before")
				{
					// The range is rebuilt from the months last filled by SetupMonthDay, with day
					// 01 for the start and day 31 for the end whatever the end month's length.
					DateStart =Bf.ToInt32(_startYear.ToString("0000") + _startMonth.ToString("00") + "01");
					DateEnd   =Bf.ToInt32(_endYear.ToString("0000") + _endMonth.ToString("00") + "31");
					csDate.Split(DateStart,ref yearStart,ref monthStart,ref dayStart);
					csDate.Split(DateEnd,ref yearEnd,ref monthEnd,ref dayEnd);

					//照会は年単位　開始月を１つ過去へ
					if(_requestCalendar == Request.Year)
					{
						// Year mode moves a whole calendar year back, from month 1 day 1 to month
						// 12 day 31, whatever months were shown.
						yearStart--;
						monthStart = 1;
						dayStart = 1;
						yearEnd--;
						monthEnd = 12;
						dayEnd =31;
					}

					if(_requestCalendar == Request.YearMonth)
					{
						// Month mode shifts both ends back one month, then sets the start day to 1
						// and the end day to DayMax of the shifted end date.
						DateStart= csDate.MonthSub(DateStart,1,0);
						DateEnd= csDate.MonthSub(DateEnd,1,0);
						csDate.Split(DateStart,ref yearStart,ref monthStart,ref dayStart);
						csDate.Split(DateEnd,ref yearEnd,ref monthEnd,ref dayEnd);
						//照会は年／月単位　開始月を１つ過去へ
						dayStart = 1;
						dayEnd = csDate.DayMax(DateEnd);
					}
				}

				if(label.Name == "Next")
				{
					// Mirrors the Before branch, moving the range forward instead.
					DateStart =Bf.ToInt32(_startYear.ToString("0000") + _startMonth.ToString("00") + "01");
					DateEnd   =Bf.ToInt32(_endYear.ToString("0000") + _endMonth.ToString("00") + "31");
					csDate.Split(DateStart,ref yearStart,ref monthStart,ref dayStart);
					csDate.Split(DateEnd,ref yearEnd,ref monthEnd,ref dayEnd);

					//照会は年単位　開始月を１つ未来へ
					if(_requestCalendar == Request.Year)
					{
						yearStart++;
						monthStart = 1;
						dayStart = 1;
						yearEnd++;
						monthEnd = 12;
						dayEnd = 31;
					}
					if(_requestCalendar == Request.YearMonth)
					{
						DateStart= csDate.MonthAdd(DateStart,1,0);
						DateEnd= csDate.MonthAdd(DateEnd,1,0);
						csDate.Split(DateStart,ref yearStart,ref monthStart,ref dayStart);
						csDate.Split(DateEnd,ref yearEnd,ref monthEnd,ref dayEnd);
						//照会は年／月単位　開始月を１つ未来へ
						dayStart = 1;
						dayEnd = csDate.DayMax(DateEnd);
					}
				}
				
				try
				{
					// Only the event is raised; nothing here redraws the calendar, so the view
					// changes only if a RequestCalendar handler calls SetupMonthDay, and
					// exceptions from the handler are swallowed by the inner catch.
					RequestCalendarEventArgs rsc = new RequestCalendarEventArgs();
					rsc.Request = _requestCalendar;
					rsc.StartYear = yearStart;
					rsc.StartMonth = monthStart;
					rsc.StartDay = dayStart;
					rsc.EndYear = yearEnd;
					rsc.EndMonth = monthEnd;
					rsc.EndDay = dayEnd;

					OnRequestCalendar(rsc);
				}
				catch{}
			}
			catch(System.Exception e2)
			{
				Bf.Errorlog(e2);
			}
		}
		#region 親メッセージバーにメッセージを出力する

		private void UCalendar_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				if(_displayOnly == true)
				{
					return;
				}
				// Shows Gaidance when set, otherwise a default prompt, in the status control found
				// on the owning form; the lookup result is cached in _uStatus.
				string sMes = "";
				if(_gaidance != "")
				{
					sMes = _gaidance;
				}
				else
				{
					sMes = "対象日をクリックします。";
				}
				if(_uStatus == null)
				{
					_uStatus = UStatusBar.FindUStatus(this.FindForm());
				}
				if(_uStatus != null)
				{
					
					_uStatus.SetText(sMes);
				}
			}
			catch{}
		}
		
		private void UCalendar_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				if(_displayOnly == true)
				{
					return;
				}
				// The status control is looked up again only when one was cached already; if none
				// was ever found, leaving clears nothing.
				if(_uStatus != null)
				{
					_uStatus = UStatusBar.FindUStatus(this.FindForm());
				}
				if(_uStatus != null)
				{
					_uStatus.SetText("");
				}
			}
			catch{}
		}
		#endregion	
	
		private void UCalendar_FontChanged(object sender, System.EventArgs e)
		{
			try
			{
				// At run time a font change does not rebuild anything; only the designer view is
				// refreshed.
				if(this.DesignMode)
				{
					if(SetupLayout() == true)
					{
						SetupMonthDay();
					}
				}
			}
			catch(System.Exception e2)
			{
				throw e2;
			}
		}

		private void NextButton_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.Label lb = (System.Windows.Forms.Label)sender;
			
				
				// The next button builds its underlined font from its own current font, at
				// Common.Global.DefaultFontSize, adding Underline to the existing style.
				System.Drawing.Font fontBackup = lb.Font;

				lb.Font = new System.Drawing.Font(fontBackup.FontFamily.Name,
					Common.Global.DefaultFontSize ,fontBackup.Style|System.Drawing.FontStyle.Underline ,System.Drawing.GraphicsUnit.Point,((System.Byte)128)); 

				if(_uStatus == null)
				{
					_uStatus = UStatusBar.FindUStatus(this.FindForm());
				}
				if(_uStatus != null)
				{
					// The hint names a year or a month step according to RequestMode.
					if(_requestCalendar == Request.Year)
					{
						_uStatus.SetText("押下すると次年のカレンダーを表示します。");
					}
					else
					{
						_uStatus.SetText("押下すると次月のカレンダーを表示します。");
					}
				}

			}
			catch{}
		}

		private void NextButton_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.Label lb = (System.Windows.Forms.Label)sender;
				// Restores the header font, replacing the underlined font created on enter.
				lb.Font = _monthHeaderFont;

				if(_uStatus != null)
				{
					_uStatus = UStatusBar.FindUStatus(this.FindForm());
				}
				if(_uStatus != null)
				{
					_uStatus.SetText("");
				}
			}
			catch{}
		}

		private void PrevButton_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.Label lb = (System.Windows.Forms.Label)sender;
				// Unlike the next button, the previous button bases its underlined font on
				// MonthHeaderFont rather than on its own current font.
				System.Drawing.Font fontBackup = _monthHeaderFont;

				lb.Font = new System.Drawing.Font(fontBackup.FontFamily.Name,
					Common.Global.DefaultFontSize ,fontBackup.Style|System.Drawing.FontStyle.Underline ,System.Drawing.GraphicsUnit.Point,((System.Byte)128)); 


				if(_uStatus == null)
				{
					_uStatus = UStatusBar.FindUStatus(this.FindForm());
				}
				if(_uStatus != null)
				{
					if(_requestCalendar == Request.Year)
					{
						_uStatus.SetText("押下すると前年のカレンダーを表示します。");
					}
					else
					{
						_uStatus.SetText("押下すると前月のカレンダーを表示します。");
					}
				}
			}
			catch{}
		}

		private void PrevButton_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.Label lb = (System.Windows.Forms.Label)sender;
				lb.Font = _monthHeaderFont;

				// Same lookup rule as in UCalendar_MouseLeave: the search runs again only when a
				// status control was cached before.
				if(_uStatus != null)
				{
					_uStatus = UStatusBar.FindUStatus(this.FindForm());
				}
				if(_uStatus != null)
				{
					_uStatus.SetText("");
				}
			}
			catch{}
		}
	}
}
