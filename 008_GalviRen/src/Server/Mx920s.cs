/*
 * Reads or stores the mail-sending settings kept under the registry key "MailSend" for Mx920
 * requests. Mx920Socket parses the request, records the login, checks credentials only for Modes 1
 * and 7, then runs Mx920Proc between BeginTransaction and Commit or Rollback, and replies with the
 * header. Mode 0 loads the stored value into h.Data, while Modes 1 and 7 save t.Data and clear
 * Mx930s.MailFlg. Mode 7 then also runs the mail timer once.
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
  public class Mx920s
  {
    private string _currAddress = "";
    private string _currPort = "";
    private int _currDate = 0;
    private int _currTime = 0;

    //コンストラクタ
    public Mx920s()
    {
      _currDate = Bf.SysDate();
      _currTime = Bf.SysTime();
    }
    //Socket編
    public void Mx920Socket(Sockets ssocket, StringBuilder requestData)
    {
      BData update = new GalviRen.Data.BData();
      LSecurityLog lSecurityLog = new GalviRen.Data.LSecurityLog();
      GalviRen.Interface.Mx920i mx920i = new GalviRen.Interface.Mx920i();

      //==== 受信電文から構造体に値を転送する ================

      try
      {
        _currAddress = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Address.ToString();
        _currPort = ((System.Net.IPEndPoint)ssocket.WorkSockets.RemoteEndPoint).Port.ToString();

        mx920i.Mx920tToStruct(requestData);

        //Header値セーブ
        mx920i.h.B.Transaction = mx920i.t.B.Transaction;
        mx920i.h.B.ResultType = "";
        mx920i.h.B.ResultCode = 0;
        mx920i.h.B.ResultMessage = "";

        CSLogin.Update(mx920i.t.B.X1, _currAddress, _currPort, mx920i.t.B.ExecCompany, mx920i.t.B.ExecShop, mx920i.t.B.ExecUser, OnlineDefine.RequestPort, (int)mx920i.t.B.ExecuteMode);

        //==== 対象データを取得して、送信する ================
        Int16 ret = 0;
        // Mode 0 only reads the setting, so it proceeds without a credential check.
        if (mx920i.t.Mode == 1 || mx920i.t.Mode == 7)
        {
          if ((ret = lSecurityLog.CheckUser(mx920i.t.B.ExecUser, mx920i.t.B.ExecPassword)) != 0)
          {
            ssocket.Send(mx920i.SetResultString("Mx920", "S", ret, ""), false);
            return;
          }
        }

        update.Open();
        update.BeginTransaction();
        if (Mx920Proc(ssocket, update, mx920i) == true)
        {
          update.Commit();
          update.Close();
        }
        else
        {
          update.Rollback();
          update.Close();
        }
        ssocket.Send(mx920i.Mx920hToString(), false);

      }
      catch (Exception ex)
      {
        Bf.Errorlog(ex);
        ssocket.Send(mx920i.SetResultString("Mx920", "S", 9999, ex.Message), false);
      }
    }

    //Mx920
    public bool Mx920Proc(Sockets ssocket, GalviRen.Data.BData update, GalviRen.Interface.Mx920i mx920i)
    {
      try
      {
        string mailId = "";
        int cnt;
          
          // With a null or empty registry value, h.Data keeps its default; cnt starts at 0 and is
          // passed by ref.
          if (mx920i.t.Mode == 0)
          {
            mailId = Bf.GetRegistory("MailSend");
            cnt = 0;
            if (mailId != null && mailId != "")
            {
              mx920i.h.Data = mx920i.MailStringToStruct(mailId, ref cnt);
            }
          }
          if (mx920i.t.Mode == 1 || mx920i.t.Mode == 7)
          {
            mailId = mx920i.MailStructToString(mx920i.t.Data);
            Bf.PutRegistory("MailSend", mailId);
            // MailFlg is a static on Mx930s, so clearing it affects every Mx930s user.
            Mx930s.MailFlg = false;
          }
          if (mx920i.t.Mode == 7)
          {
            Mx930s mx930s = new Mx930s();
            // MailMode is static and is set before Mx930Timer runs on a new instance with a null
            // argument.
            Mx930s.MailMode = 7;
            mx930s.Mx930Timer(null);
          }
        return true;
      }
      catch (Exception ex)
      {
        Bf.Errorlog(ex);
        // The caller rolls back and sends this header with code 9999.
        mx920i.h.B = mx920i.SetResult("Mx920", "S", 9999, ex.Message);
        return false;
      }
    }
  }
}
