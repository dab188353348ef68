/*
 * Applies an Mx900 settings request that arrives over a socket. Mx900Socket parses the request
 * text into an Mx900i, records the connection through CSLogin.Update and checks the user's
 * credentials. It then runs Mx900Proc inside one database transaction. Mx900Proc updates the
 * company, shop, user and terminal rows and queues each executed statement on a Cs970Send, which
 * it forwards only in ExecuteMode 0. Mx900Socket commits or rolls back on Mx900Proc's result and
 * always replies with the header. Mx900Proc reads _currAddress, which only Mx900Socket sets, so it
 * expects to be reached through Mx900Socket.
 */
using System;
using System.Text;
using System.Data.Odbc;
using System.Net;
using JRO;


using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Common;

namespace GalviRen.Server
{
  public class Mx900s
  {
    /// <summary>
    /// Filled from the client's remote endpoint in Mx900Socket; Mx900Proc passes _currAddress to
    /// send.Execute.
    /// </summary>
    private string _currAddress = "";
    private string _currPort = "";
    /// <summary>
    /// Captured once in the constructor, so every UPDATE made through one instance carries the same
    /// date and time stamp.
    /// </summary>
    private int _currDate = 0;
    private int _currTime = 0;

    //コンストラクタ
    public Mx900s()
    {
      _currDate = Bf.SysDate();
      _currTime = Bf.SysTime();
    }
    //Socket編
    public void Mx900Socket(Sockets ssocket, StringBuilder requestData)
    {
      BData update = new BData();
      LSecurityLog lSecurityLog = new GalviRen.Data.LSecurityLog();
      Mx900i mx900i = new Mx900i();

      //==== 受信電文から構造体に値を転送する ================

      try
      {
        // If RemoteEndPoint is not an IPEndPoint the cast throws, and the catch below replies with
        // code 9999.
        _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
        _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

        // Parsing must come first, because the header's Transaction is copied from the parsed
        // request.
        mx900i.Mx900tToStruct(requestData);

        //Header値セーブ
        mx900i.h.B.Transaction = mx900i.t.B.Transaction;
        // Cleared so that a successful reply carries an empty type and code 0 unless Mx900Proc
        // calls SetResult.
        mx900i.h.B.ResultType = "";
        mx900i.h.B.ResultCode = 0;
        mx900i.h.B.ResultMessage = "";

        // The login record is updated before the credential check, so rejected requests are
        // recorded too.
        CSLogin.Update(mx900i.t.B.X1, _currAddress, _currPort, mx900i.t.B.ExecCompany, mx900i.t.B.ExecShop, mx900i.t.B.ExecUser, OnlineDefine.RequestPort, (int)mx900i.t.B.ExecuteMode);

        Int16 ret = 0;
        // Any nonzero CheckUser code is sent back as the result code, and no connection is opened.
        if ((ret = lSecurityLog.CheckUser(mx900i.t.B.ExecUser, mx900i.t.B.ExecPassword)) != 0)
        {
          ssocket.Send(mx900i.SetResultString("Mx900", "S", ret, ""), false);
          return;
        }
        //==== 対象データを取得して、送信する ================
        update.Open();
        // All four updates share this transaction, so a failure in a later one also undoes the
        // earlier ones.
        update.BeginTransaction();
        if (Mx900Proc(ssocket, update, mx900i) == true)
        {
          update.Commit();
          update.Close();
        }
        else
        {
          update.Rollback();
          update.Close();
        }

        // These flags are set after either a commit or a rollback.
        CommonEx.CompanyGet = true;
        CommonEx.ShopGet = true;

        // On failure h.B already holds the step-specific result written by Mx900Proc, so the
        // header reports that error.
        ssocket.Send(mx900i.Mx900hToString(), false);
      }
      catch (Exception ex)
      {
        Bf.Errorlog(ex);
        ssocket.Send(mx900i.SetResultString("Mx900", "S", 9999, ex.Message), false);
      }
    }

