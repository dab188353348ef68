//============================================================================
//*  File Name     : LIC100S.r2cs
//*  System Name   : Computer Name Request
//*  Sub   System  : Server
//*  Briefing      : Computer Name Request Wseb Service Client Proccess
//*  Class Name    : Lic100s
//*  Description   : Web Service Server Computer Name Request Process
//============================================================================
using System;
using System.Collections;
using System.Net;
using System.Text;
using System.Windows.Forms;
using GalviRen.Data;
using GalviRen.Common;

using GalviRen.Interface;
using GalviRen.Compute;

namespace GalviRen.Server {		
// '''============================================================================
// ''' <CLASS_SPEC >
// ''' Function_ID : Lic100s
// ''' Function : Web Service Server Computer Name Request Process
// ''' </CLASS_SPEC>
// '''============================================================================
    public class Lic100s 
    {
        /// <summary>
        /// Shared ILicense used only to turn header license data into the registry string in
        /// UpdateLicenseUserServer.
        /// </summary>
        static public ILicense License = new ILicense();
        /// <summary>
        /// Length in days of the trial license that SearchUserServer grants when the license server
        /// cannot be reached and no license is stored locally.
        /// </summary>
        private const int TestDays = 15;
        private string GcurrAddress = "";
        private string GcurrPort = "";
        /// <summary>
        /// Date and time are captured once in the constructor. Every stamp this instance writes to
        /// the database uses these values, not the time of each request.
        /// </summary>
        private int gcurrDate = 0;
        private int gcurrTime = 0;
        /// <summary>
        /// License server endpoint, read from section "License Server" of the system ini, with the
        /// literals as defaults. SearchUserServer, UpdateLicenseUserServer and
        /// UpdateSerialUserServer forward their requests here.
        /// </summary>
        private string _licenseAddress = Bf.GetSetting("License Server", "ipaddress", "203.0.113.10", Bf.Systemini);
        private string _licensePort = Bf.GetSetting("License Server", "port", "7786", Bf.Systemini);
//================================================
//
//   1.Lic100s
//     外部記憶情報取得
//
//================================================
//
        public Lic100s()
        {
            //======================================
            //   1.システム起動時の初期処理
            //======================================
            //====================================
            //  １．システム日付取得
            //====================================
            gcurrDate = GalviRen.Common.Bf.SysDate();
            //==========================================
            //  ２．時刻
            //==========================================
            gcurrTime = GalviRen.Common.Bf.SysTime();
            // When the stored password equals Global.PasswordFix, requests are forwarded to this
            // machine's own address instead of the configured one. The port stays as configured.
            if (Bf.GetPassword() == Global.PasswordFix)
            {
                _licenseAddress = OnlineDefine.MyIpAddress;
            }

        } // End of Lic100s
//================================================
//
//   2.Lic100Socket
//     直接対話方式
//
//================================================
//
        public void Lic100Socket(Sockets ssocket,StringBuilder requestData)
        {
            BData bflete = new BData();
            LSecurityLog lsecuritylog = new LSecurityLog();
            Lic100i lic100i = new Lic100i();

            try
            {
                // The caller's address and port are kept in fields for the license handlers, which
                // store the address in iLicense.IPAddress and compare it with the address already
                // stored.
                GcurrAddress = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address.ToString();
                GcurrPort = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Port.ToString();
                //====================================
                //  1.Function Parameter Structure Set
                //====================================
                lic100i.Lic100tToStruct(requestData);
                //=======================================
                //  3.ライセンス情報取得
                //=======================================
                ILicense license = new ILicense();
                // The reply header always names transaction "Lic100" and starts with an empty
                // result. Mode handlers overwrite it only when they report an error.
                lic100i.h.B.Transaction = "Lic100";
                lic100i.h.B.ResultType = "";
                lic100i.h.B.ResultCode = 0;
                lic100i.h.B.ResultMessage = "";
                // Default reply data comes from a newly constructed ILicense, so an unknown mode,
                // or a mode that never sets h.Data, returns these fields.
                lic100i.h.Data = license.F;
                //====================================
                //  3.トランザクション開始
                //====================================
				bflete.Open();
                // All mode handlers share this one transaction. It is committed when Lic100Proc
                // returns true and rolled back otherwise. SearchUserServer creates new terminals
                // on a connection of its own, which it commits separately.
                bflete.BeginTransaction();
                //====================================
                //  4.Data Get Process
                //====================================
                bool status = Lic100Proc(ssocket, bflete, lic100i,requestData);
                //====================================
                //  5.Transaction Commit
                //====================================
                if(status == true)
                {
                    bflete.Commit();
					bflete.Close();
					
                }else{
                    bflete.Rollback();
					bflete.Close();
                }
                //=================================
                //  6.クライアントへの返信
                //=================================
                ssocket.Send(lic100i.Lic100hToString(),false);
            }
            catch(Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex);
                // Exceptions, including those rethrown by the handlers, are logged and answered
                // with severity "S", code 9999 and the exception message.
                ssocket.Send(lic100i.SetResultString("Lic100", "S", 9999, ex.Message),false);
            }
//
        } // END OF Lic100Socket
//================================================
//
//   Lic100Proc
//     直接対話方式
//
//================================================
//
        public bool Lic100Proc(Sockets ssocket, BData update, Lic100i lic100i,StringBuilder requestData)
        {
            // Starts as true, so any mode whose handler result is not assigned here reports
            // success and commits.
            bool status = true;

            try
            {
                //
                //handleUserServer
                //
                if (lic100i.t.Mode == (int)MODENO.SEARCH_U)
                {
                    // SearchUserServer rewrites t.Mode to SEARCH_L before forwarding. Returning
                    // here keeps the SEARCH_L check below from also running SearchLicenseServer on
                    // the same request, and the false result from the offline path is dropped,
                    // giving a commit.
                    SearchUserServer(lic100i);
                    return true;
                }
                //
                //handleLicenseServer
                //
                if (lic100i.t.Mode == (int)MODENO.SEARCH_L)
                {
                    // There is no return here. SearchLicenseServer leaves t.Mode unchanged, so
                    // none of the later checks match and the method reaches the final return with
                    // status still true. It commits even when SearchLicenseServer has inserted a
                    // record and returned false.
                    SearchLicenseServer(ssocket, update, lic100i);
                }
                if (lic100i.t.Mode == (int)MODENO.UPDATE_L)
                {
                    status = UpdateLicenseUserServer(ssocket, update, lic100i);
                    return status;
                }
                if (lic100i.t.Mode == (int)MODENO.UPDATE_LL)
                {
                    // The handler's result is not stored, so UPDATE_LL returns true and commits
                    // even when the insert or update fails. Such a failure reaches the client only
                    // through the h.B set inside the handler.
                    UpdateLicenseLicenseServer(ssocket, update, lic100i);
                    return status;
                }
                if (lic100i.t.Mode == (int)MODENO.UPDATE_S)
                {
                    status = UpdateSerialUserServer(ssocket, update, lic100i);
                    return status;
                }
                if (lic100i.t.Mode == (int)MODENO.UPDATE_LS)
                {
                    status = UpdateSerialLicenseServer(ssocket, update, lic100i);
                    return status;
                }

                // Modes not matched above arrive here and return true, leaving the default reply
                // data.
                return status;
            }
            catch(Exception err)
            {
                lic100i.h.B = lic100i.SetResult("Lic100", "S", 9999, err.Message);
                // The reply result is set to severity "S", code 9999 first. The method then
                // returns whatever Bf.Errorlog returns, and that value decides commit or rollback
                // in Lic100Socket.
                return GalviRen.Common.Bf.Errorlog(err);
            }
        } // EOF  End Lic100Proc
        
        
        //================================================
//
//   13.UpdateLicenseUserServer
//
//================================================
//
        private bool UpdateLicenseUserServer(Sockets ssocket, BData update, Lic100i lic100i)
        {
            // Receives the license server's reply lines; only the first element is ever parsed.
            ArrayList result = new ArrayList(10);
            
	        try
	        {
		        //========================
		        //  1.変数宣言
		        //========================
		        IPAddress myAddress = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address;
                // Reverse DNS lookup of the caller's address. The host name becomes TName of a
                // newly created terminal, and a lookup failure is rethrown up to Lic100Proc.
                IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(myAddress); 
		        //==========================
		        //  2.Key 未照合
		        //==========================
		        if((lic100i.t.OldSerialNo != null && lic100i.t.OldSerialNo != "" ) && lic100i.t.Data.SerialNo != lic100i.t.OldSerialNo )
		        {
			        //==========================
			        //  1.Terminal UPDATE
			        //==========================
			        string query = "";
			        // Runs only when the client sends a non-empty OldSerialNo that differs from
			        // its new SerialNo. The terminal row keyed by the old serial is renamed to the
			        // new one, with both values passed through EscapeSql, and the Execute result
			        // is not checked.
			        query = query + "Update LTerminal Set " ;
			        query = query + " TermID='" + EscapeSql(lic100i.t.Data.SerialNo) + "'";
			        query = query  + ",UpdateDate=" + gcurrDate;
			        query = query  + ",UpdateTime=" + gcurrTime;
                    query = query + ",UpdateUser=" + lic100i.t.B.ExecUser;
                    query = query + " Where Termid='" + EscapeSql(lic100i.t.OldSerialNo) + "'";
                    update.Execute(query);
		        }else{
            
                    //========================
                    //  1.Terminal情報取得
                    //========================
                    LTerminal Lterminal = new LTerminal();
			        // Otherwise the terminal is looked up by t.B.X1 on the shared connection. If
			        // it is absent, a new row is inserted with Attr from ExecuteMode, Filler2 set
			        // to 1 and creation stamps; a TNo of 0 becomes terminal 1 with MainSub 1.
			        Lterminal.Get(update, lic100i.t.B.X1);
                    //========================
                    //  Lterminalの有無
                    //========================
                    if (!Lterminal.GetStatus)
                    {
                        //========================
                        //  加算UPDATE処理
                        //========================
                        Lterminal.F.Attr = lic100i.t.B.ExecuteMode;
                        Lterminal.F.TName = hostEntry.HostName;
                        Lterminal.F.Filler2 = 1;
                        Lterminal.F.Filler2 = 1;
                        Lterminal.F.CreateDate = gcurrDate;
                        Lterminal.F.CreateTime = gcurrTime;
                        Lterminal.F.CreateUser = 0;
                        if(Lterminal.F.TNo == 0)
                        {
                            Lterminal.F.TNo = 1;
                            Lterminal.F.MainSub = 1;
                        }
                        Lterminal.Insert(update, Lterminal.F);
                    }
		        }
		        //==========================
		        //  3.License Update boundry
		        //==========================
		        lic100i.t.Mode = (int)MODENO.UPDATE_LL;
		        //==========================
		        //  4.License Server Offline
		        //==========================
		        SocketClient client = new SocketClient();
		        // The request was switched to UPDATE_LL just before this, so the forwarded copy
		        // selects UpdateLicenseLicenseServer when Lic100Proc dispatches it. A false return
		        // from OnlineSecondary is treated as the license server being offline.
		        bool status = client.OnlineSecondary(_licenseAddress  , _licensePort , lic100i.Lic100tToString(), ref result);
		        string s;
		        if(status == false)
		        {
			        // Offline, an error reply and success all end the same way. The client's own
			        // license data becomes the reply data and is stored in the registry value
			        // License, Version is set to "2", and the method returns true.
			        lic100i.h.Data = lic100i.t.Data;
			        s = License.FieldsToString(lic100i.h.Data).ToString(); 
			        Bf.PutRegistory("License", s);           // Window RegStry  Return Close
			        Bf.PutRegistory("Version", "2");           // Window RegStry  Return Close
			        return true;
		        }
		        // The parsed reply's result fields stay in h.B, so a non-empty ResultType from the
		        // license server reaches the client even though h.Data is replaced afterwards.
		        lic100i.Lic100hToStruct(result[0].ToString());
		        //==========================
		        //  6.Transaction Commit
		        //==========================
		        if(lic100i.h.B.ResultType != "")
		        {
		            lic100i.h.Data = lic100i.t.Data;
                    s = License.FieldsToString(lic100i.h.Data).ToString(); 
                    Bf.PutRegistory("License", s);           // Window RegStry  Return Close
                    Bf.PutRegistory("Version", "2");           // Window RegStry  Return Close
			        return true;
				        
		        }
		        //==========================
		        //  7.要求送信データ編集
		        //==========================
		        lic100i.h.Data = lic100i.t.Data;
                s = License.FieldsToString(lic100i.h.Data).ToString();
                Bf.PutRegistory("License", s);           // Window RegStry  Return Close
                Bf.PutRegistory("Version", "2");           // Window RegStry  Return Close
		        return true;
	        }
	        catch (Exception ex)
	        {
		       throw ex;
	        }
        }
        
