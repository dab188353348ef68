/*
 * Maps a shop and goods code to a converted department code using LCodebook rows with Key1 650 and
 * Recid 0, either from an in-memory copy or by querying the database directly. SetupDepTable must
 * run before the one-company-less SetDepTable overload, or the cached array stays empty and every
 * lookup returns 0. Lookups that find nothing return 0 rather than failing. ConvYChange separately
 * reads a Key1 390 record keyed on department and number.
 */
using System;
using GalviRen.Data;
using GalviRen.Common;

namespace GalviRen
{
	/// <summary>
	/// 売上伝票共通処理クラス
	/// </summary>
	class AcCommon
	{
		/// <summary>
		/// 部門変換コード
		/// </summary>
		LCodebook.StructLCodebook[] depTable = new LCodebook.StructLCodebook[0];
		/// <summary>
		/// コンソール
		/// </summary>
		public SConsole Console;
		/// <summary>
		/// 売上日付
		/// </summary>
		int _currDate = 0;
		/// <summary>
		/// 売上時間
		/// </summary>
		int _currTime = 0;
		/// <summary>
		/// オンライン
		/// </summary>
		bool _online = false;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="console">コンソール</param>
		/// <param name="online">オンライン</param>
		public AcCommon(SConsole console, bool online)
		{
			Console = console;
			// Only when this is true are missing codes reported, so the parameterless constructor
			// never touches the unset Console.
			_online = online;
			//売上日付
			_currDate = Bf.SysDate();
			//売上時間
			_currTime = Bf.SysTime();
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AcCommon()
		{
			//売上日付
			_currDate = Bf.SysDate();
			//売上時間
			_currTime = Bf.SysTime();
		}

		/// <summary>
		/// 部門変換コードセット
		/// </summary>
		/// <param name="shop">店舗</param>
		/// <param name="goods">商品コード</param>
		/// <returns>変換部門コード</returns>
		public short SetDepTable(
			Int16 shop,			//店舗
			Int16 goods			//商品コード
		)
		{
			try
			{
				for (int i = 0; i < depTable.Length; i++)
				{
					//店舗が等しい場合
					if (depTable[i].N1 == shop || depTable[i].N2 == shop)
					{
						// A row matches when the shop is in N1 or N2 and the goods code is in any
						// of N3 to N8; the first matching row in load order wins.
						if (depTable[i].N3 == goods || depTable[i].N4 == goods || depTable[i].N5 == goods ||
							depTable[i].N6 == goods || depTable[i].N7 == goods || depTable[i].N8 == goods)
						{
							return ((Int16)depTable[i].Key2);
						}
					}
				}

				if (_online)
				{
					Console.DisplayMessage("AcBatch.");
					Console.DisplayMessage("AcBatch.部門変換コード未登録.LCodebook:Key1=650,Shop=" +
						shop + ",Goods=" + goods);
					Console.DisplayMessage("AcBatch.");
				}
				// 0 signals that no conversion is registered.
				return 0;
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 部門変換コードセット
		/// </summary>
		/// <param name="company">会社</param>
		/// <param name="shop">店舗</param>
		/// <param name="goods">商品コード</param>
		/// <returns>変換部門コード</returns>
		public short SetDepTable(
			Int16 company,		//会社
			Int16 shop,			//店舗
			Int16 goods			//商品コード
		)
		{
			BData bData = new BData();
			try
			{
				//データ抽出
				string sqlBuilder = "";
				sqlBuilder = "Select Key2 From LCodebook Where Company = " + company + " And Key1=650 And Recid=0 ";
				sqlBuilder += " And (N1=" + shop + " Or N2=" + shop + ")";
				// Goods 0 matches only rows whose six goods columns are all zero.
				if (goods == 0)
				{
					sqlBuilder += " And (N3=0 And N4=0 And N5=0 And N6=0 And N7=0 And N8=0)";
				}
				else
				{
					sqlBuilder += " And (N3=" + goods + " Or N4=" + goods + " Or N5=" + goods + " Or N6=" + goods
						+ " Or N7=" + goods + " Or N8=" + goods + ")";
				}

				bData.ExecuteReader(sqlBuilder);
				// Only the first returned row is used.
				if (bData.Read())
				{
					return ((Int16)bData.ToDouble(0));
				}
				return 0;
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				// Closes the reader on every path, including early returns.
				bData.Close();
			}
		}

		/// <summary>
		/// 部門変換テーブルを取得
		/// </summary>
		/// <param name="company">会社</param>
		/// <returns>取得成功:True、取得失敗:False</returns>
		public bool SetupDepTable(
			Int16 company		//会社
		)
		{
			BData bData = new BData();
			try
			{
				//データ抽出
				//部門変換
				string sqlBuilder = "Select * From LCodebook Where Company = " + company + " And Key1=650 And Recid=0";
				bData.ExecuteReader(sqlBuilder);
				// Clears the previous cache, so a company with no rows leaves it empty.
				depTable = new LCodebook.StructLCodebook[0];
				int i = 0;
				while (bData.Read())
				{
					// The array grows by one element per row read.
					Array.Resize<LCodebook.StructLCodebook>(ref depTable, i + 1);
					LCodebook aLCodebook = new LCodebook();
					this.depTable[i] = aLCodebook.DataToStruct(bData);
					i++;
				}
				return true;
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				bData.Close();
			}
		}

		/// <summary>
		/// 企業別部門変更
		/// </summary>
		/// <param name="company">会社</param>
		/// <param name="dep">部門</param>
		/// <returns>企業別部門</returns>
        public short ConvYChange(
            Int16 company,		//会社
            Int16 dep,			//部門
            Int16 no				//商品コード
        )
        {
            try
            {
                LCodebook aLCodebook = new LCodebook();
                // The key joins the two values as three-digit zero-padded strings, for example dep
                // 12 and no 5 give "012005", read as 12005.
                if (!aLCodebook.Get(company, 390, Bf.ToInt32(dep.ToString("000") + no.ToString("000"))))
                {
                    // A missing record yields 0, like the other lookups.
                    return 0;
                }
                return ((Int16)aLCodebook.F.N2);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
	}
}
