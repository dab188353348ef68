/*
 * Returns iSummary rows with Group1 11 for the caller's company and shop within a GDate range,
 * adding a customer name pair to each row. Rx172Socket logs start and completion with the client
 * address, records the login and calls Rx172Proc. Rx172Proc appends one header string plus "/LF"
 * per row to response and sends it in chunks once it grows past 32000 characters. Rx172Socket then
 * sends the remainder, or only the error header if Rx172Proc returned false. It runs no credential
 * check and no transaction, because it only reads.
 */
using System;
using System.Text;

using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Common;

namespace GalviRen.Server
{
  public class Rx172s
  {
    public static object thisLock = new Object();

    private string _currAddress = "";
    private string _currPort = "";
    private int _currDate = 0;
    private int _currTime = 0;

    /// <summary>
    /// Created per request only when DebugWatch is true, and stopped under the same check.
    /// </summary>
    private System.Diagnostics.Stopwatch _sw = null;

    //コンストラクタ
    public Rx172s()
    {
      _currDate = Bf.SysDate();
      _currTime = Bf.SysTime();
    }
    //Socket編
    public void Rx172Socket(Sockets ssocket, StringBuilder requestData)
    {
      LSecurityLog lSecurityLog = new GalviRen.Data.LSecurityLog();
      Rx172i rx172i = new Rx172i();

      try
      {

        if (OnlineDefine.DebugWatch == true)
        {
          _sw = new System.Diagnostics.Stopwatch();
          _sw.Start();
        }

        StringBuilder response = new StringBuilder("");

        // Refreshed for every request, not just in the constructor.
        _currDate = Bf.SysDate();
        _currTime = Bf.SysTime();
        _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
        _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();
        OnlineDefine.Console.Display("Rx172.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);
        Bf.Putfile(Bf.EventType.System, "Rx172.Proc Start   .IP=" + _currAddress + ".Port=" + _currPort);

        //==== 受信電文から構造体に値を転送する ================

        rx172i.Rx172tToStruct(requestData);

        //Header値セーブ
        rx172i.h.B.Transaction = rx172i.t.B.Transaction;
        rx172i.h.B.ResultType = "";
        rx172i.h.B.ResultCode = 0;
        rx172i.h.B.ResultMessage = "";

        CSLogin.Update(rx172i.t.B.X1, _currAddress, _currPort, rx172i.t.B.ExecCompany, rx172i.t.B.ExecShop, rx172i.t.B.ExecUser, OnlineDefine.RequestPort, (int)rx172i.t.B.ExecuteMode);

        //========== 対象データ取得処理  ==================
        if (Rx172Proc(ssocket, rx172i, response) == true)
        {
          //フッタまで送信する
          ssocket.Send(response, false);
        }
        else
        {
          //Header及びエラーのデータを送信する
          ssocket.Send(rx172i.Rx172hToString(), false);
        }

        string msecMes = "";
        if (OnlineDefine.DebugWatch == true)
        {
          _sw.Stop();
          msecMes = "/Elaps(mmSec) = " + _sw.ElapsedMilliseconds;
        }
        OnlineDefine.Console.Display("Rx172.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + msecMes);
        Bf.Putfile(Bf.EventType.System, "Rx172.Proc Complete.IP=" + _currAddress + ".Port=" + _currPort + msecMes);

      }
      catch (Exception ex)
      {
        Bf.Errorlog(ex);
        ssocket.Send(rx172i.SetResultString("Rx172", "S", 9999, ex.Message), false);
      }
    }

    //Rx172
    public bool Rx172Proc(Sockets ssocket, GalviRen.Interface.Rx172i rx172i, StringBuilder response)
    {
      // rdata scans the summary rows, while query performs one customer lookup per row; both are
      // closed in finally.
      BData rdata = new BData();
      BData query = new BData();

      bool rtn = true;

      try
      {

        string sql = "";

        ICustomer mCustomer = new GalviRen.Data.ICustomer();
        ISummary mStruct = new GalviRen.Data.ISummary();

        sql = "Select * From iSummary";
        sql += " Where iSummary.Company=" + rx172i.t.B.ExecCompany;
        // Both bounds are inclusive: with GDateF 5 and GDateT 7, the rows dated 5, 6 and 7 match.
        sql += " And  (iSummary.GDate>=" + rx172i.t.GDateF + " And   iSummary.GDate<=" + rx172i.t.GDateT + ")";
        sql += " And   iSummary.Shop=" + rx172i.t.B.ExecShop;
        sql += " And   iSummary.Group1=11";
        sql += " Order By iSummary.Field1, iSummary.Field2";
        rdata.ExecuteReader(sql);

        //==== 対象データを取得して、送信する ================

        while (rdata.Read() == true)
        {
          mStruct.F = mStruct.DataToStruct(rdata);
          // Filler1 0 means no customer, so no lookup is made and the names are blanked.
          if (mStruct.F.Filler1 == 0)
          {
            // The names are reassigned on every row, so a value never carries over from the
            // previous row into the shared h.
            rx172i.h.PName = "";
            rx172i.h.PNamex = "";
          }
          else
          {
            sql = "Select iCustomer.CName, iCustomer.CNamex From iCustomer ";
            sql += "Where iCustomer.Company=" + mStruct.F.Company;
            // Matched on Company and CustNo, taking at most one row; when there is no match, both
            // names are blanked.
            sql += "  And iCustomer.CustNo=" + mStruct.F.Filler1 + " LIMIT 1";

            query.ExecuteReader(sql);
            if (query.Read())
            {
              rx172i.h.PName = query.ToString(0);
              rx172i.h.PNamex = query.ToString(1);
            }
            else
            {
              rx172i.h.PName = "";
              rx172i.h.PNamex = "";
            }
          }
          rx172i.h.Data = mStruct.F;
          response.Append(rx172i.Rx172hToString() + "/LF");
          // Checked only after a whole row has been appended, so a row is never split across
          // sends; a chunk may exceed 32000 by one row.
          if (response.Length > 32000)
          {
            ssocket.Send(response, true);
            response.Length = 0;
          }
        }
        return rtn;
      }
      catch (Exception ex)
      {
        // Records code 9999 in the header, which the caller sends when this returns false.
        rx172i.h.B = rx172i.SetResult("Rx172", "S", 9999, ex.Message);
        return Bf.Errorlog(ex);
      }
      finally
      {
        // Runs on success, error and return alike, so neither reader stays open.
        rdata.Close();
        query.Close();
      }
    }
  }
}