        #region  SearchUserServer
        //================================================
//
//   14.SearchUserServer
//
//================================================
//
        private bool SearchUserServer(Lic100i lic100i)
        {
            ArrayList result = new ArrayList(10);
            try
            {
                // The mode is changed to SEARCH_L before the request is serialized for forwarding.
                // Lic100Proc returns right after this method, so the change has no local effect.
                lic100i.t.Mode = (int)MODENO.SEARCH_L;
                //======================================
                //  1.Terminal情報取得
                //=====================================
                if (lic100i.t.Data.SerialNo != "")
                {
                    LTerminal Lterminal = new LTerminal();
                    // The terminal is looked up by serial without the shared BData. A missing
                    // terminal is built with StructInitialize and inserted on a separate
                    // connection whose transaction is committed here, so it persists whatever
                    // happens to the outer transaction. The Insert result only decides whether the
                    // log line is written.
                    Lterminal.Get(lic100i.t.Data.SerialNo);
                    //====================================
                    //  2.Terminal情報Error
                    //====================================
                    if (Lterminal.GetStatus == false)
                    {
                        BData update = new BData();
                        update.Open();
                        update.BeginTransaction();
                        Lterminal.StructInitialize(lic100i.t.Data.SerialNo);
                        if (Lterminal.Insert(update, Lterminal.F) == true)
                        {
                            Bf.Putfile(Bf.EventType.ApplicationStart, "LTerminal Create Ok.Terminal=" + lic100i.t.Data.SerialNo);
                        }
                        update.Commit();
                        update.Close();
                    }
                }
                //==========================
                //  2.License Server Offline
                //==========================
                SocketClient client = new SocketClient();
                bool status = client.OnlineSecondary(_licenseAddress, _licensePort, lic100i.Lic100tToString(), ref result);
                if (status == false)
                {
                    // Online 9 marks the reply as answered without the license server.
                    lic100i.h.Online = 9;
                    ILicense license = new ILicense();
                    string Regslicense = Bf.GetRegistory("License");
                    //====================================
                    //  2.Local Empty Check
                    //====================================
                    if (string.IsNullOrEmpty(Regslicense) || Bf.GetPassword() == "PASSWORD_PLACEHOLDER" )
                    {
                        // With no stored license, or when Bf.GetPassword returns the fixed
                        // literal, a trial license is written onto the default reply data. Its
                        // limit date is TestDays (15) days after the construction-time date,
                        // computed by CSDate.DayAdd, with LimitPC 1, LimitHTerm 3 and LimitSOrder
                        // 3.
                        lic100i.h.B = lic100i.SetResult("Lic100", "", 0, "");
                        // Temporary About 15days
                        CSDate cdate = new CSDate();
                        int newDate = cdate.DayAdd(gcurrDate, TestDays);
                        lic100i.h.Data.LimitDate = newDate;
                        lic100i.h.Data.LimitPC = 1;
                        lic100i.h.Data.LimitHTerm = 3;
                        lic100i.h.Data.LimitSOrder = 3;
                        return false;
                    }
                    // Otherwise the stored registry string is parsed and its fields become the
                    // reply data. Lic100Proc discards the false return.
                    license.StringToFields(Regslicense);
                    lic100i.h.Data = license.F;
                    return false;
                }
                // The license server's reply is parsed into h. A non-empty ResultType means it
                // rejected the search, in which case the locally stored license is returned
                // instead and the result is cleared to success.
                lic100i.Lic100hToStruct(result[0].ToString());
                //==========================
                //  6.Transaction Commit
                //==========================
                if (lic100i.h.B.ResultType != "")
                {
                    ILicense license = new ILicense();
                    string Regslicense = GalviRen.Common.Bf.GetRegistory("License");
                    // A missing registry value yields a freshly initialized license. Only null
                    // takes this branch, so an empty string goes on to StringToFields.
                    if (Regslicense == null)
                    {
                        license.StructInitialize("");
                        lic100i.h.Data = license.F;
                        lic100i.h.B = lic100i.SetResult("Lic100", "", 0, "");
                        return false;
                    }
                    lic100i.h.B = lic100i.SetResult("Lic100", "", 0, "");
                    license.StringToFields(Regslicense);
                    lic100i.h.Data = license.F;
                    return false;
                }
                // The first reply line is parsed again, leaving h exactly as the license server
                // sent it.
                lic100i.Lic100hToStruct(result[0].ToString());
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        //================================================
//
//   17.UpdateSerialUserServer
//
//================================================
//
        private bool UpdateSerialUserServer(Sockets ssocket, BData update, Lic100i lic100i)
        {
            ArrayList result = new ArrayList(10);
            try
            {
                // Mode UPDATE_LS makes the forwarded copy select UpdateSerialLicenseServer. A
                // forwarding failure only sets Online to 9 and does not stop the local update.
                lic100i.t.Mode = (int)MODENO.UPDATE_LS;
                //============================
                //  1.License Server Offline
                //==========================
                SocketClient client = new SocketClient();
                bool status = client.OnlineSecondary(_licenseAddress, _licensePort, lic100i.Lic100tToString(), ref result);
                if (status == false)
                {
                    lic100i.h.Online = 9;
                }else{
                    lic100i.Lic100hToStruct(result[0].ToString());
                }
                //===============================
                //  DBUpdate
                //===============================
		        if((lic100i.t.OldSerialNo != null && lic100i.t.OldSerialNo != "" ) 
                && lic100i.t.Data.SerialNo != lic100i.t.OldSerialNo  )
		        {
			        //==========================
			        //  1.Terminal UPDATE
			        //==========================
			        string query = "";
			        // This is the same terminal rename as in UpdateLicenseUserServer, done after
			        // forwarding whether or not the license server answered.
			        query = query + "Update LTerminal Set " ;
			        query = query + " TermID='" + EscapeSql(lic100i.t.Data.SerialNo) + "'";
			        query = query  + ",UpdateDate=" + gcurrDate;
			        query = query  + ",UpdateTime=" + gcurrTime;
                    query = query + ",UpdateUser=" + lic100i.t.B.ExecUser;
                    query = query + " Where Termid='" + EscapeSql(lic100i.t.OldSerialNo) + "'";
                    update.Execute(query);
		        }
                //========================
                //  2.Set Local License 
                //========================
                ILicense license = new ILicense();
                // The client's license data, not the license server's reply, is stored in the
                // registry and returned as h.Data, so any data parsed from the reply is replaced.
                // The result fields in h.B are kept.
                license.F = lic100i.t.Data;
                string Regslicense = license.FieldsToString().ToString();
                GalviRen.Common.Bf.PutRegistory("License", Regslicense);
                GalviRen.Common.Bf.PutRegistory("Version", "2");
                lic100i.h.Data = license.F;
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //================================================
        //
        //   18.UpdateSerialLicenseServer
        //
        //================================================
        //
        private bool UpdateSerialLicenseServer(Sockets ssocket, BData update, Lic100i lic100i)
        {
            ArrayList result = new ArrayList(10);
            try
            {
                //========================
                //  1.Lterminal Key変更
                //========================
                if((lic100i.t.OldLicenseNo != null && lic100i.t.OldLicenseNo != "" ) && lic100i.t.Data.License != lic100i.t.OldLicenseNo  )
		        {
			        // When the client reports a different previous license key, the old iLicense
			        // row is set to Recid 1 with update stamps. The Execute result is not checked.
			        string query = "";
			        query = query + "Update iLicense Set " ;
			        query = query + " Recid=1";
			        query = query  + ",UpdateDate=" + gcurrDate;
			        query = query  + ",UpdateTime=" + gcurrTime;
                    query = query + ",UpdateUser=" + lic100i.t.B.ExecUser;
                    query = query + " Where License='" + EscapeSql(lic100i.t.OldLicenseNo) + "'";
                    update.Execute(query);
		        }
                //=========================
                //  6.LICENSE情報の取得
                //=========================
                ILicense license = new ILicense();
                // The row is looked up by the new key. GetStatus false means there is no row, and
                // then the request data is taken whole and inserted below.
                license.Get(lic100i.t.Data.License);
                IPAddress myAddress = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address;
                IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(myAddress);                
                if (!license.GetStatus)
                {
                    license.F = lic100i.t.Data;
                }
                else
                {	//各フィールド初期化必要！
			        int i = 0;
			        // For an existing row, the stored SirialNoH entries are blanked and refilled
			        // with the request's non-blank entries packed to the front. For example,
			        // request entries "A", "", "B" become "A", "B", "". The stored array must have
			        // at least as many slots as there are non-blank entries.
			        for(i = 0; i < license.F.SirialNoH.Length; i++)
			        {
				        license.F.SirialNoH[i] = "";
			        }
			        int j = 0;
			        for(i = 0; i<lic100i.t.Data.SirialNoH.Length; i++)
			        {
				        if(lic100i.t.Data.SirialNoH[i].Trim() != "")
				        {
				        license.F.SirialNoH[j] = lic100i.t.Data.SirialNoH[i];
				        j = j + 1;
				        }
			        }
			        // For an existing row, the four limits are taken from the request.
			        license.F.LimitDate = lic100i.t.Data.LimitDate;
			        license.F.LimitPC = lic100i.t.Data.LimitPC;
			        license.F.LimitHTerm = lic100i.t.Data.LimitHTerm;
			        license.F.LimitSOrder = lic100i.t.Data.LimitSOrder;
                }
                license.F.SystemName = lic100i.t.Data.SystemName;
                license.F.ComputerName = lic100i.t.Data.ComputerName;
                license.F.SerialNo = lic100i.t.Data.SerialNo;
                // For a new row, AccessCount starts from the request's value and is still
                // incremented.
                license.F.AccessCount += 1;			
                license.F.AccessDate = gcurrDate;
                license.F.AccessTime = gcurrTime;
                license.F.Version = lic100i.t.Data.Version;
                license.F.Domain = hostEntry.HostName;
                license.F.IPAddress = GcurrAddress;
                license.F.Os = lic100i.t.Data.Os;
                license.F.Framework = lic100i.t.Data.Framework;
                // GetStatus from the earlier Get still decides between insert and update, because
                // replacing the row data does not change the lookup status.
                if (!license.GetStatus)                // Select Status Get
                {
                    license.F.CreateDate = gcurrDate;           // Create Date
                    license.F.CreateTime = gcurrTime;           // Create Time
                    license.F.CreateUser = lic100i.t.B.ExecUser;              // Create ExecUser

                    // An Insert or Update failure logs the key, sets severity "S" with
                    // ERRORNO.s9702 and returns false. Lic100Socket then rolls back the shared
                    // transaction.
                    if(!license.Insert(update, license.F))               // iLicense Insert Status Check
                    {
                        Bf.Putfile(Bf.EventType.ApplicationStart, "Lic100s.UpdateSerialLicenseServer.iLicense Insert Error.Key=" + lic100i.t.Data.License);
                        lic100i.h.B = lic100i.SetResult("Lic100", "S", (int)ERRORNO.s9702, "");               // iLicense Insert Status Check
                        return false;
                    }

                }else{
                    license.F.UpdateDate = gcurrDate;           // Update Date
                    license.F.UpdateTime = gcurrTime;           // Update Time
                    license.F.UpdateUser = lic100i.t.B.ExecUser;              // Update ExecUser
                    if (!license.Update(update, license.F))               // iLicense Update Status Check
                    {
                        Bf.Putfile(Bf.EventType.ApplicationStart, "Lic100s.UpdateSerialLicenseServer.iLicense Update Error.Key=" + lic100i.t.Data.License);
                        lic100i.h.B = lic100i.SetResult("Lic100", "S", (int)ERRORNO.s9702, "");                                           // iLicense Update Status Check
                        return false;
                    }
                }
                //========================
                //  7.戻りデータ
                //========================
                lic100i.h.Data = license.F;
                //========================
                //  8.PROC正常ｴﾝﾄﾞ
                //========================
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //================================================
//
//   19.UpdateLicenseLicenseServer
//
//================================================
//
        private bool UpdateLicenseLicenseServer(Sockets ssocket, BData update, Lic100i lic100i)
        {
                //==============================
                //  1.License情報の取得
                //==============================
                try
                {
                ILicense license = new ILicense();
                license.Get(lic100i.t.Data.License);
                IPAddress myAddress = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address;
                IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(myAddress);                
                if (!license.GetStatus)
                {
                    // A new row is built from the request, with AccessCount 1 and StartDate set to
                    // the construction-time date. An insert failure yields "E" with ERRORNO.e9701.
                    license.F = lic100i.t.Data;
                    license.F.SystemName = lic100i.t.Data.SystemName;
                    license.F.ComputerName = lic100i.t.Data.ComputerName;
                    license.F.SerialNo = lic100i.t.Data.SerialNo;
                    license.F.AccessCount = 1;
                    license.F.AccessDate = gcurrDate;
                    license.F.AccessTime = gcurrTime;
                    license.F.Version = lic100i.t.Data.Version;
                    license.F.Domain = hostEntry.HostName;
                    license.F.IPAddress = GcurrAddress;
                    license.F.Os = lic100i.t.Data.Os;
                    license.F.Framework = lic100i.t.Data.Framework;
                    license.F.StartDate = gcurrDate;
                    license.F.CreateDate = gcurrDate;           // Create Date
                    license.F.CreateTime = gcurrTime;           // Create Time
                    license.F.CreateUser = lic100i.t.B.ExecUser;              // Create ExecUser
                    if(!license.Insert(update, license.F))				// iLicense Insert Status Check
                    {
                        lic100i.h.B = lic100i.SetResult("Lic100", "E", (int)ERRORNO.e9701, "");               // iReset Setting_Request
                        return false;
                    }

                }else{
                    license.F.AccessDate = gcurrDate;
                    license.F.AccessTime = gcurrTime;
                    // When the stored address is non-empty and differs from the caller's, a
                    // warning showing the old and new addresses is logged between two blank
                    // warning lines. The row is still updated and the stored address overwritten.
                    if (license.F.IPAddress != GcurrAddress && license.F.IPAddress != "")
                    {
                        Bf.Putfile(Bf.EventType.Warning, "");
                        Bf.Putfile(Bf.EventType.Warning, "ライセンス発行しているIPアドレスと今回受信したIPアドレスが違います。" + license.F.IPAddress + "⇒" + GcurrAddress);
                        Bf.Putfile(Bf.EventType.Warning, "");
                    }
                    license.F.SystemName = lic100i.t.Data.SystemName;
                    license.F.ComputerName = lic100i.t.Data.ComputerName;
                    license.F.SerialNo = lic100i.t.Data.SerialNo;
                    license.F.AccessCount += 1;
                    license.F.AccessDate = gcurrDate;
                    license.F.AccessTime = gcurrTime;
                    license.F.Version = lic100i.t.Data.Version;
                    license.F.Domain = hostEntry.HostName;
                    license.F.IPAddress = GcurrAddress;
                    license.F.Os = lic100i.t.Data.Os;
                    license.F.Framework = lic100i.t.Data.Framework;
                    license.F.UpdateDate = gcurrDate;           // Update Date
                    license.F.UpdateTime = gcurrTime;           // Update Time
                    license.F.UpdateUser = lic100i.t.B.ExecUser;
                    if (license.Update(update, license.F)==false)				// iLicense Update Status Check
                    {
                        // An update failure yields "E" with ERRORNO.e9703. Lic100Proc discards
                        // this false result, so the transaction still commits.
                        lic100i.h.B = lic100i.SetResult("Lic100", "E", (int)ERRORNO.e9703, "");			// iReset Setting_Request
                        return false;
                    }
                }
                //========================
                //  7.戻りデータ
                //========================
                lic100i.h.Data = license.F;
                //========================
                //  8.PROC正常ｴﾝﾄﾞ
                //========================
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //================================================
//
//   20.SearchLicenseServer
//
//================================================
//
        private bool SearchLicenseServer(Sockets ssocket, BData update, Lic100i lic100i)
        {
            try
            {
                //====================================
               //  1.SerialNo Request
               //====================================
                ILicense license = new ILicense();
                IPAddress myAddress = ((IPEndPoint)(ssocket.WorkSockets.RemoteEndPoint)).Address;
                //======================================
                //  1.Key未入力
                //======================================
                if (lic100i.t.Data.License == null || lic100i.t.Data.License == "")
                {
                    // A missing or empty license key returns false before any DNS lookup or
                    // database access, and Lic100Proc still returns true.
                    return false;
                }
                IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(myAddress);                
                //========================
                //  8.初期化
                //========================
                bool success = license.Get(lic100i.t.Data.License);
                
                if (!success)
                {
                    // For an unknown key, the reply carries error e701 and echoes the request
                    // data. A new iLicense row built from the request is still inserted on the
                    // shared transaction, which Lic100Proc commits, and the Insert result is not
                    // checked.
                    lic100i.h.B = lic100i.SetResult("Lic100", "E",  (int)ERRORNO.e701, "");  //受付番号に対応するデータが見つかりません.有効な受付番号を入力して下さい。
                    lic100i.h.Data = lic100i.t.Data;
                    license.F = lic100i.t.Data;
                    license.F.SystemName = lic100i.t.Data.SystemName;
                    license.F.ComputerName = lic100i.t.Data.ComputerName;
                    license.F.SerialNo = lic100i.t.Data.SerialNo;
                    license.F.AccessCount = 1;
                    license.F.AccessDate = gcurrDate;
                    license.F.AccessTime = gcurrTime;
                    license.F.Version = lic100i.t.Data.Version;
                    license.F.Domain = hostEntry.HostName;
                    license.F.IPAddress = GcurrAddress;
                    license.F.Os = lic100i.t.Data.Os;
                    license.F.Framework = lic100i.t.Data.Framework;
                    license.F.StartDate = gcurrDate;
                    license.F.CreateDate = gcurrDate;           // Create Date
                    license.F.CreateTime = gcurrTime;           // Create Time
                    license.F.CreateUser = lic100i.t.B.ExecUser;              // Create ExecUser
                    license.Insert(update, license.F);
                    return false;	// iReset Setting_Request
                }
                // For a known key, the reply echoes the request data rather than the stored row.
                // The stored row takes the request's Status and client fields, gains one
                // AccessCount and gets update stamps.
                lic100i.h.Data = lic100i.t.Data;
                license.F.Status = lic100i.t.Data.Status;
                license.F.SystemName = lic100i.t.Data.SystemName;
                license.F.ComputerName = lic100i.t.Data.ComputerName;
                license.F.SerialNo = lic100i.t.Data.SerialNo;
                license.F.AccessCount += 1;
                license.F.AccessDate = gcurrDate;
                license.F.AccessTime = gcurrTime;
                license.F.Version = lic100i.t.Data.Version;
                license.F.Domain = hostEntry.HostName;
                license.F.IPAddress = GcurrAddress;
                license.F.Os = lic100i.t.Data.Os;
                license.F.Framework = lic100i.t.Data.Framework;
                license.F.UpdateDate = gcurrDate;           // Update Date
                license.F.UpdateTime = gcurrTime;           // Update Time
                license.F.UpdateUser = lic100i.t.B.ExecUser;              // Update ExecUser
                success = license.Update(update, license.F);
                // Both a failed and a successful Update return true.
                if (success == false)
                { 
                    return true;	// iReset Setting_Request
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            //
        } // EOF  End SearchLicenseServer

        /// <summary>
        /// Doubles each single quote so the value can sit inside an SQL string literal, and maps
        /// null to an empty string: "a'b" becomes "a''b".
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
	
    } //  End Class Lic100
} // End of LIC100 Namespace
