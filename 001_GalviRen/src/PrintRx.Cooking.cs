/*
 * Prints kitchen tickets for order lines on the receipt station of the shared Printer: one ticket
 * for a single line, one ticket that lays out a batch of lines as a boxed table, or one ticket for
 * a handwritten line with its bitmap. Each method follows the same path: it returns true at once
 * when Printer is null, stores the form in _form, switches the printer to metric mapping, works
 * out a column width, sends each text line with PrintNormal, and finishes with PCutter. Any
 * exception is passed to Common.Bf.Errorlog and turns the result into false, but lines already
 * sent before the failure stay printed. Set breakdowns come from the FillerX2 text of a line, read
 * against codebook kind 180.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace GalviRen
{
    public partial class PrintRx
    {
        /// <summary>
        /// Prints one order line as its own ticket. The layout depends on
        /// Forms.Login.Shop.F.SFormat: 0 and 1 stack name, goods and count on separate lines, while
        /// 2 puts name and count on one padded line. Any other value prints no product block, only
        /// the table line. The bitmap, if given, is saved, disposed and printed under the text.
        /// </summary>
        public bool PrintCooking(Form form, POSPrinter.PrinterInfo info, Data.IOrderHead.StructIOrderHead head, Data.IOrderDetail.StructIOrderDetail detail, System.Drawing.Bitmap image, bool rePrint, bool first)
        {
            String sData;
            int iCount;
            int PrintWidth = 0;
            int JSpaceCount = 0;

            try
            {
                // Having no printer counts as success, so callers treat the ticket as done.
                if (Printer == null) return true;

                _form = form;

                // Metric mapping makes RecLineWidth, used later for the bitmap width, come back in
                // metric units.
                Printer.MapMode = Microsoft.PointOfService.MapMode.Metric;

                //共通パラメータ---------------------->
                sData = "";
                // The guest count on the ticket is the sum of the four head counters, for example
                // 2 + 1 + 1 + 0 gives "(4名)".
                iCount = (head.ComingAdultM + head.ComingAdultW + head.ComingChildM + head.ComingChildW);

                // A non-zero N1 on the printer's codebook entry overrides the device's own
                // characters per line.
                PrintWidth = info.LCodebook.N1 == 0 ? Printer.RecLineChars : info.LCodebook.N1;
                JSpaceCount = 0;
                // Integer half of the width left after 10 cells, used as the padded name width in
                // format 2; a width of 42 gives 16, and 43 also gives 16.
                JSpaceCount = (PrintWidth - 10) / 2;
                //共通パラメータ<----------------------

                //大至急-----------------------------------------------------------------------------------------------------------------------------------------
                if (detail.DStatus == 8)
                {
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PHDouble + "大至急！！！" + PLF);
                }
                //大至急-----------------------------------------------------------------------------------------------------------------------------------------

                //指示出力-----------------------------------------------------------------------------------------------------------------------------------------
                if (detail.SKbn == 9)
                {
                    sData = PHDouble + "(取消)" + PReset;

                    sData += " " + Common.Bf.SetTime( 20, detail.DTime ) + "";
                    sData += " (" + iCount.ToString() + "名)";

                    if (detail.PrintTime != 0 && detail.SKbn != 9)
                    {
                        sData += " (再)"; 
                    }

                    sData += " " + Forms.Be.DispUserName2(detail.DUser);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, sData + PLF);
                }
                else
                {
                    // For a normal line the caller's first flag alone chooses between 初回 and 追加;
                    // the detail itself is not checked.
                    sData = "( 指示 )";
                    if (first)
                    {
                        sData += " 初回";
                    }
                    else
                    {
                        sData += " 追加";
                    }

                    sData += " " + Common.Bf.SetTime( 20, detail.DTime); 
                    sData += " (" + iCount.ToString() + "名)";

                    // A non-zero PrintTime means the line was printed before, so (再) is appended.
                    if (detail.PrintTime != 0 && detail.SKbn != 9)
                    {
                        sData += " (再)"; 
                    }

                    // The staff name from DUser closes the header line in both branches.
                    sData += " " + Forms.Be.DispUserName2(detail.DUser);

                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, sData + PLF);
                }
                //指示出力-----------------------------------------------------------------------------------------------------------------------------------------

                //商品名、部門情報出力-----------------------------------------------------------------------------------------------------------------------------------------
                if (Forms.Login.Shop.F.SFormat == 0 || Forms.Login.Shop.F.SFormat == 1)
                {
                    // Formats 0 and 1 start the product block with a blank line.
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PLF);

                    // The course name (codebook 116 by SeqNo) is put before the goods name only
                    // for group 6 lines with a non-zero SeqNo and an OrderNo3 above 99.
                    if (detail.SGGroup == 6 && detail.SeqNo != 0 && detail.OrderNo3 > 99)
                    {
                        sData = Forms.Be.DispName(detail.Company, 116, (int)detail.SeqNo) + " ";
                    }
                    else
                    {
                        sData = "";
                    }
                    sData += detail.DGoodsName;
                    // ESC|3C is the UnifiedPOS escape for double-high characters; PReset follows
                    // so the next line is not affected.
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt,  "\u001b|3C" + sData + PReset + PLF);
                    
                    // A non-zero SGoods adds the name of a second goods record from Data.LGoods in
                    // parentheses, indented under the main name.
                    if (detail.SGoods != 0)
                    {
                        Data.LGoods lGoods = new Data.LGoods();
                        lGoods.Get(detail.Company, detail.SGoods);
                        sData = "    ( " + lGoods.F.GoodsName + " )";
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, sData + PLF);
                    }

                    //注文数詳細-------------------------------------------------------------------
                    if (detail.FillerX2 == null || detail.FillerX2 == "")
                    {
                        if (detail.SKbn == 9)
                        {
                            // Format "###,##0" groups thousands, so 1234 prints as 1,234 and 0
                            // prints as 0.
                            sData = "\u001b|3C　　▲ " + P2Double + detail.DCount.ToString("###,##0");
                        }
                        else
                        {
                            sData = "\u001b|3C　　× " + P2Double + detail.DCount.ToString("###,##0");
                        }
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, sData + PReset + PLF);
                    }
                    else
                    {
                        // FillerX2 holds a codebook number, a '/', then comma-separated
                        // "item-count" pairs; "5/1-2,3-0" gives codebook 5 with pairs (1,2) and
                        // (3,0). Text without '/' or a pair without '-' throws, and the outer
                        // catch returns false.
                        string[] dim = detail.FillerX2.Split('/');
                        string[] dim2 = dim[1].Split(',');
                        string Setname = "";
                        int X2No = 0;
                        int XCount = 0;
                        Data.LCodebook lCodebook = new Data.LCodebook();
                        // Loads the codebook 180 entry whose number is the part before '/'; its X1
                        // text lists the set items.
                        lCodebook.Get(detail.Company, 180, Common.Bf.ToInt32(dim[0]));
                        for (int j = 0; j < dim2.Length; j++)
                        {
                            string[] dim3 = dim2[j].Split('-');
                            X2No = Common.Bf.ToInt32(dim3[0]);
                            XCount = Common.Bf.ToInt32(dim3[1]);
                            // Items with a zero count are skipped, so in "5/1-2,3-0" only item 1
                            // prints.
                            if (XCount == 0) continue;
                            // X1 is split on '/' and item numbers are 1-based, so X2No 2 picks the
                            // second entry. The name is the part before the first ',' with every
                            // "B" removed, so "AB,9" gives "A". When no entry matches, Setname
                            // keeps the value from the previous pair, or "" on the first pair.
                            string[] dimcode = lCodebook.F.X1.Split('/');
                            sData = "";
                            for (int i = 0; i < dimcode.Length; i++)
                            {
                                if (i+1 ==X2No )
                                {
                                    string[] dimtmp = dimcode[i].Split(',');
                                    Setname = dimtmp[0].Replace("B", "");
                                    break;
                                }
                            }
                            if (detail.SKbn == 9)
                            {
                                // The set item name is passed through SEditZL with 6 so the marks
                                // and counts line up under each other.
                                sData = "⇒　" + Common.Bf.SEditZL(Setname, 6) + "▲　" + P2Double + XCount.ToString("##,##0");
                             }
                             else
                            {
                                sData = "⇒　" + Common.Bf.SEditZL(Setname, 6) + "×　" + P2Double + XCount.ToString("##,##0");
                            }
                            Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "\u001b|3C" + sData + PReset + PLF);
                        }
                    }



                }
                else if (Forms.Login.Shop.F.SFormat == 2)
                {
                    if (detail.SGoods != 0)
                    {
                        Data.LGoods lGoods = new Data.LGoods();
                        lGoods.Get(detail.Company, detail.SGoods);
                        sData = "( " + lGoods.F.GoodsName + " )";
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, sData + PLF);
                    }
                    if (detail.SGGroup == 6 && detail.SeqNo > 0)
                    {
                        sData = Forms.Be.DispName(detail.Company, 116, (int)detail.SeqNo) + " ";
                    }
                    else
                    {
                        sData = "";
                    }
                    // Padding the name to JSpaceCount puts the × or ▲ count at the same column on
                    // every ticket of this width.
                    sData += Common.Bf.SEditZL(detail.DGoodsName, JSpaceCount);

                    if (detail.FillerX2 == null || detail.FillerX2 == "")
                    {
                        if (detail.SKbn == 9)
                        {
                            sData = sData + "▲ " + P2Double + detail.DCount.ToString("#,##0");
                        }
                        else
                        {
                            sData = sData + "× " + P2Double + detail.DCount.ToString("#,##0");
                        }
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "\u001b|3C" + sData + PReset + PLF);
                    }
                    else
                    {
                        // With a set breakdown the name line is sent on its own, with no count,
                        // and each item follows on its own line.
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "\u001b|3C" + sData + PReset + PLF);
                        string[] dim = detail.FillerX2.Split('/');
                        string[] dim2 = dim[1].Split(',');
                        string Setname = "";
                        int X2No = 0;
                        int XCount = 0;
                        Data.LCodebook lCodebook = new Data.LCodebook();
                        lCodebook.Get(detail.Company, 180, Common.Bf.ToInt32(dim[0]));
                        for (int j = 0; j < dim2.Length; j++)
                        {
                            string[] dim3 = dim2[j].Split('-');
                            X2No = Common.Bf.ToInt32(dim3[0]);
                            XCount = Common.Bf.ToInt32(dim3[1]);
                            if (XCount == 0) continue;
                            string[] dimcode = lCodebook.F.X1.Split('/');
                            sData = "";
                            for (int i = 0; i < dimcode.Length; i++)
                            {
                                if (i + 1 == X2No)
                                {
                                    string[] dimtmp = dimcode[i].Split(',');
                                    Setname = dimtmp[0].Replace("B", "");
                                    break;
                                }
                            }
                            if (detail.SKbn == 9)
                            {
                                // This layout uses "#,##0" with a single space after the mark, a
                                // shorter form than formats 0 and 1.
                                sData = "⇒　" + Common.Bf.SEditZL(Setname, 6) + "▲ " + P2Double + XCount.ToString("#,##0");
                            }
                            else
                            {
                                sData = "⇒　" + Common.Bf.SEditZL(Setname, 6) + "× " + P2Double + XCount.ToString("#,##0");
                            }
                            Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "\u001b|3C" + sData + PReset + PLF);
                        }
                    }
                    //注文数詳細-------------------------------------------------------------------
                }
                // A positive Parms_PrintCourceTime adds a planned serving time for course lines.
                if (Program.Parms_PrintCourceTime > 0)
                {
                    if (detail.SGGroup == 6 && detail.SeqNo > 0)
                    {
                        // Builds the order time from DDate and DTime; DateTime.Parse has to accept
                        // the text SetDate and SetTime return, or the outer catch returns false.
                        DateTime dt = DateTime.Parse(Common.Bf.SetDate(20, detail.DDate) + " " + Common.Bf.SetTime(20, detail.DTime));
                        // Each course step adds Parms_PrintCourceTime minutes, for example 18:30
                        // with 15 minutes and SeqNo 3 gives 19:15, printed as "提供予定  19時15分" after
                        // PRight.
                        DateTime dt2 = dt.AddMinutes(Program.Parms_PrintCourceTime * detail.SeqNo);
                        sData = "提供予定  " + dt2.Hour.ToString("00") + "時" + dt2.Minute.ToString("00") + "分";
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PRight + sData + PReset + PLF);
                    }
                }
                // This test matches the earlier layout split, so formats 0 and 1 get the order
                // number on its own line and every other format gets it on the table line.
                if (Forms.Login.Shop.F.SFormat == 0 || Forms.Login.Shop.F.SFormat == 1)
                {
                    // The order number is three parts: OrderNo in the EditOrderNo format, then
                    // OrderNo2 and OrderNo3 as plain integers.
                    sData = "注文No   : " + detail.OrderNo.ToString(Common.Global.EditOrderNo) + "-" + detail.OrderNo2.ToString() + "-" + detail.OrderNo3.ToString();
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PLF + sData + PLF);
                    //テーブル情報--------------------------------------------------------                
                    sData = "卓 " + P2Double + detail.TableNo.Replace("№", "") + PReset;
                    // The floor name comes from codebook 160 for the shop, goes through
                    // SEditLength with 8 and is trimmed of spaces.
                    sData += " (" + Common.Bf.SEditLength(Forms.Be.DispNameS(detail.Company, detail.Shop, 160, detail.Floor), 8).Trim() + ")";
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, sData + PLF);

                }
                else
                {                 //テーブル情報--------------------------------------------------------                
                    sData = "卓 " + P2Double + detail.TableNo.Replace("№", "") + PReset;
                    sData += " (" + Common.Bf.SEditLength(Forms.Be.DispNameS(detail.Company, detail.Shop, 160, detail.Floor), 8).Trim() + ")";
                 // Here the table, floor and order number share one line to save paper.
                 　　sData += " No." + detail.OrderNo.ToString(Common.Global.EditOrderNo) + "-" + detail.OrderNo2.ToString() + "-" + detail.OrderNo3.ToString();
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, sData + PLF);

                }

                //商品名、部門情報出力-----------------------------------------------------------------------------------------------------------------------------------------

                //イメージの追加
                if (image != null)
                {
                    // Image errors are caught on their own and only logged, so a bad bitmap does
                    // not stop the cut or change the true result.
                    try
                    {
                        // The file name is built from the three order number parts, each in its
                        // Global format, so a reprint of the same line writes to the same file in
                        // DataFolder\temp.
                        String fnm = Common.Bf.DataFolder + "\\temp\\" + detail.OrderNo.ToString(Common.Global.EditOrderNo) + "_" + detail.OrderNo2.ToString(Common.Global.EditOrderNo2) + "_" + detail.OrderNo3.ToString(Common.Global.EditOrderNo3) + ".bmp";
                        image.Save(fnm, System.Drawing.Imaging.ImageFormat.Bmp);
                        // The bitmap is disposed here after saving, so the caller must not use it
                        // after this call; PrintBitmap reads the saved file instead.
                        image.Dispose();
                        // The bitmap is printed at the full receipt line width and centred.
                        Printer.PrintBitmap(Microsoft.PointOfService.PrinterStation.Receipt, fnm, Printer.RecLineWidth, Microsoft.PointOfService.PosPrinter.PrinterBitmapCenter);
                    }
                    catch (Exception ex)
                    {
                        Common.Bf.Errorlog( ex , "PrintCooking");
                    }
                }
                //カッター
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PCutter);

                //以上

                return true;
            }
            catch (Exception ex)
            {
                // Every failure in the text part is logged under "PrintCooking" and reported as
                // false; the cut is not sent on this path.
                Common.Bf.Errorlog( ex , "PrintCooking");
                return false;
            }
        }	
        /// <summary>
        /// 厨房印刷
        /// </summary>
        /// <param name="form">親フォーム</param>
        /// <param name="info">プリンタ種類</param>
        /// <param name="head">ヘッダ情報</param>
        /// <param name="detail">注文内容</param>
        /// <param name="rePrint">true :再印刷</param>
        /// <returns>true:Ok false:error</returns>
        public bool PrintCookingGroup(Form form, POSPrinter.PrinterInfo info, Data.IOrderHead.StructIOrderHead head, Data.IOrderDetail.StructIOrderDetail[] detail, bool rePrint)
        {
            // Prints a whole batch of order lines as one boxed table with a mark column, a name
            // column of JSpaceCount cells and a four-cell quantity column. Lines whose OrderNo3 is
            // 0 start a new boxed row, other lines print as indented child rows under them. Set
            // breakdowns from FillerX2 follow as extra child rows.
            String sData;

            int iCount;
            int PrintWidth = 0;
            int JSpaceCount = 0;

            try
            {
                // No printer counts as success, as in PrintCooking.
                if (Printer == null) return true;

                _form = form;

                Printer.MapMode = Microsoft.PointOfService.MapMode.Metric;

                //共通パラメータ---------------------->
                sData = "";
                iCount = (head.ComingAdultM + head.ComingAdultW + head.ComingChildM + head.ComingChildW);

                PrintWidth = info.LCodebook.N1 == 0 ? Printer.RecLineChars : info.LCodebook.N1;
                JSpaceCount = 0;
                // Here 14 cells are reserved for the box borders and the mark and quantity
                // columns, so a width of 42 gives a name column of 14.
                JSpaceCount = (PrintWidth - 14) / 2;
                //共通パラメータ<----------------------

                //大至急-----------------------------------------------------------------------------------------------------------------------------------------
                if (detail.Length > 0)
                {
                    // Only the first line's DStatus decides the urgent banner, and an empty array
                    // prints none.
                    if (detail[0].DStatus == 8)
                    {
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PHDouble + "大至急！！！" + PLF + PLF);
                    }
                }
                //大至急-----------------------------------------------------------------------------------------------------------------------------------------

                //指示出力-----------------------------------------------------------------------------------------------------------------------------------------
                sData = "( 指示 )";

                // When rePrint is set, (再) takes the place of the 初回 and 追加 choice.
                if (rePrint)
                {
                    sData += " (再)";
                }
                else
                {
                    String s = "";
                    // The ticket reads 初回 if any line has OrderNo2 equal to 1, and 追加 otherwise,
                    // which includes an empty array.
                    for (int i = 0; i < detail.Length; i++)
                    {
                        if (detail[i].OrderNo2 == 1)
                        {
                            s += " 初回"; break;
                        }
                    }

                    if (s != "")
                    {
                        sData += s;
                    }
                    else
                    {
                        sData += " 追加";
                    }
                }

                // This header uses SetTime with no line time, so the time does not come from any
                // single detail.
                sData += " " + Common.Bf.SetTime( 20);
                sData += " (" + iCount.ToString() + "名)";

                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, sData + PLF);
                //指示出力-----------------------------------------------------------------------------------------------------------------------------------------

                //商品名、部門情報出力-----------------------------------------------------------------------------------------------------------------------------------------
                int spc = Printer.RecLineSpacing;
                String dType = "";
                // The caller's line spacing is saved in spc and changed to 300 for the table, so
                // the box lines join; it is put back after the bottom border.
                Printer.RecLineSpacing = 300;
                // The top border and the heading row are padded with the same JSpaceCount as the
                // rows, so the columns line up.
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "┌─┬" + Common.Bf.SEditZL("──────────────────", JSpaceCount) + "┬──┐" + PReset + PLF);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "│　│" + Common.Bf.SEditZL("　　品　　名　　　　　　　　　　　　", JSpaceCount) + "│数量│" + PReset + PLF);
                
                for (int i = 0; i < detail.Length; i++)
                {

                    // The mark column shows □ for a new row, ▲ for a cancelled new row, and a
                    // full-width space for child rows.
                    dType = "　";
                    if (detail[i].OrderNo3 == 0)
                    {
                        if (detail[i].SKbn == 9)
                        {
                            dType = "▲";
                        }
                        else
                        {
                            dType = "□";
                        }
                    }
                    // A course line shows its course name in the mark column instead, and a
                    // full-width space indents the goods name.
                    if (detail[i].SGGroup == 6 && detail[i].SeqNo > 0)
                    {
                        // The course name goes through SEditZL with width 1 for the one-cell mark
                        // column.
                        dType = Common.Bf.SEditZL(Forms.Be.DispName(detail[i].Company, 116, (int)detail[i].SeqNo), 1);
                        sData = "　";
                    }
                    else
                    {
                        sData = "";
                    }
                    sData += detail[i].DGoodsName;

                    if (detail[i].FillerX2 == null || detail[i].FillerX2 == "")
                    {
                        // A row whose OrderNo3 is 0 gets a ├─┼ divider above it and its count
                        // right-aligned in four cells by SEditXR with "###0".
                        if (detail[i].OrderNo3 == 0)
                        {
                            Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "├─┼" + Common.Bf.SEditZL("──────────────────", JSpaceCount) + "┼──┤" + PReset + PLF);
                            Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "\u001b|3C│" + PReset + dType + "\u001b|3C│" + Common.Bf.SEditZL( sData , JSpaceCount)  + "│" + Common.Bf.SEditXR(detail[i].DCount.ToString("###0"),4) + "│" + PReset + PLF);
                        }
                        else
                        {
                            Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "\u001b|3C│" + PReset + dType + "\u001b|3C│" + PReset + "□　\u001b|3C" + Common.Bf.SEditZL(sData, JSpaceCount - 2) + "│(" + Common.Bf.SEditXR(detail[i].DCount.ToString("#0"),2) + ")│" + PReset + PLF);
                        }
                    }
                    else
                    {
                        if (detail[i].OrderNo3 == 0)
                        {
                            Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "├─┼" + Common.Bf.SEditZL("──────────────────", JSpaceCount) + "┼──┤" + PReset + PLF);
                            Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "\u001b|3C│" + PReset + dType + "\u001b|3C│" + Common.Bf.SEditZL(sData, JSpaceCount) + "│" + Common.Bf.SEditXR(detail[i].DCount.ToString("###0"), 4) + "│" + PReset + PLF);
                        }
                        else
                        {
                            // With a set breakdown the child row leaves the quantity cell blank,
                            // because the counts appear on the item rows below it.
                            Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "\u001b|3C│" + PReset + dType + "\u001b|3C│" + PReset + "□　\u001b|3C" + Common.Bf.SEditZL(sData, JSpaceCount - 2) + "│    │" + PReset + PLF);
                        }
                        // The mark column is blanked so the set item rows do not repeat the □, ▲
                        // or course name.
                        dType = "　";
                        // FillerX2 is parsed as in PrintCooking: codebook number before '/', then
                        // "item-count" pairs, with zero counts skipped and Setname kept from the
                        // previous pair when no X1 entry matches.
                        string[] dim = detail[i].FillerX2.Split('/');
                        string[] dim2 = dim[1].Split(',');
                        string Setname = "";
                        int X2No = 0;
                        int XCount = 0;
                        Data.LCodebook lCodebook = new Data.LCodebook();
                        lCodebook.Get(detail[i].Company, 180, Common.Bf.ToInt32(dim[0]));
                        for (int j = 0; j < dim2.Length; j++)
                        {
                            string[] dim3 = dim2[j].Split('-');
                            X2No = Common.Bf.ToInt32(dim3[0]);
                            XCount = Common.Bf.ToInt32(dim3[1]);
                            if (XCount == 0) continue;
                            string[] dimcode = lCodebook.F.X1.Split('/');
                            sData = "";
                            for (int k = 0; k < dimcode.Length; k++)
                            {
                                if (k + 1 == X2No)
                                {
                                    string[] dimtmp = dimcode[k].Split(',');
                                    Setname = dimtmp[0].Replace("B", "");
                                    break;
                                }
                            }
                            if (detail[i].SKbn == 9)
                            {
                                sData = Setname ;
                            }
                            else
                            {
                                sData =  Setname ;
                            }
                            if (detail[i].OrderNo3 == 0)
                            {
                                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "\u001b|3C│" + PReset + dType + "\u001b|3C│" + PReset + "□　\u001b|3C" + Common.Bf.SEditZL(sData, JSpaceCount - 2) + "│(" + Common.Bf.SEditXR(XCount.ToString("#0"), 2) + ")│" + PReset + PLF);
                            }
                            else
                            {
                                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "\u001b|3C│" + PReset + dType + "\u001b|3C│" + PReset + "　□　\u001b|3C" + Common.Bf.SEditZL(sData, JSpaceCount - 3) + "│(" + Common.Bf.SEditXR(XCount.ToString("#0"), 2) + ")│" + PReset + PLF);
                            }
                        }
                    }
                }
                // The bottom border closes the table even when the array is empty, so the top
                // border, heading and bottom border still print.
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "└─┴" + Common.Bf.SEditZL("──────────────────", JSpaceCount) + "┴──┘" + PReset + PLF);
                // The saved spacing is put back so later tickets print at normal line spacing.
                Printer.RecLineSpacing = spc;

                //テーブル情報--------------------------------------------------------
                if (detail.Length > 0 && detail[0].TableNo != null && detail[0].TableNo != "")
                {
                    // The first line's table number is used when it is present, otherwise the
                    // head's, with "№" removed in both cases.
                    sData = "卓 " + P2Double + detail[0].TableNo.Replace("№", "") + PReset;
                }
                else
                {
                    sData = "卓 " + P2Double + head.TableNo.Replace("№", "") + PReset;
                }
                // The floor and order number come from the head, so only OrderNo is shown, without
                // the OrderNo2 and OrderNo3 parts.
                sData += " (" + Common.Bf.SEditLength(Forms.Be.DispNameS(head.Company, head.Shop, 160, head.Floor), 8).Trim() + ")";
                sData += " No." + head.OrderNo.ToString(Common.Global.EditOrderNo);
                // The staff name is taken from the first line, and it is left out for an empty
                // array.
                if (detail.Length > 0)
                {
                    sData += " " + Forms.Be.DispUserName2(detail[0].DUser);
                }
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, sData + PLF);

                //カッター
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PCutter);

                // The cut is sent before the true result; the table rows have no bitmap step.
                return true;
            }
            catch (Exception ex)
            {
                // The log tag names the class and method, unlike the tags in the other two
                // methods.
                Common.Bf.Errorlog( ex , "PrintRx.PrintCookingGroup");
                return false;
            }
        }
        /// <summary>
        /// 厨房印刷(イメージ)
        /// </summary>
        /// <param name="form">親フォーム</param>
        /// <param name="info">プリンタ種類</param>
        /// <param name="head">ヘッダ情報</param>
        /// <param name="detail">注文内容</param>
        /// <param name="image">イメージ</param>
        /// <returns>true:Ok false:error</returns>
        public bool PrintCookingImage(Form form, POSPrinter.PrinterInfo info, Data.IOrderHead.StructIOrderHead head, Data.IOrderDetail.StructIOrderDetail detail,System.Drawing.Bitmap image)
        {
            // Prints a handwritten order line: the same header as PrintCooking with ( 手書き ) in
            // place of the 初回 or 追加 text, one padded name line, then the bitmap. There is no count
            // or set breakdown, no course time and no table line.
            String sData;
            int iCount;
            int PrintWidth = 0;
            int JSpaceCount = 0;

            try
            {
                // No printer counts as success, as in the other methods.
                if (Printer == null) return true;

                _form = form;
                Printer.MapMode = Microsoft.PointOfService.MapMode.Metric;

                //共通パラメータ---------------------->
                sData = "";
                iCount = (head.ComingAdultM + head.ComingAdultW + head.ComingChildM + head.ComingChildW);

                PrintWidth = info.LCodebook.N1 == 0 ? Printer.RecLineChars : info.LCodebook.N1;
                JSpaceCount = 0;
                // Same width rule as PrintCooking: half of the line width minus 10 cells, using
                // integer division.
                JSpaceCount = (PrintWidth - 10) / 2;
                //共通パラメータ<----------------------

                //大至急-----------------------------------------------------------------------------------------------------------------------------------------
                if (detail.DStatus == 8)
                {
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PHDouble + "大至急！！！" + PLF);
                }
                //大至急-----------------------------------------------------------------------------------------------------------------------------------------

                //指示出力-----------------------------------------------------------------------------------------------------------------------------------------
                if (detail.SKbn == 9)
                {
                    // A cancelled line gets the (取消) header; the staff name comes before the (再)
                    // test here, and in this branch the test never matches.
                    sData = PHDouble + "(取消)" + PReset;
                    sData += " " + Common.Bf.SetTime( 20, detail.DTime) + "";
                    sData += " (" + iCount.ToString() + "名)";

                    sData += " " + Forms.Be.DispUserName2(detail.DUser);
                    if (detail.PrintTime != 0 && detail.SKbn != 9)
                    {
                        sData += " (再)"; 
                    }

                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, sData + PLF);
                }
                else
                {
                    // A normal line is labelled ( 手書き ), followed by the time, guest count and
                    // staff name, then (再) when PrintTime is non-zero.
                    sData = "( 手書き )";
                    sData += " " + Common.Bf.SetTime(20, detail.DTime);
                    sData += " (" + iCount.ToString() + "名)";

                    sData += " " + Forms.Be.DispUserName2(detail.DUser);
                    if (detail.PrintTime != 0 && detail.SKbn != 9)
                    {
                        sData += " (再)"; 
                    }

                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, sData + PLF);
                }
                //指示出力-----------------------------------------------------------------------------------------------------------------------------------------

                //商品名、部門情報出力-----------------------------------------------------------------------------------------------------------------------------------------
                if (detail.SGoods != 0)
                {
                    // The goods named by SGoods print first, in parentheses and without indent.
                    Data.LGoods lGoods = new Data.LGoods();
                    lGoods.Get(detail.Company, detail.SGoods);
                    sData = "( " + lGoods.F.GoodsName + " )";
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, sData + PLF);
                }
                // The course prefix needs group 6, a positive SeqNo and an OrderNo3 above 99.
                if (detail.SGGroup == 6 && detail.SeqNo > 0 && detail .OrderNo3 >99)
                {
                    sData = Forms.Be.DispName(detail.Company, 116, (int)detail.SeqNo) + " ";
                }
                else
                {
                    sData = "";
                }
                // The name is padded to JSpaceCount and printed in the double-high ESC|3C style.
                sData += Common.Bf.SEditZL(detail.DGoodsName, JSpaceCount);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "\u001b|3C" + sData + PReset + PLF);

                //商品名、部門情報出力-----------------------------------------------------------------------------------------------------------------------------------------

                //イメージの追加
                if (image != null)
                {
                    // As in PrintCooking, image errors are only logged, so the ticket is still cut
                    // and the result stays true.
                    try
                    {
                        // Uses the same temp file name rule as PrintCooking, so both methods write
                        // the same file for the same order line.
                        String fnm = Common.Bf.DataFolder + "\\temp\\" + detail.OrderNo.ToString(Common.Global.EditOrderNo) + "_" + detail.OrderNo2.ToString(Common.Global.EditOrderNo2) + "_" + detail.OrderNo3.ToString( Common.Global.EditOrderNo3) +  ".bmp";
                        image.Save(fnm, System.Drawing.Imaging.ImageFormat.Bmp);
                        // The caller's bitmap is disposed after saving and must not be used after
                        // this call.
                        image.Dispose();
                        // The saved file is printed centred across the receipt line width.
                        Printer.PrintBitmap(Microsoft.PointOfService.PrinterStation.Receipt, fnm, Printer.RecLineWidth, Microsoft.PointOfService.PosPrinter.PrinterBitmapCenter);
                    }
                    catch (Exception ex)
                    {
                        Common.Bf.Errorlog( ex , "PrintRx.PrintCookingImage");
                    }
                }
                //カッター
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PCutter);

                //以上
                return true;
            }
            catch (Exception ex)
            {
               // Text failures are logged under the "PrintCooking" tag, the same tag PrintCooking
               // uses, and give false.
               Common.Bf.Errorlog( ex , "PrintCooking");
                return false;
            }
        }	
    }
}
