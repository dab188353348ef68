/*
 * Pushes a message from the server to the logged-in entries in CSLogin.Online. A caller first sets
 * Table and Key, appends statements with AddQuery, then calls Execute. The object overload matches
 * a WaitCallback-style signature, returns at once when no one is online, and otherwise broadcasts
 * in mode 1. Each send goes to a SocketClient on the thread pool, so Execute returns before
 * delivery finishes. ExecuteResult later runs per outcome and removes an entry from CSLogin when
 * its send fails.
 */
using System;
using System.Data.SqlClient;

using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

/***********************************************
 *  サーバ⇒クライアント要求
 *  Cs970Send.cs
 * *********************************************/
namespace GalviRen.Server
{
    /// <summary>
    /// サーバ⇒クライアントへの要求
    /// </summary>
    public class Cs970Send
    {

        public int Load = 0;
        public string[] Query = new string[0];
        /// <summary>
        /// Table is copied into each outgoing message's Load and Key into its Key, once per
        /// recipient.
        /// </summary>
        public int Table = 0;
        public string Key = "";       

        public Cs970Send()
        {
        }

        /// <summary>
        /// クエリを追加する。
        /// </summary>
        /// <param name="query">query</param>
        public void AddQuery( string query)
        {
            try
            {
                // The array grows by one element per call, which keeps queries in the order they
                // were added. Each call copies the existing array.
                Array.Resize(ref Query, Query.Length + 1);
                Query[Query.Length - 1] = query;
            }
            catch ( Exception e )
            {
                throw e;
            }
        }

        public void Execute(object obj)
        {
            try
            {
                if (CSLogin.Online.Count == (int)0)
                {
                    return ;
                }
                Execute( 1, "" );
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
            }
        }
        
        public void Execute(int mode, string ipAddress)
        {
            try
            {
                Cs970i cs970i = new Cs970i();
                cs970i.t.B.Transaction = "Cs970";
                cs970i.t.B.ExecuteMode = (int)INormal.ExecMode.Normal;
                cs970i.t.B.ExecCompany = 999;
                cs970i.t.B.ExecShop = 999;
                cs970i.t.B.ExecUser = 9999;
                cs970i.t.B.ExecPassword = "";

                // Entries with Terminal 0 are never sent to. In mode 2, an entry whose IpAddress
                // equals ipAddress is also skipped, while other modes send to all remaining
                // entries.
                for (int on = 0; on < CSLogin.Online.Count; on++)
                {
                    if (CSLogin.Online[on].Terminal == 0) continue;
                    if (mode == 2)
                    {
                        if (CSLogin.Online[on].IpAddress == ipAddress)
                        {
                            continue;
                        }
                    }
                    cs970i.h.B.Transaction = "Cs970";
                    cs970i.h.Load = this.Table;
                    cs970i.h.Key = this.Key;
                    cs970i.h.QueryCount = Query.Length;
                    // A fresh array is built for each recipient, so its queries are a copy of
                    // Query as it stands at this moment.
                    cs970i.h.Query = new string[Query.Length];;
                    for (int i = 0; i < cs970i.h.QueryCount; i++ )
                    {
                        cs970i.h.Query[i] = Query[i];
                    }
                    // The message text is produced here, before queuing, so reusing the same
                    // Cs970i for the next entry cannot alter what this client sends.
                    SocketClient socketClient = new SocketClient(CSLogin.Online[on].IpAddress, CSLogin.Online[on].RequestPort, cs970i.Cs970hToString());
                    socketClient.OnlineAction += new SocketClient.OnlineActionEventHandler(ExecuteResult);
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback( socketClient.OnlineSendOnly ));
                }
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
            }
        }

        private void ExecuteResult( Object sender, OnlineActionEventArgs e )
        {
            try
            {
                switch( e.Action )
                {
                    case OnlineActionEventArgs.Type.Error :
                        // Console and file output are switched separately by SToC and SToCLog.
                        // Removal and Cancel happen whatever those settings are.
                        if (OnlineDefine.Display.SToC == (int)RALNONOConstant.OnOff.ON)
                        {
                            OnlineDefine.Console.Display("Cs970.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }
                        if (OnlineDefine.Display.SToCLog == (int)RALNONOConstant.OnOff.ON)
                        {
                            Bf.Putfile( Bf.EventType.Warning, "Cs970.Send Error   .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort );
                        }
                        // A failed send removes that address and port from the online list, so
                        // later broadcasts no longer target it.
                        CSLogin.Remove( e.SendIpAddress, e.SendPort);
                        e.Cancel = true;
                        break;
                    case OnlineActionEventArgs.Type.SendNormal :
                        if (OnlineDefine.Display.SToC == (int)RALNONOConstant.OnOff.ON)
                        {
                            OnlineDefine.Console.Display("Cs970.Send Normal  .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort);
                        }
                        if (OnlineDefine.Display.SToCLog == (int)RALNONOConstant.OnOff.ON)
                        {
                            Bf.Putfile( Bf.EventType.Information, "Cs970.Send Normal  .Termid=" + e.SendIpAddress + ".Port=" + e.SendPort );
                        }
                        e.Cancel = true;
                        break;
                }
            }
            catch( Exception se )
            {
                Bf.Errorlog( se );
            }
        }
    }
}