    //Mx900
    public bool Mx900Proc(Sockets ssocket, GalviRen.Data.BData update, GalviRen.Interface.Mx900i mx900i)
    {
      bool rtn = true;
      string sql = "";
      // Collects only statements that have already executed, because AddQuery runs after each
      // successful Execute.
      Cs970Send send = new Cs970Send();

      try
      {
        sql = "Update LCompany Set ";
        // Numeric fields are appended as they are; only text columns are quoted and passed through
        // SqlText.
        sql += " Flg1=" + mx900i.t.TaxMode;
        sql += ",Flg3=" + mx900i.t.Tax;
        sql += ",Flg5=" + mx900i.t.LimitStart;
        sql += ",Filler1=" + mx900i.t.Insi;
        sql += ",UpdateDate=" + _currDate;
        sql += ",UpdateTime=" + _currTime;
        sql += ",UpdateUser=" + mx900i.t.B.ExecUser;
        sql += " Where Company=" + mx900i.t.B.ExecCompany;

        // Each step fails with its own result code (42, 382, 392, 6) and step tag, and returning
        // false makes the caller roll back.
        if (update.Execute(sql) == false)
        {
          mx900i.h.B = mx900i.SetResult("Mx900", "S", 42, "(Mx900Proc:1) ( 会社:" + mx900i.t.B.ExecCompany + " )");
          return rtn = false;
        }
        send.AddQuery(sql);


        sql = "Update LShop Set ";
        sql += " Flg1=" + mx900i.t.Flg1;
        sql += ",Flg2=" + mx900i.t.Order2;
        sql += ",Flg3=" + mx900i.t.SPrint;
        sql += ",Flg4=" + mx900i.t.RCancelTime;
        sql += ",Flg5=" + mx900i.t.RLimitCode;
        sql += ",Flg6=" + mx900i.t.OPrint;
        sql += ",Flg7=" + mx900i.t.ShopFlg7;
        sql += ",Flg8=" + mx900i.t.Flg8;
        sql += ",Flg9=" + mx900i.t.ShopFlg9;
        sql += ",Flg11=" + mx900i.t.ShopFlg11;
        sql += ",Flg12=" + mx900i.t.ShopFlg12;
        sql += ",Flg17=" + mx900i.t.SFormat; 
        sql += ",Flg18=" + mx900i.t.DFormat;
        sql += ",Flg19=" + mx900i.t.OFormat;
        sql += ",Flg20=" + mx900i.t.KReset;
        sql += ",Flg21=" + mx900i.t.SStatus;
        sql += ",Flg22=" + mx900i.t.DPrint2;
        sql += ",Flg23=" + mx900i.t.Preparation; 
        sql += ",Lang1=" + mx900i.t.Lang1;
        sql += ",Lang2=" + mx900i.t.Lang2;
        sql += ",Lang3=" + mx900i.t.Lang3;
        sql += ",Lang4=" + mx900i.t.Lang4;
        // Example: a comment of A'B becomes 'A''B' in the statement.
        sql += ",Comment1='" + SqlText(mx900i.t.Comment1) + "'";
        sql += ",Comment2='" + SqlText(mx900i.t.Comment2) + "'";
        sql += ",Comment3='" + SqlText(mx900i.t.Comment3) + "'";
        sql += ",UpdateDate=" + _currDate;
        sql += ",UpdateTime=" + _currTime;
        sql += ",UpdateUser=" + mx900i.t.B.ExecUser;
        sql += " Where Company=" + mx900i.t.B.ExecCompany;
        sql += " And   Shop=" + mx900i.t.B.ExecShop;

        if (update.Execute(sql) == false)
        {
          mx900i.h.B = mx900i.SetResult("Mx900", "S", 382, "(Mx900Proc:2) ( 会社:" + mx900i.t.B.ExecCompany + ", 店:" + mx900i.t.B.ExecShop + " )");
          return rtn = false;
        }
        send.AddQuery(sql);

        sql = "Update LUser Set ";
        sql += " Flg2=" + mx900i.t.Flg3;
        sql += ",Flg3=" + mx900i.t.Flg3;
        sql += ",Flg6=" + mx900i.t.Flg6;
        sql += ",UpdateDate=" + _currDate;
        sql += ",UpdateTime=" + _currTime;
        sql += ",UpdateUser=" + mx900i.t.B.ExecUser;

        // This row is selected by the requested t.User, not by ExecUser.
        sql += " Where UserCode=" + mx900i.t.User;

        if (update.Execute(sql) == false)
        {
          mx900i.h.B = mx900i.SetResult("Mx900", "S", 392, "(Mx900Proc:5) ( 担当者:" + mx900i.t.B.ExecUser + " )");
          return rtn = false;
        }
        send.AddQuery(sql);

        sql = "Update LTerminal Set ";
        sql += " TNo=" + mx900i.t.Register;
        sql += ",Shop=" + mx900i.t.Shop;
        sql += ",UserCode=" + mx900i.t.User;
        sql += ",MainSub=" + mx900i.t.MainSub;
        sql += ",Filler2=0";
        sql +=",UpdateDate=0";
        sql +=",UpdateTime=0";
        sql += ",UpdateUser=" + mx900i.t.B.ExecUser;
        // The terminal row is keyed by X1, the same value passed to CSLogin.Update as the terminal
        // identity.
        sql += " Where TermId='" + SqlText(mx900i.t.B.X1) + "'";

        if (update.Execute(sql) == false)
        {
          mx900i.h.B = mx900i.SetResult("Mx900", "S", 6, "(Mx900Proc:6) ( アドレス:" + mx900i.t.TermId + " )");
          return rtn = false;
        }
        send.AddQuery(sql);

        // Written before the caller commits; Company is stored as the constant 1 while Shop takes
        // the requested value.
        Bf.PutSetting("Common", "Company", 1, Bf.DataFolder + "\\Common.ini");
        Bf.PutSetting("Common", "Shop", mx900i.t.Shop, Bf.DataFolder + "\\Common.ini");
        Global.Company = 1;
        Global.Shop = mx900i.t.Shop;

        // The queued statements are forwarded only in ExecuteMode 0.
        if (mx900i.t.B.ExecuteMode == 0)
        {
          send.Load = 1;
          send.Table = 99;
          send.Execute(1, _currAddress);
        }
        return rtn;
      }
      catch (Exception ex)
      {
        Bf.Errorlog(ex);
        mx900i.h.B = mx900i.SetResult("Mx900", "S", 9999, ex.Message);
        return false;
      }
    }

    /// <summary>
    /// Doubles single quotes for embedding in a quoted literal; null yields an empty string.
    /// </summary>
    private static string SqlText(string value)
    {
      return value == null ? "" : value.Replace("'", "''");
    }
  }
}
