/*
 * Finds a department conversion code for a shop and goods pair by matching LCodebook rows with
 * Key1 650 and Recid 0, and maps a department and number pair to a code book value under key 390.
 * SetupDepTable loads those rows for one company into depTable. The two-argument SetDepTable then
 * searches that array in memory, while the three-argument overload queries the database on every
 * call. SetupDepTable has to run first for the in-memory search to find anything, and both lookups
 * return 0 when nothing matches.
 */
namespace GalviRen
{
    using System;
    using GalviRen.Common;
    using GalviRen.Data;

    /// <summary>
    /// オンラインバッチ用共通クラス
    /// </summary>
    internal class AcCommon
    {
        /// <summary>LCodebook読込用バッファ</summary>
        private LCodebook.StructLCodebook[] depTable;
        /// <summary>コンソール操作用クラス</summary>
        public SConsole Console = null;

        private int _currDate = 0;
        private int _currTime = 0;

        /// <summary>Online稼動モード</summary>
        private bool _online = false;

        /// <summary>
        /// コンストラクト
        /// </summary>
        public AcCommon(SConsole console, bool online)
        {
            Console = console;
            _online = online;
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// Leaves Console null and _online false, which works because SetDepTable only touches
        /// Console when _online is true.
        /// </summary>
        public AcCommon()
        {
            _currDate = Bf.SysDate();
            _currTime = Bf.SysTime();
        }

        /// <summary>
        /// LCodebook読込用関数
        /// 部門変換コードをセットする
        /// </summary>
        /// <returns></returns>
        public short SetDepTable(short shop, short goods)
        {
            try
            {
                // The null check lets a search run before SetupDepTable has been called; it then
                // falls through to the not-found path and returns 0. Rows are tried in load order
                // and the first match wins.
                for (int i = 0; depTable != null && i < depTable.Length; i++)
                {
                    // A row matches when shop equals N1 or N2 and goods equals any of N3 to N8;
                    // for example shop 3 and goods 40 match a row with N2 = 3 and N5 = 40.
                    if (depTable[i].N1 == shop ||
                        depTable[i].N2 == shop)
                    {
                        if (depTable[i].N3 == goods ||
                            depTable[i].N4 == goods ||
                            depTable[i].N5 == goods ||
                            depTable[i].N6 == goods ||
                            depTable[i].N7 == goods ||
                            depTable[i].N8 == goods)
                        {
                            return (short)depTable[i].Key2;
                        }
                    }
                }

                // Only online mode reports the missing code, so the parameterless constructor's
                // null Console is never reached here.
                if (_online)
                {
                    Console.DisplayMessage("AcBatch.");
                    Console.DisplayMessage("AcBatch.部門変換コード未登録.LCodebook:Key1=650,Shop=" + shop + ",Goods=" + goods);
                    Console.DisplayMessage("AcBatch.");
                }

                // 0 is the not-found result, so a caller cannot tell it apart from a matching row
                // whose Key2 is 0.
                return 0;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
        /// <summary>
        /// 部門変換コードをセットする
        /// </summary>
        /// <returns></returns>
        public short SetDepTable(short company, short shop, short goods)
        {
            BData bData = new BData();
            try
            {
                string selectSql = "";
                // Uses the same shop rule as the in-memory search, limited to one company, and
                // fetches only Key2.
                selectSql = "Select Key2 From LCodebook Where Company = " + company + " And Key1=650 And Recid=0 ";
                selectSql += " And (N1=" + shop + " Or N2=" + shop + ")";
                // Goods 0 is treated differently from the in-memory search: all six columns N3 to
                // N8 must be zero, not just one of them.
                if (goods == 0)
                {
                    selectSql += " And (N3=0 And N4=0 And N5=0 And N6=0 And N7=0 And N8=0)";
                }
                else
                {
                    selectSql += " And (N3=" + goods + " Or N4=" + goods + " Or N5=" + goods + " Or N6=" + goods + " Or N7=" + goods + " Or N8=" + goods + ")";
                }

                bData.ExecuteReader(selectSql);

                // With no ORDER BY, several matching rows yield whichever one the reader returns
                // first; no row yields 0.
                if (bData.Read())
                {
                    return (short)bData.ToDouble(0);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                bData.Close();
            }
        }

        /// <summary>
        /// 部門変換コードを設定
        /// </summary>
        /// <returns></returns>
        public bool SetupDepTable(short company)
        {
            BData bData = new BData();
            try
            {
                string selectSql = "Select * From LCodebook Where Company = " + company + " And Key1=650 And Recid=0";

                bData.ExecuteReader(selectSql);

                // Resetting to an empty array before reading makes a repeated call replace the
                // previous table instead of appending, and a company with no rows leaves an empty,
                // non-null table.
                depTable = new LCodebook.StructLCodebook[0];
                int i = 0;
                while (bData.Read())
                {
                    // The array grows by one slot per row, so after n rows it holds exactly n
                    // entries in query order.
                    Array.Resize(ref depTable, i + 1);

                    LCodebook lCodebook = new LCodebook();

                    depTable[i] = lCodebook.DataToStruct(bData);

                    i++;
                }

                // True is returned once the read loop finishes; a failure surfaces only as the
                // rethrown exception, leaving depTable with the rows read so far.
                return true;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                bData.Close();
            }
        }

        /// <summary>
        /// 担当者への変換
        /// </summary>
        /// <returns></returns>
        public short ConvYChange(short company, short dep, short no)
        {
            try
            {
                LCodebook lCodebook = new LCodebook();

                // The key joins dep and no, each padded to three digits; dep 12 and no 5 give
                // "012005" before conversion, and a value above 999 is not cut, so the string gets
                // longer.
                if (!lCodebook.Get(company, 390, Bf.ToInt32(dep.ToString("000") + no.ToString("000"))))
                {
                    return 0;
                }

                // Otherwise N2 of the found row is returned, narrowed to short.
                return (short)lCodebook.F.N2;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
    }
}
