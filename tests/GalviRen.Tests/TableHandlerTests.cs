using System.Text;
using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;
using GalviRen.Server;
using Xunit;

namespace GalviRen.Tests
{
    /// <summary>MX220 (table occupancy, also through RX100), MX200 (table master), RX200 (reservations), MX950.</summary>
    public class TableHandlerTests
    {
        static void SeedTable(short company, short shop, short floor, short table, short area)
        {
            TestData.Execute("Delete From ITable Where Company=" + company + " And Shop=" + shop + " And FloorNo=" + floor + " And TableNo=" + table);
            TestData.Execute("Insert into ITable (Company,Shop,FloorNo,TableNo,Attr,TableName) Values ("
                + company + "," + shop + "," + floor + "," + table + "," + area + ",'T" + table + "')");
        }

        static string Table(short company, short table, string column)
        {
            return TestData.Scalar("Select " + column + " From ITable Where Company=" + company + " And Shop=1 And FloorNo=1 And TableNo=" + table);
        }

        static string Mx220(short mode, short company, string tableNo, string oldTableNo, short oldUsing)
        {
            Mx220i m = new Mx220i();
            m.t.B = m.SetHeader("Mx220", company, 1, 7101, "", 0, "TG01", "");
            m.t.B.ExecuteMode = 3;
            m.t.Mode = mode;
            m.t.Company = company;
            m.t.Shop = 1;
            m.t.FloorNo = 1;
            m.t.TableNo = tableNo;
            m.t.Status = 1;
            m.t.OrderNo = 88;
            m.t.OldFloorNo = 1;
            m.t.OldTableNo = oldTableNo;
            m.t.OldUsing = oldUsing;
            return TestServer.Request(m.Mx220tToString().ToString());
        }

        [Fact]
        public void Mx220SeatsTheTablesAndSeatsOfTheTableStringAndReturnsItsSql()
        {
            SeedTable(71, 1, 1, 3, 2);
            SeedTable(71, 1, 1, 5, 4);

            string reply = Mx220(2, 71, "3,№5(1,2)", "", 0);

            string[] f = reply.Split('\t');
            Assert.StartsWith("Mx220\t\t0\t\t2\tUpdate ITable Set", reply);
            Assert.Contains("ITable.TableNo=5", f[6]);
            Assert.Equal(new[] { "71", "1", "88", "1", "3,№5(1,2)", "2" }, new[] { f[7], f[8], f[9], f[12], f[13], f[14] });
            Assert.Equal("1", Table(71, 3, "Status"));
            Assert.Equal("", Table(71, 3, "SeatUsing"));
            Assert.Equal("1", Table(71, 5, "Status"));
            Assert.Equal("1,2", Table(71, 5, "SeatUsing"));
        }

        [Fact]
        public void Mx220ReleaseFreesTheSeatsAndSetsOldUsingOnlyWhenNoSeatIsLeft()
        {
            SeedTable(71, 1, 1, 6, 0);
            TestData.Execute("Update ITable Set Status=1,SeatUsing='1,2' Where Company=71 And Shop=1 And FloorNo=1 And TableNo=6");

            Assert.StartsWith("Mx220\t\t0\t\t1\t", Mx220(9, 71, "", "6(1)", 6));
            Assert.Equal("1", Table(71, 6, "Status"));
            Assert.Equal("2", Table(71, 6, "SeatUsing"));

            Mx220(9, 71, "", "6(2)", 6);
            Assert.Equal("6", Table(71, 6, "Status"));
            Assert.Equal("", Table(71, 6, "SeatUsing"));
        }

        [Fact]
        public void Rx100NewOrderSeatsItsTableAndKeepsTheAreaInSFlg2()
        {
            int today = Bf.SysDate();
            TestData.Execute("Delete From iOrderHead Where Company=72");
            TestData.Execute("Delete From iOrderDetail Where Company=72");
            TestData.Execute("Delete From LCompany Where Company=72");
            TestData.Execute("Insert into LCompany (Company,TDate) Values (72," + today + ")");
            TestData.Execute("Delete From LShop Where Company=72");
            TestData.Execute("Insert into LShop (Company,Shop,OpenDate,OpenTime) Values (72,1," + today + ",100000)");
            SeedTable(72, 1, 1, 7, 4);

            Rx100i r = new Rx100i();
            r.t.B = r.SetHeader("Rx100", 72, 1, 7201, "", 0, "TG02", "");
            r.t.B.ExecuteMode = 1;
            r.t.Mode = 1;
            r.t.Head.Company = 72;
            r.t.Head.Shop = 1;
            r.t.Head.OStatus = 1;
            r.t.Head.Floor = 1;
            r.t.Head.TableNo = "7";
            r.t.Head.ComingAdultM = 2;
            string reply = TestServer.Request(r.Rx100tToString().ToString());

            Assert.StartsWith("Rx100\t\t0\t\t", reply);
            Assert.Equal("1", Table(72, 7, "Status"));
            Assert.Equal("4", TestData.Scalar("Select SFlg2 From iOrderHead Where Company=72 And Shop=1 And TableNo='7'"));

            // 注文の取消は商品の出数を戻す
            string orderNo = TestData.Scalar("Select OrderNo From iOrderHead Where Company=72 And Shop=1 And TableNo='7'");
            TestData.Execute("Delete From LGoods Where Company=72");
            TestData.Execute("Insert into LGoods (Company,Goods,NowCount) Values (72,5,2)");
            TestData.Execute("Insert into iOrderDetail (Company,Shop,OrderNo,OrderNo2,OrderNo3,DGoods,DCount) Values (72,1," + orderNo + ",1,0,5,2)");
            r.t.Mode = 9;
            r.t.Head.OrderNo = int.Parse(orderNo);
            Assert.StartsWith("Rx100\t\t0\t\t", TestServer.Request(r.Rx100tToString().ToString()));
            Assert.Equal("0", TestData.Scalar("Select NowCount From LGoods Where Company=72 And Goods=5"));
        }

