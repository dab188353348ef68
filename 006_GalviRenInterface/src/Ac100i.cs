/*
 * Converts a slip-update request and its reply between the structs t and h and tab-split packet
 * text. The request is the common header from CSInterface, then a Mode field, then the slip
 * record, whose text form is built and parsed by LSlipData. The reply is only the common header.
 * Each ToString method reads the current t or h and each ToStruct method overwrites it, so one
 * instance holds one exchange at a time. All four methods log failures through Bf.Errorlog before
 * rethrowing.
 */
using System;
using System.Text;

using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    public class Ac100i : CSInterface
    {
        #region ■ 構造体定義 ■
        /// <summary>
        /// Ｃｓ伝票更新処理送信データ
        /// </summary>
        public struct Ac100t
        {
            public Baset B;                  //基本送信パラメーター
            public Int16 Mode;               //処理モード
            public LSlipData.StructLSlipData Data;    //伝票データ

        }

        /// <summary>
        /// Ｃｓ伝票更新処理受信データ
        /// </summary>
        public struct Ac100h
        {
            public Baseh B;     //基本受信データ
        }
        #endregion

        #region フィールド
        /// <summary>
        /// Request values that Ac100tToString serializes and Ac100tToStruct overwrites; h plays the
        /// same role for the reply.
        /// </summary>
        public Ac100t t;
        public Ac100h h;
        #endregion

        #region メソッド

        #region ■ Ｃｓ伝票更新処理 ■

        /// <summary>
        /// Ac100tToString
        /// </summary>
        /// <returns></returns>
        public System.Text.StringBuilder Ac100tToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder("");
            try
            {
                buf.Append(base.BasetToString(t.B));
                // Mode sits between the header fields and the slip fields, which is the order
                // Ac100tToStruct reads them back.
                buf.Append(t.Mode.ToString() + Global.SplitChar);

                LSlipData slipData = new LSlipData();
                buf.Append(slipData.FieldsToString(t.Data));

                return buf;
            }
            catch (System.Exception ex)
            {
                Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Ac100tToStruct
        /// </summary>
        /// <param name="arrivalData"></param>
        public void Ac100tToStruct(System.Text.StringBuilder arrivalData)
        {
            try
            {
                string packetString = arrivalData.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                t.B = BasetToStruct(ref datas, ref fieldCount);
                // If the packet ends right after the header, Mode defaults to 0. Otherwise
                // Convert.ToInt16 throws on blank or non-numeric text, or on a value outside
                // -32768..32767 such as "40000".
                t.Mode = datas.Length == fieldCount ? (Int16)0 : System.Convert.ToInt16(datas[fieldCount++]);
                LSlipData slipData = new LSlipData();
                // The whole packet text is passed, not datas, together with fieldCount by ref, so
                // the slip parser receives the index just past Mode.
                t.Data = slipData.StringToFields(arrivalData.ToString(), ref fieldCount);
            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Ac100hToString
        /// </summary>
        /// <returns></returns>
        public System.Text.StringBuilder Ac100hToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            try
            {
                buf.Append(base.BasehToString(h.B));
                return buf;
            }
            catch (System.Exception ex)
            {
                Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Ac100hToStruct
        /// </summary>
        /// <param name="response"></param>
        public void Ac100hToStruct(string response)
        {
            try
            {
                string packetString = response.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                // Only the common header is read, and any further fields in the reply are ignored.
                h.B = BasehToStruct(ref datas, ref fieldCount);
                if (h.B.ResultType.Trim() == "0" || h.B.ResultType.Trim() == "W")
                {
                }
            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
        }
        #endregion
        #endregion
    }
}
