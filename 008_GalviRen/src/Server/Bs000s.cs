//============================================================================
//*  File Name     : Bs000s.r2cs
//*  System Name   : Computer Name Request
//*  Sub   System  : Server
//*  Briefing      : Computer Name Request Wseb Service Client Proccess
//*  Class Name    : Bs000s
//*  Description   : Web Service Server Computer Name Request Process
//============================================================================
using System;
using System.Net;
using System.Text;
using System.Windows.Forms;
using GalviRen.Data;
using GalviRen.Common;

using GalviRen.Interface;
using GalviRen.Compute;
using GalviRen.Server;


namespace GalviRen.Server 
{		
    /// <summary>
    /// Serves one socket request carrying a batch of statements: it parses the request into Bs000i,
    /// runs each entry against a database opened from Common.ini, and replies with a header listing
    /// the entries that failed.
    /// </summary>
    public class Bs000s
    {
        /// <summary>
        /// Remote IP and port of the current request, set in Bs000Socket and used only in the
        /// console and file log lines.
        /// </summary>
        private string GcurrAddress = "";
        private string GcurrPort = "";
        /// <summary>
        /// Set in the constructor and set again at the start of every Bs000Socket call, so they
        /// reflect the time of the request being handled.
        /// </summary>
        private int gcurrDate = 0;
        private int gcurrTime = 0;
        //================================================
        //
        //   1.Bs000s
        //     外部記憶情報取得
        //
        //================================================
        //
        public Bs000s()
        {
            gcurrDate = Bf.SysDate();
            gcurrTime = Bf.SysTime();
        }
        
//================================================
//
//   Bs000Socket
//     直接対話方式
//
//================================================
//
        public void Bs000Socket(Sockets ssocket,StringBuilder requestData)
        {
            // A new BData and Bs000i are created on each call, so requests handled by this
            // instance share no connection or parsed request.
            BData bData = new BData();
            Bs000i bs000i = new Bs000i();

            try
            {
                StringBuilder resutData = new StringBuilder("");
                //====================================
                //  0.System Date Get
                //====================================
            gcurrDate = Bf.SysDate();
            gcurrTime = Bf.SysTime();
                //====================================
                //  0.Remote Address Get
                //====================================
                GcurrAddress = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address.ToString();
                // The remote endpoint is cast to IPEndPoint, and its address and port are written
                // to the start and completion log lines.
                GcurrPort = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Port.ToString();
                //====================================
                //  1.Function Parameter Structure Set
                //====================================
                bs000i.Bs000tToStruct(requestData);
                // The reply header echoes the request's transaction name and starts with an empty
                // result. Bs000Proc then adds failures to ErrorCount and ErrorNo, or replaces B
                // after a fatal error.
                bs000i.h.B.Transaction = bs000i.t.B.Transaction;
                bs000i.h.B.ResultType = "";
                bs000i.h.B.ResultCode = 0;
                bs000i.h.B.ResultMessage = "";
                //====================================
                //  2.処理開始
                //====================================
                OnlineDefine.Console.Display("Bs000.Proc Start   .IP=" + GcurrAddress + ".Port=" + GcurrPort + ".Count=" + bs000i.t.Count);
                // After this log line, Bs000Proc runs the batch and the header is sent back
                // whatever it returns, so the client learns of failures only through the header
                // fields.
                Bf.Putfile(Bf.EventType.Information, "Bs000.Proc Start   .IP=" + GcurrAddress + ".Port=" + GcurrPort);
                //====================================
                //  4.Data Get Process
                //====================================
                bool status = Bs000Proc(ssocket, bData, bs000i, resutData);
                //=================================
                //  5.クライアントへの返信
                //=================================
                ssocket.Send(bs000i.Bs000hToString(), false);
                //====================================
                //  6.処理終了
                //====================================
                OnlineDefine.Console.Display("Bs000.Proc Complete.IP=" + GcurrAddress + ".Port=" + GcurrPort);
                Bf.Putfile(Bf.EventType.Information, "Bs000.Proc Complete.IP=" + GcurrAddress + ".Port=" + GcurrPort);
            }
            catch(Exception ex)
            {
                Bf.Errorlog(ex);
                // An exception in parsing, in reading the endpoint or in sending is logged. It is
                // answered with a severity "S" result carrying ERRORNO.s9999 and the exception
                // text, instead of the normal header.
                ssocket.Send(bs000i.SetResultString("Bs000", "S", (int)ERRORNO.s9999, ex.Message),false);
            }
//
        } // END OF Bs000Socket
        
        
        //================================================
//
//   Bs000Proc
//     直接対話方式
//
//================================================
//
        public bool Bs000Proc(Sockets ssocket, BData update, Bs000i bs000i,StringBuilder response)
        {
            // Holds the outcome of the latest entry only, so the value returned after the loop is
            // the last entry's status. Earlier failures are kept only in ErrorNo.
            bool status = true;
            
	        try
	        {
                // The connection string comes from section BackupService, key CenterConnection, of
                // Common.ini in the data folder. The literal Jet OLEDB string is used only when
                // that setting is absent.
                string strCon = Bf.GetSetting("BackupService", "CenterConnection", "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=E:\\FTPHome\\Users\\sampleuser\\Server\\Data\\iFPos.mdb ;Jet OLEDB:Database Password=PASSWORD_PLACEHOLDER;", Bf.DataFolder + "\\Common.ini");
                update.Open(strCon);
                // Journal output is switched off for the whole batch and switched back on after
                // Close.
                update.JournalOutput = false;
                int i;
                //====================================
                //  1.発行要求の数検索LOOP
                //====================================
                for (i = 0; i < bs000i.t.Count; i++)
                {
                    try
                    {
                        // Entry text is compared upper-cased, so "commit", "Commit" and "COMMIT"
                        // all act as transaction control, and any other text goes to Execute as
                        // SQL. A failure neither stops the loop nor rolls back, so the client has
                        // to send its own ROLLBACK entry.
                        if (bs000i.t.Query[i].Query.ToUpper() == "BEGINTRANSACTION")
                        {
                            status = update.BeginTransaction();
                        }
                        else if(bs000i.t.Query[i].Query.ToUpper() == "COMMIT")
                        {
                            status = update.Commit();
                        }else if(bs000i.t.Query[i].Query.ToUpper() == "ROLLBACK")
                        {
                            status = update.Rollback();
                        }else{
                            status = update.Execute(bs000i.t.Query[i].Query);
                        }
                        if (!status)
                        {
                            bs000i.h.ErrorCount += 1;
                            // Each failure appends its QueryNo. For example, after failures in the
                            // entries with QueryNo 2 and 5, ErrorCount is 2 and ErrorNo has three
                            // slots holding 2, 5 and a default value.
                            Array.Resize(ref bs000i.h.ErrorNo, bs000i.h.ErrorCount + 1);
                            bs000i.h.ErrorNo[bs000i.h.ErrorCount - 1] = bs000i.t.Query[i].QueryNo;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception from one entry is recorded the same way as a false status,
                        // and the loop moves on to the next entry.
                        Bf.Errorlog(ex);
                        status = false;
                        bs000i.h.ErrorCount += 1;
                        Array.Resize(ref bs000i.h.ErrorNo, bs000i.h.ErrorCount + 1);
                        bs000i.h.ErrorNo[bs000i.h.ErrorCount - 1] = bs000i.t.Query[i].QueryNo;
                    }
                }
                update.Close();
                update.JournalOutput = true;
                return status;
	        }
	        catch (Exception ex)
	        {
		        Bf.Errorlog(ex);
                // A failure while opening the database, or anywhere outside the per-entry try,
                // replaces the reply result with severity "S", code 9999 and the exception text.
                bs000i.h.B = bs000i.SetResult("Bs000", "S", 9999, ex.Message);
                return false;
	        }
        } // EOF  End Bs000Proc
        
    } //  End Class Bs000
} // End of Bs000 Namespace