        [Fact]
        public void Mx200ReplacesTheTablesOfTheShopOnlyAndStampsITableUpdate()
        {
            TestData.Execute("Delete From ITable Where Company=73");
            SeedTable(73, 1, 1, 1, 0);
            SeedTable(73, 1, 1, 2, 0);
            SeedTable(73, 2, 1, 1, 0);

            Mx200i m = new Mx200i();
            m.t.B = m.SetHeader("Mx200", 73, 1, 7301, "", 0, "TG03", "");
            m.t.B.ExecuteMode = 3;
            m.t.Count = 2;
            m.t.Detail = new ITable.StructITable[2];
            for (int i = 0; i < 2; i++)
            {
                ITable t = new ITable();
                t.StructInitialize(73, 1, (short)(i + 1), (short)(5 + i));
                t.F.TableName = "新" + (5 + i);
                m.t.Detail[i] = t.F;
            }
            string reply = TestServer.Request(m.Mx200tToString().ToString());

            Assert.Equal("Mx200\t\t0\t\t", reply);
            Assert.Equal("5,6", TestData.Scalar("Select Group_Concat(TableNo Order By TableNo) From ITable Where Company=73 And Shop=1"));
            Assert.Equal("新6", TestData.Scalar("Select TableName From ITable Where Company=73 And Shop=1 And FloorNo=2 And TableNo=6"));
            Assert.Equal("1", TestData.Scalar("Select Count(*) From ITable Where Company=73 And Shop=2"));
            Assert.Equal(Bf.SysDate(), Bf.GetSetting("Update", "ITable_UpdateDate", 0, Bf.Optionini));
        }

        static string Rx200(int mode, IReserve.StructIReserve head)
        {
            Rx200i r = new Rx200i();
            r.t.B = r.SetHeader("Rx200", head.Company, 1, 7401, "", 0, "TG04", "");
            r.t.Mode = mode;
            r.t.Head = head;
            return TestServer.Request(r.Rx200tToString().ToString());
        }

        [Fact]
        public void Rx200NewReservationTakesTheShopNumberAndIsInserted()
        {
            TestData.Execute("Delete From IReserve Where Company=74");
            TestData.Execute("Delete From LShop Where Company=74");
            TestData.Execute("Insert into LShop (Company,Shop,LastSNo1) Values (74,1,500)");
            IReserve ir = new IReserve();
            ir.StructInitialize(74, 1, 0);
            ir.F.ReserveDate = 20250101;
            ir.F.CustName = "山田";
            ir.F.TableNo = "2";

            string reply = Rx200(0, ir.F);

            Assert.StartsWith("Rx200\t\t0\t\t", reply);
            Assert.Equal("501", reply.Split('\t')[7]);
            Assert.Equal("山田", TestData.Scalar("Select CustName From IReserve Where Company=74 And Shop=1 And ReserveNo=501"));
            Assert.Equal("501", TestData.Scalar("Select LastSNo1 From LShop Where Company=74 And Shop=1"));
        }

        [Fact]
        public void Rx200ChangeKeepsTheCreateStampCancelMarksTheRowAndAnUnknownNumberIsAnError()
        {
            TestData.Execute("Delete From IReserve Where Company=75");
            IReserve ir = new IReserve();
            ir.StructInitialize(75, 1, 0);
            ir.F.ReserveNo = 600;
            ir.F.CustName = "山田";
            ir.F.CreateDate = 20200101;
            using (BData data = new BData())
            {
                data.Open();
                ir.Insert(data, ir.F);
            }

            ir.F.CustName = "佐藤";
            ir.F.CreateDate = 0;
            Assert.StartsWith("Rx200\tE\t9\t", Rx200(5, ir.F));
            Assert.StartsWith("Rx200\t\t0\t\t", Rx200(1, ir.F));
            Assert.Equal("佐藤", TestData.Scalar("Select CustName From IReserve Where Company=75 And ReserveNo=600"));
            Assert.Equal("20200101", TestData.Scalar("Select CreateDate From IReserve Where Company=75 And ReserveNo=600"));

            Assert.StartsWith("Rx200\t\t0\t\t", Rx200(2, ir.F));
            Assert.Equal("1", TestData.Scalar("Select Recid From IReserve Where Company=75 And ReserveNo=600"));

            ir.F.ReserveNo = 601;
            Assert.StartsWith("Rx200\tE\t620\t", Rx200(1, ir.F));
        }

        [Fact]
        public void Mx950AnswersOkThroughTheSocket()
        {
            Assert.Equal("Mx950\t\t0\t\t", TestServer.Request("Mx950\t1\t76\t1\t7601\t\t0\tTG06\t\t0\t"));
        }
    }
}
