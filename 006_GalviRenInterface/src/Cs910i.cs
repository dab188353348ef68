/*
 * Packs and unpacks a settlement request and its reply. The request is the common header followed
 * by nine fields: a processing mode, slip number, user, register number, three amounts, a result
 * code and a comment. The reply is only the common header. Cs910tToString writes these in the same
 * order Cs910tToStruct reads them, so adding or moving a field means changing both methods. Every
 * method logs failures through Bf.Errorlog and rethrows.
 */
using System;

namespace GalviRen.Interface
{
    public class Cs910i : CSInterface
    {
        public struct Cs910t
        {
            public Baset B;			    //基本送信パラメーター
            public Int32 SMode;         //処理モード
            public Int32 TNo;		    //伝票番号
            public Int32 User;		    //処理担当者
            public Int16 RegiNo;	    //レジ番号
            public Int32 JKin;	        //実現金
            public Int32 RKin;		    //領収金
            public Int32 Oturi;		    //お釣り
            public Int16 Result;	    //決済結果
            public string Comment;	    //送信コメント
        }

        public struct Cs910h
        {
            public Baseh B;	        //基本受信パラメーター
        }
        public Cs910t t;
        public Cs910h h;

        /// <summary>
        /// Cs910tToString 送信伝票データ情報sql指示
        /// </summary>
        /// <returns>sql指示文字列</returns>
        public System.Text.StringBuilder Cs910tToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder("");
            try
            {
                buf.Append(base.BasetToString(t.B));
                // SMode, TNo, User, RegiNo, the three amounts, Result and Comment follow the
                // header in this order, each closed by the separator.
                buf.Append(t.SMode.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.TNo.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.User.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.RegiNo.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.JKin.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.RKin.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Oturi.ToString() + GalviRen.Common.Global.SplitChar);
                buf.Append(t.Result.ToString() + GalviRen.Common.Global.SplitChar);
                // A null Comment becomes an empty field through string concatenation. Text
                // containing the separator is split on receipt, and the receiver keeps only the
                // part before it as Comment.
                buf.Append(t.Comment + GalviRen.Common.Global.SplitChar);
                return buf;
            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Cs910tToStruct パケット受け取り
        /// </summary>
        /// <param name="arrivalData">パケット文字列</param>
        public void Cs910tToStruct(System.Text.StringBuilder arrivalData)
        {
            try
            {
                string packetString = arrivalData.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                t.B = BasetToStruct(ref datas, ref fieldCount);
                // Convert.ToInt32 throws on blank or non-numeric text and on values beyond the
                // Int32 range, for example "3000000000". Only a packet that ends early makes a
                // field default to 0.
                t.SMode = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                t.TNo = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                t.User = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                // RegiNo and Result are Int16, so values above 32767 throw OverflowException here
                // even though the Int32 fields accept them.
                t.RegiNo = datas.Length == fieldCount ? (Int16)0 : System.Convert.ToInt16(datas[fieldCount++]);
                t.JKin = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                t.RKin = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                t.Oturi = datas.Length == fieldCount ? 0 : System.Convert.ToInt32(datas[fieldCount++]);
                t.Result = datas.Length == fieldCount ? (Int16)0 : System.Convert.ToInt16(datas[fieldCount++]);
                // Comment is taken untrimmed, unlike the text fields read in Cs905i and Cs930i.
                t.Comment = datas.Length == fieldCount ? "" : datas[fieldCount++];

            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Cs910hToString レスポンス作成
        /// </summary>
        /// <returns>レスポンス文字列</returns>
        public System.Text.StringBuilder Cs910hToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            try
            {
                buf.Append(base.BasehToString(h.B));
                return buf;
            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Cs910hToStruct レスポンス分解
        /// </summary>
        public void Cs910hToStruct(string response)
        {
            try
            {
                string packetString = response.ToString();
                string[] datas = packetString.Split('\t');
                int fieldCount = 0;
                // Only the common header is read and nothing is returned, so callers read the
                // result from h; fields beyond the header are ignored.
                h.B = BasehToStruct(ref datas, ref fieldCount);

            }
            catch (System.Exception ex)
            {
                Common.Bf.Errorlog(ex);
                throw ex;
            }
		}
    }
}
