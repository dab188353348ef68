/*
 * Runs a batch that cancels aged order details. It reads IOrderHead rows for Global.Company and
 * Global.Shop with OStatus 1 and Recid 0. For each one it reads detail rows with DStatus 1, 2, 3
 * or 8, GGroup other than 7 and Recid 0. Details older than a configured minute limit are
 * collected into one Rx042i with DStatus 7 and passed to Rx042s.Rx042Proc. Each order gets its own
 * transaction, so one failed order rolls back without affecting the others.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Compute;

/***********************************************
 *  自動配送
 *  Rx940s.cs
 * *********************************************/
namespace GalviRen.Server
{
    public class Rx940s
    {
        private int _currDate = 0;
        private int _currTime = 0;

        public Rx940s()
        {
            _currDate  = Bf.SysDate();
            _currTime  = Bf.SysTime();
        }

        /// <summary>
        /// This overload fits a WaitCallback-style signature and always runs mode 1 with user 0. It
        /// logs any exception with the method name.
        /// </summary>
        public void Execute(object obj)
        {
            try
            {
                Execute( 1, 0 );
            }
            catch (Exception e)
            {
                Bf.Errorlog(e, "Rx940s.Execute");
            }
        }

        public void Execute(int mode, int user)
        {
            // The header reader, the detail reader and the per-order transaction each get their
            // own BData object.
            BData get = new BData();
            BData get2 = new BData();
            BData update = new BData();

            Rx042s rx042s = new Rx042s();
            Rx042i rx042i = new Rx042i();

            IOrderHead iorderhead = new IOrderHead();
            IOrderDetail iorderdetail = new IOrderDetail();
 
            CSDate csdate = new CSDate();
            string query = "";

            int Elaps = 0;
            int UpdateCount = 0;
            bool ret = false;
            try
            {
                Bf.Putfile(Bf.EventType.Information, "Rx940s.Execute Start.");

                query  = "Select * From IOrderHead ";
                query += " Where Company=" + Global.Company;
                query += " And   Shop=" + Global.Shop;
                query += " And   OStatus=1";
                query += " And   Recid=0";
                // When the Batch/AutoDelivery setting is 1, headers also need non-zero
                // FDeliveryDate and FDeliveryTime. Otherwise those columns are not checked.
                if( Bf.GetSetting("Batch","AutoDelivery",0,Bf.Systemini) == 1 )
                {
                   query += " And   FDeliveryDate<>0";
                   query += " And   FDeliveryTime<>0";
                }
                
                // CancelTime is compared below against each detail's elapsed minutes, with 20
                // passed as the default.
                int CancelTime = Bf.GetSetting("Batch","AutoDeliveryTime",20,Bf.Systemini);
                get.ExecuteReader(query);
                while (get.Read())
                {
                    iorderhead.F = iorderhead.DataToStruct(get);
                    // A new Rx042i per header keeps one order's details from carrying into the
                    // next order's list.
                    rx042i = new Rx042i();      // 伝票ごとの行
                    query  = "Select * From IOrderDetail ";
                    query += " Where Company=" + iorderhead.F.Company;
                    query += " And   Shop=" + iorderhead.F.Shop;
                    query += " And   OrderNo=" + iorderhead.F.OrderNo;
                    query += " And  (DStatus=1 or DStatus=2 or DStatus=3 or DStatus=8)";
                    query += " And   GGroup<>7";
                    query += " And   Recid=0";
                    get2.ExecuteReader(query);
                    while (get2.Read())
                    {
                        iorderdetail.F = iorderdetail.DataToStruct(get2);
                        try
                        {
                            CSDate.StructElaps elaps = csdate.ComputeElapsTime(iorderdetail.F.DDate, iorderdetail.F.DTime,
                                                                               _currDate, _currTime);
                            // Days are folded into hours before converting to minutes, measured
                            // against the time fixed at construction. For example, Days 1, HH 2
                            // and MM 15 give 26 hours, and 26*60+15 = 1575 minutes, which exceeds
                            // a CancelTime of 20. Exactly 20 minutes is skipped because the test
                            // is <=.
                            elaps.HH = elaps.HH + (elaps.Days * 24);
                            Elaps = elaps.HH * 60 + elaps.MM;
                            if( Elaps <= CancelTime)
                            {
                                continue;
                            }
                        }
                        catch (Exception e)
                        {
                            // A detail whose elapsed time cannot be computed is logged and skipped
                            // instead of stopping the whole batch.
                            Bf.Errorlog(e);
                            continue;
                        }

                        rx042i.t.Company    = iorderhead.F.Company;
                        rx042i.t.Shop   = iorderhead.F.Shop;
                        rx042i.t.OrderNo    = iorderhead.F.OrderNo;
                        rx042i.t.UNo    = iorderhead.F.Filler2;
                        // OrderCount is incremented first, then the array is resized to it, so the
                        // new slot is always at OrderCount-1.
                        rx042i.t.OrderCount ++;

                        Array.Resize( ref rx042i.t.Order     , rx042i.t.OrderCount );
                        rx042i.t.Order[rx042i.t.OrderCount-1]            = new Rx042i.OrderTable();
                        // Each qualifying detail overwrites PrintDate, PrintTime and ExecUser, so
                        // the last one read wins. ExecUser is set to 0 before Rx042Proc runs.
                        rx042i.t.PrintDate      = (int)iorderdetail.F.PrintDate       ;    
                        rx042i.t.PrintTime      = (int)iorderdetail.F.PrintTime       ;    
                        rx042i.t.B.ExecUser     = (int)iorderdetail.F.UpdateUser  ;
                        
                        rx042i.t.Order[rx042i.t.OrderCount-1].OrderNo    = (int)iorderdetail.F.OrderNo  ;
                        rx042i.t.Order[rx042i.t.OrderCount-1].OrderNo2   = (short)iorderdetail.F.OrderNo2 ;
                        rx042i.t.Order[rx042i.t.OrderCount-1].OrderNo3   = (short)iorderdetail.F.OrderNo3 ;
                        rx042i.t.Order[rx042i.t.OrderCount-1].DStatus    = 7;
                        rx042i.t.Order[rx042i.t.OrderCount-1].SGoods     = (int)iorderdetail.F.SGoods;
                    }
                    // get2 is closed so it can run the next header's detail query.
                    get2.Close();

                    // Orders with no qualifying detail skip the transaction and are not counted.
                    if (rx042i.t.OrderCount > 0)
                    {
                        update.Open();
                        update.BeginTransaction();
                        rx042i.t.B.ExecCompany = iorderhead.F.Company;
                        rx042i.t.B.ExecShop = iorderhead.F.Shop;
                        rx042i.t.B.ExecUser = 0;
                        rx042i.t.B.ExecuteMode = 1; 

                        ret = rx042s.Rx042Proc(new Sockets(), update, rx042i);
                        if (ret)
                        {
                            Bf.Putfile(Bf.EventType.Information, "Rx940.Execute.Cancel OrderNo=" + iorderhead.F.OrderNo.ToString(Global.EditOrderNo) + ".CancelCount=" + rx042i.t.OrderCount);
                            update.Commit();
                            update.Close();
                        }
                        else
                        {
                            Bf.Putfile(Bf.EventType.Error, "Rx940s.Execute Cancel Error.OrderNo=" + iorderhead.F.OrderNo.ToString(Global.EditOrderNo) + ".CancelCount=" + rx042i.t.OrderCount);
                            update.Rollback();
                            update.Close();
                        }
                        // UpdateCount counts every order passed to Rx042Proc, whether it committed
                        // or rolled back.
                        UpdateCount++;
                    }
                }
                get.Close();

                Bf.Putfile(Bf.EventType.Information, "Rx940s.Execute End  .Update=" + UpdateCount);
            }
            catch (Exception e)
            {
                Bf.Errorlog(e);
            }

        }
    }
}
