/*
 * Converts a mail settings record to and from delimited text, either wrapped in a request with a
 * mode value or in a reply. Both directions share one 46-field layout. MailStructToString writes
 * the MailInfo fields in a fixed order, and MailStringToStruct reads them back in that same order
 * from a running index cx passed by reference. The request in field t is the base header, then
 * Mode, then the mail fields. The reply in field h is the base header, then the mail fields when
 * the result type allows. The ToString methods read t or h, and the ToStruct methods overwrite
 * them in place.
 */
using System;
using System.Text;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen.Interface
{
    //---------------------------------------------------------------------
    //  メール情報設定
    //---------------------------------------------------------------------
    public class Mx920i : CSInterface
    {
        public Mx920i()
        {
        }

        //------------------------------------------------
        //  送信データ作成Function
        //------------------------------------------------
        public StringBuilder Mx920tToString()
        {
            StringBuilder wk = new StringBuilder("");

            try
            {
                wk.Append(BasetToString(t.B));
                // Mode sits between the header and the mail fields, and Mx920tToStruct reads it at
                // that same position.
                wk.Append(t.Mode + Global.SplitChar);
                // The mail fields arrive as one finished string, with every field already followed
                // by its separator.
                wk.Append(MailStructToString(t.Data));

                return (wk);
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw;
            }
        }

        //------------------------------------------------
        //  送信データ設定Function
        //------------------------------------------------
        public void Mx920tToStruct(StringBuilder arrivalData)
        {
            try
            {
                string[] array;
                int cx;

                String dataString = arrivalData.ToString();
                array = dataString.Split('\t');
                cx = 0;
                t.B = BasetToStruct(ref array, ref cx);
                // A missing Mode field reads as 0, and mail parsing then starts at the index just
                // after it.
                t.Mode = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                // The same text is passed again as a string because MailStringToStruct splits it
                // itself. Both splits use a tab on identical text, so cx points at the same piece
                // in both arrays.
                t.Data = MailStringToStruct(arrivalData.ToString(), ref cx);
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw;
            }
        }

        //------------------------------------------------
        //  メール情報設定Function
        //------------------------------------------------
        public MailInfo MailStringToStruct(string arrivalData, ref int cx)
        {
            // Fills a new MailInfo from the pieces starting at cx and advances cx past every field
            // it reads, so a caller can keep parsing after the mail data.
            MailInfo mail = new MailInfo();

            try
            {
                // The argument must be the whole message text that the caller's cx was counted
                // against, not a substring starting at the mail data, because indexing restarts
                // from this split.
                string[] array = arrivalData.Split('\t');

                // Company and Shop are read as 16-bit values, so a number outside -32768 to 32767
                // makes Convert.ToInt16 throw OverflowException.
                mail.Company = array.Length == cx ? (short)0 : Convert.ToInt16(array[cx++]);
                mail.Shop = array.Length == cx ? (short)0 : Convert.ToInt16(array[cx++]);
                // Every line falls back to 0 or an empty string once the pieces run out. If the
                // text ends right after Update, for example, Title through Work2 come back empty
                // or 0 instead of throwing.
                mail.Status = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Timing = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.From = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.To = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Interval = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Time1 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Time2 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Time3 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Time4 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Time5 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Time6 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Time7 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Time8 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Time9 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Time10 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Time11 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Time12 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Open = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Close = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Before = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Update = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                // Text fields are taken as they stand, without trimming.
                mail.Title = array.Length == cx ? "" : array[cx++];
                mail.POP3 = array.Length == cx ? "" : array[cx++];
                // Ports are parsed like any other number; an empty piece between separators makes
                // Convert.ToInt32 throw rather than default to 0.
                mail.POP3Port = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Smtp = array.Length == cx ? "" : array[cx++];
                mail.SmtpPort = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.User = array.Length == cx ? "" : array[cx++];
                mail.Password = array.Length == cx ? "" : array[cx++];
                mail.DestAddress = array.Length == cx ? "" : array[cx++];
                mail.DestName = array.Length == cx ? "" : array[cx++];
                mail.SendAddress1 = array.Length == cx ? "" : array[cx++];
                mail.SendAddress2 = array.Length == cx ? "" : array[cx++];
                mail.SendAddress3 = array.Length == cx ? "" : array[cx++];
                mail.SendAddress4 = array.Length == cx ? "" : array[cx++];
                mail.SendGGroup = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.SendGenkin = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Filler3 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Filler4 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.FillerX1 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.FillerX2 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.FillerX3 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.FillerX4 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Work1 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);
                mail.Work2 = array.Length == cx ? 0 : Convert.ToInt32(array[cx++]);

                return mail;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw;
            }
        }

        //------------------------------------------------
        //  メール情報作成Function
        //------------------------------------------------
        public string MailStructToString(MailInfo mail)
        {
            // Builds the text by plain string concatenation and returns a string, which callers
            // append to their own StringBuilder.
            string wk = "";

            try
            {
                // The order below must mirror MailStringToStruct field for field. Inserting or
                // moving one line without the matching change there shifts every later field, so
                // for example Title would be read into POP3.
                wk += mail.Company + Global.SplitChar;
                wk += mail.Shop + Global.SplitChar;
                wk += mail.Status + Global.SplitChar;
                wk += mail.Timing + Global.SplitChar;
                wk += mail.From + Global.SplitChar;
                wk += mail.To + Global.SplitChar;
                wk += mail.Interval + Global.SplitChar;
                wk += mail.Time1 + Global.SplitChar;
                wk += mail.Time2 + Global.SplitChar;
                wk += mail.Time3 + Global.SplitChar;
                wk += mail.Time4 + Global.SplitChar;
                wk += mail.Time5 + Global.SplitChar;
                wk += mail.Time6 + Global.SplitChar;
                wk += mail.Time7 + Global.SplitChar;
                wk += mail.Time8 + Global.SplitChar;
                wk += mail.Time9 + Global.SplitChar;
                wk += mail.Time10 + Global.SplitChar;
                wk += mail.Time11 + Global.SplitChar;
                wk += mail.Time12 + Global.SplitChar;
                wk += mail.Open + Global.SplitChar;
                wk += mail.Close + Global.SplitChar;
                wk += mail.Before + Global.SplitChar;
                wk += mail.Update + Global.SplitChar;
                // String fields are written unescaped, so they must not contain the tab the reader
                // splits on; otherwise every later field shifts by one piece.
                wk += mail.Title + Global.SplitChar;
                wk += mail.POP3 + Global.SplitChar;
                wk += mail.POP3Port + Global.SplitChar;
                wk += mail.Smtp + Global.SplitChar;
                wk += mail.SmtpPort + Global.SplitChar;
                wk += mail.User + Global.SplitChar;
                wk += mail.Password + Global.SplitChar;
                wk += mail.DestAddress + Global.SplitChar;
                wk += mail.DestName + Global.SplitChar;
                wk += mail.SendAddress1 + Global.SplitChar;
                wk += mail.SendAddress2 + Global.SplitChar;
                wk += mail.SendAddress3 + Global.SplitChar;
                wk += mail.SendAddress4 + Global.SplitChar;
                wk += mail.SendGGroup + Global.SplitChar;
                wk += mail.SendGenkin + Global.SplitChar;
                wk += mail.Filler3 + Global.SplitChar;
                wk += mail.Filler4 + Global.SplitChar;
                wk += mail.FillerX1 + Global.SplitChar;
                wk += mail.FillerX2 + Global.SplitChar;
                wk += mail.FillerX3 + Global.SplitChar;
                wk += mail.FillerX4 + Global.SplitChar;
                wk += mail.Work1 + Global.SplitChar;
                wk += mail.Work2 + Global.SplitChar;

                return wk;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw;
            }
        }

        //------------------------------------------------
        //  送信データ作成Function
        //------------------------------------------------
        public StringBuilder Mx920hToString()
        {
            StringBuilder wk = new StringBuilder();

            try
            {
                wk.Append(BasehToString(h.B));
                // The reply has no Mode, so the mail fields follow the header directly.
                wk.Append(MailStructToString(h.Data));
                return (wk);
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw;
            }
        }

        //------------------------------------------------
        //  送信データ設定Function
        //------------------------------------------------
        public Mx920h Mx920hToStruct(string response)
        {
            IReserve id = new IReserve();

            try
            {
                string[] array;
                int cx;

                array = response.Split('\t');
                cx = 0;
                h.B = BasehToStruct(ref array, ref cx);
                // Mail fields are read only when the trimmed result type is empty or W. Otherwise
                // h.Data keeps whatever it held before, and only the header is new.
                if (h.B.ResultType.Trim() == "" || h.B.ResultType.Trim() == "W")
                {
                    h.Data = MailStringToStruct(response, ref cx);
                }

                // Returns a copy of h, while the field keeps the same values.
                return h;
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
                throw;
            }
        }
        //---------------------------------------------------
        //  Structure definition
        //---------------------------------------------------
        public Mx920t t = new Mx920t();					//ヘッダ
        //---------------------------------------------------
        //  戻り値構造体
        //---------------------------------------------------
        public Mx920h h = new Mx920h();					//ヘッダ

        /// <summary>
        /// One record of mail settings, shared by request and reply. The wire order comes from
        /// MailStructToString and MailStringToStruct rather than from this declaration, so a new
        /// field needs a line at the same position in both.
        /// </summary>
        public struct MailInfo
        {
            public short Company;										//会社Ｃ
            public short Shop;											//店ＳＴ
            public int Status;											//ステータス
            public int Timing;											//サーバー送信
            public int From;												//FROM特定日
            public int To;													//TO特定日
            public int Interval;                        //チェック間隔〔分〕
            public int Time1;												//最小自動転送時間１
            public int Time2;												//最小自動転送時間２
            public int Time3;												//最小自動転送時間３
            public int Time4;												//最小自動転送時間４
            public int Time5;												//最小自動転送時間５
            public int Time6;												//最大自動転送時間１
            public int Time7;												//最大自動転送時間２
            public int Time8;												//最大自動転送時間３
            public int Time9;												//最大自動転送時間４
            public int Time10;											//最大自動転送時間５
            public int Time11;											//最大自動転送時間６
            public int Time12;											//最大自動転送時間７
            public int Open;
            public int Close;
            public int Before;
            public int Update;
            public string Title;											//送信者名（表示名）

            public string POP3;												//POP 3 サーバ
            public int POP3Port;										//POP 3 ポート
            public string Smtp;												//SMTPサーバー
            public int SmtpPort;										//SMTPポート
            public string User;												//ユーザーID
            public string Password;										//パスワード
            public string DestAddress;								//メール送信先
            public string DestName;									//メール受信先（表示名）
            public string SendAddress1;
            public string SendAddress2;
            public string SendAddress3;
            public string SendAddress4;
            public int SendGGroup;
            public int SendGenkin;
            public int Filler3;
            public int Filler4;
            public int FillerX1;
            public int FillerX2;
            public int FillerX3;
            public int FillerX4;
            public int Work1;
            public int Work2;
        }
        public struct Mx920h
        {
            public Baseh B;
            public MailInfo Data;
        }
        //---------------------------------------------------
        //  送信構造体
        //---------------------------------------------------
        public struct Mx920t
        {
            public Baset B;
            /// <summary>
            /// Sent right after the base header and before Data.
            /// </summary>
            public int Mode;										//モード
            public MailInfo Data;
        }
    }
}
