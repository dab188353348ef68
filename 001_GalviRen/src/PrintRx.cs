/*
 * Prints Japanese receipts (領収証) on a POS printer's receipt station, in two layouts, and combines
 * them with an itemised detail print. PrintReceiptDetailMain either passes both documents to
 * OFSCPrint when Program.Parms_PrintMode is 1, or prints the detail, a separator, and then the
 * receipt, and finishes with a cut and the end of a print transaction. Both receipt layouts
 * prepare their data the same way: the line width comes from the codebook N1 or the printer's
 * RecLineChars, and the amount and tax are recomputed when a positive override amount differs from
 * the order's stored amount. They share the class's Printer and formatting strings (PLF, PReset,
 * PUnder and others). They frame the issuer block with a 収入印紙 box only when head.Total reaches
 * Login.Company.F.Filler1.
 */
using System;
using System.Windows.Forms;
using GalviRen.Forms;
using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen
{
    /**************************************/
    /* PRINT  RECEIPT-RX                  */
    /**************************************/
    public partial class PrintRx
    {
        /********************************/
        /* 領収証                       */
        /********************************/
        private Boolean PrintReceiptRotate(Form form, POSPrinter.PrinterInfo info, LCompany lCompany, LShop lShop, IOrderHead.StructIOrderHead head,
                                           IOrderDetail.StructIOrderDetail[] detail, long receiptKin, int width)
        {
            try
            {
                // With no printer the method returns true without printing anything, so a caller
                // sees the same result for a skipped receipt and a printed one.
                if(Printer == null) return true;

                string buf="";
                // A nonzero codebook N1 overrides the printer's own width. For example, N1 = 0
                // with RecLineChars = 42 gives 42. In this layout len is only read on the
                // narrow-paper branch further down.
                int len = (info.LCodebook.N1 == 0) ? Printer.RecLineChars : info.LCodebook.N1;
                // The stored receipt amount and tax are used unless the override below replaces
                // both.
                long kin = head.ReceiptKin;
                long tax = head.UTax;

                //１Ｋ打ち対応
                if (receiptKin > 0)
                {
                    // The override applies only when receiptKin is positive and differs from the
                    // stored amount. For example, receiptKin = 10000 with head.ReceiptKin = 12000
                    // prints 10000, and the tax comes from ComputeTax(1, 10000) instead of
                    // head.UTax. When the two amounts are equal, the stored tax is kept unchanged.
                    if (head.ReceiptKin != receiptKin)
                    {
                        kin = receiptKin;
                        TaxCompute tc = new TaxCompute();
                        TaxCompute.Result result = new TaxCompute.Result();
                        result = tc.ComputeTax(1, kin);
                        tax = result.Tax;
                    }
                }
                /******************/
                /* 領収証         */
                /******************/
                if (width == 80)
                {
                    // On 80-wide paper two blank lines give a top margin; the other width prints
                    // none here.
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " " + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " " + PLF);
                }
                else
                {
                }

                // The customer name passes through Bf.SEditZL with 18 before being printed on the
                // same double-size line as the title and the 様 suffix.
                buf = Bf.SEditZL(head.CustName, 18);
                // The raw escapes are UnifiedPOS sequences: ESC|3C selects double-high characters
                // and ESC|2uC selects underlining for the name.
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, P2Double + "　領　　収　　証　　　　" + "\x1b|3C\x1b|2uC" + buf + "　様" + PReset + PLF);
                if (width == 80)
                {
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " " + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " " + PLF);
                }
                else
                {
                    // On non-80 paper an extra blank line is printed only when the line is wider
                    // than 30 characters, for example len = 42.
                    if (len > 30) Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " " + PLF);
                }
                // No line feed ends this line, so the tax text printed next continues on the same
                // printed line as the amount.
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PHDouble + "           \x1b|2uC\x1b|3C　　金　　額　　　" + EditZenkaku(Forms.Be.DispNumeric(10, kin)) + "　" + PReset);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "( 内消費税  " + Forms.Be.DispNumeric(10, tax) + "　)" + PReset + PLF);
                if (width == 80)
                {
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PLF);
                }
                else
                {
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PLF);
                }

                // The purpose text comes from Forms.Be.DispName with head.Company, 142 and
                // ReceiptCode. A ReceiptCode of 0 leaves it empty, but SEditZL still runs, so the
                // 但し line prints with a blank purpose.
                buf = "";
                if (head.ReceiptCode != 0)
                {
                    buf = Forms.Be.DispName(head.Company, 142, (int)head.ReceiptCode);
                }
                buf = Bf.SEditZL(buf, 15);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "              　　　　　" + PUnder + "但し，" + buf + "として" + PReset + PLF);

                // The boxed layout is chosen when the order total is at least the company's
                // Filler1. For example, Filler1 = 50000 with Total = 50000 prints the box. The
                // test uses head.Total, not the possibly overridden kin.
                if (Login.Company.F.Filler1 <= head.Total)
                {
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " ┌───┐             " + Bf.SetDate(31, head.ReceiptDate) + "    上記正に領収いたしました。" + PReset + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " │収　入│  　" + PReset + "   " + "\x1b|2C" + lCompany.F.CompanyName + PReset + "    " + lShop.F.ShopName + PLF);
                    // Full-width spaces are removed from both address parts before they are joined
                    // on one line after the zip code.
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " │　　　│  　" + PReset + "   〒 " + lCompany.F.Zip + "  " + lCompany.F.Address1.Replace("　", "").Trim() + lCompany.F.Address2.Replace("　", "").Trim() + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " │印　紙│  　" + PReset + "   電話番号  " + lCompany.F.TelD + PLF);

                    // The footer starts with 22 spaces. Fixed-width blanks stand in for a missing
                    // order number or reissue mark, so the later fields keep their columns.
                    buf = "                      ";
                    if (head.OrderNo != 0)
                        buf += "No." + head.OrderNo.ToString(Global.EditOrderNo);
                    else
                        buf += "             ";
                    if (head.ReceiptCount > 1) buf += " ( 再発行 )";
                    else buf += "           ";
                    // A nonzero head.Filler1 is appended as four digits; for example, 12 prints as
                    // " (0012)".
                    if (head.Filler1 != 0) buf = buf + " (" + head.Filler1.ToString("0000") + ")";
                    buf = buf + "     担当  " + PUnder + Bf.SEditZL(Forms.Be.DispUserName2(head.ReceiptUser), 8);
                    // On 80-wide paper the box's bottom edge and the footer go on separate lines.
                    // Otherwise the footer follows the bottom edge on the same line.
                    if (width == 80)
                    {
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " └───┘  　" + PReset + "   " + PLF);
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, buf + PLF);
                    }
                    else
                    {
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " └───┘  " + PReset + buf + PLF);
                    }
                }
                else
                {
                    // Without the box, spaces take its place, so company, address and phone text
                    // start in the same columns as in the boxed layout.
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "            " + PUnder + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "            　" + PReset + "   " + "\x1b|2C" + lCompany.F.CompanyName + PReset + "    " + lShop.F.ShopName + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "            　" + PReset + "   〒 " + lCompany.F.Zip + "  " + lCompany.F.Address1.Replace("　", "").Trim() + lCompany.F.Address2.Replace("　", "").Trim() + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "            　" + PReset + "   電話番号  " + lCompany.F.TelD + PLF);

                    buf = "                      ";
                    if (head.OrderNo != 0)
                        buf += "No." + head.OrderNo.ToString(Global.EditOrderNo);
                    else
                        buf += "             ";
                    if (head.ReceiptCount > 1) buf += " ( 再発行 )";
                    else buf += "           ";
                    if (head.Filler1 != 0) buf = buf + " (" + head.Filler1.ToString("0000") + ")";
                    // The label spacing here ("   担当 ") differs from the boxed branch ("     担当
                    // "), so the staff name column shifts between the two layouts.
                    buf = buf + "   担当 " + PUnder + Bf.SEditZL(Forms.Be.DispUserName2(head.ReceiptUser), 8);
                    if (width == 80)
                    {
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "            　" + PReset + "   " + PLF);
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, buf + PLF);
                    }
                    else
                    {
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "            " + PReset + buf + PLF);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// This is the upright receipt layout, built mostly from centred and right-aligned lines.
        /// It uses len to size the padded fields and to split the address, where the layout above
        /// uses fixed widths.
        /// </summary>
        private Boolean PrintReceipt(Form form, POSPrinter.PrinterInfo info, LCompany lCompany, LShop lShop, IOrderHead.StructIOrderHead head,
                                             IOrderDetail.StructIOrderDetail[] detail, long receiptKin, int width)
        {
            try
            {
                if(Printer == null) return true;

                string buf="";
                int len = (info.LCodebook.N1 == 0) ? Printer.RecLineChars : info.LCodebook.N1;
                long kin = head.ReceiptKin;
                long tax = head.UTax;

                //１Ｋ打ち対応
                if (receiptKin > 0)
                {
                    if (head.ReceiptKin != receiptKin)
                    {
                        kin = receiptKin;
                        TaxCompute tc = new TaxCompute();
                        TaxCompute.Result result = new TaxCompute.Result();
                        result = tc.ComputeTax(1, kin);
                        tax = result.Tax;
                    }
                }
                /******************/
                /* 領収証         */
                /******************/
                if (head.CustName == null || head.CustName == "")
                {
                    // With no customer name, only 様 is printed, through Bf.SEditZR sized (len - 2)
                    // / 2. For example, len = 42 gives 20.
                    buf = Bf.SEditZR("様　", (len - 2) / 2);
                }
                else
                {
                    // A given name is printed with no width limit, unlike the 18 used in the
                    // rotated layout.
                    buf = head.CustName + "　様";
                }

                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PCenter + P2Double + PBold + "領　収　証" + PReset + PLF);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " " + PLF);
                // The name line combines double size with the double-high and underline escapes
                // used in the other layout.
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, P2Double + "\x1b|3C\x1b|2uC" + buf + PReset + PLF);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " " + PLF);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " " + PLF);
                // The amount is converted with EditZenkaku after DispNumeric(10, kin), then
                // centred at double size with underlining.
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PCenter + PHDouble + "\x1b|2uC\x1b|3C金　額　　" + EditZenkaku(Forms.Be.DispNumeric(10, kin)) + PReset + PLF);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PRight + "( 内消費税  " + Forms.Be.DispNumeric(10, tax) + "　)" + PReset + PLF);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PLF);

                buf = "";
                if (head.ReceiptCode != 0)
                {
                    buf = Forms.Be.DispName(head.Company, 142, (int)head.ReceiptCode);
                }
                // The purpose field width scales with the paper: (len - 14) / 2, so len = 42 gives
                // 14.
                buf = Bf.SEditZL(buf, (len-14) / 2);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "但し，" + PUnder + buf + PReset + "として" + PReset + PLF);

                // Date format 30 is passed here, where the rotated layout passes 31.
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, " " + Bf.SetDate(30, head.ReceiptDate) + PLF);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PCenter + "上記正に領収致しました。" + PLF);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PLF);
                if (Login.Company.F.Filler1 <= head.Total)
                {
                    // Each address part longer than len1 = (len - 11) / 2 is cut into two pieces,
                    // so addr holds two to four entries. For example, len = 42 gives len1 = 15,
                    // and a 20-character Address1 becomes 15 + 5.
                    string[] addr = new string[4];
                    int len1 = (len - 11) / 2;
                    int i = 0;
                    if (lCompany.F.Address1.Length > len1)
                    {
                        addr[i++] = lCompany.F.Address1.Substring(0, len1);
                        addr[i++] = lCompany.F.Address1.Substring(len1);
                    }
                    else
                    {
                        addr[i++] = lCompany.F.Address1;
                    }
                    if (lCompany.F.Address2.Length > len1)
                    {
                        addr[i++] = lCompany.F.Address2.Substring(0, len1);
                        addr[i++] = lCompany.F.Address2.Substring(len1);
                    }
                    else
                    {
                        addr[i++] = lCompany.F.Address2;
                    }
                    // The box rows each carry one address piece. When neither part was split,
                    // addr[2] is null, and string concatenation turns it into an empty string, so
                    // the bottom edge prints alone.
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PCenter + "\x1b|3C" + lCompany.F.CompanyName + PReset + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "┌───┐ " + PRight + lShop.F.ShopName + PReset + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "│収　入│ 〒 " + lCompany.F.Zip + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "│　　　│ " + addr[0] + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "│印　紙│ " + addr[1] + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "└───┘ " + addr[2] + PLF);
                    // A fourth piece exists only when both address parts were split, and it is
                    // printed indented under the box.
                    if (addr[3] != null)
                        Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "　　　　　 " + addr[3] + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "　　　　　 TEL " + lCompany.F.TelD + PLF);
                }
                else
                {
                    // Without the box, both address parts are printed whole on their own lines,
                    // with no splitting by len1.
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PCenter + "\x1b|3C" + lCompany.F.CompanyName + PReset + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PRight + lShop.F.ShopName + PReset + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "〒 " + lCompany.F.Zip + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, lCompany.F.Address1 + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, lCompany.F.Address2 + PLF);
                    Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, "電話番号  " + lCompany.F.TelD + PLF);
                }
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PLF);

                // This footer pads only a missing order number. There is no filler for a missing
                // reissue mark, so the fields after it are not column-aligned.
                buf = "";
                if (head.OrderNo != 0)
                    buf += " 伝票  " + head.OrderNo.ToString(Global.EditOrderNo);
                else
                    buf += "                 ";
                if (head.ReceiptCount > 1) buf += " (再発行)";
                if (head.Filler1 != 0) buf = buf + " (" + head.Filler1.ToString("0000") + ")";
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, buf + PLF);

                // The staff name is printed underlined on its own line, sized 8 through SEditZL as
                // in the rotated layout.
                buf = " 担当  " + PUnder + Bf.SEditZL(Forms.Be.DispUserName2(head.ReceiptUser), 8);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, buf + PLF);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /**************************************************/
        /* 領収証と明細の印刷                             */
        /**************************************************/
        public Boolean PrintReceiptDetailMain(Form form, POSPrinter.PrinterInfo print, IOrderHead.StructIOrderHead head, 
                                              IOrderDetail.StructIOrderDetail[] detail, long receiptKin,
                                              Rx100Ticket.TicketStruct[] ticket,
                                              int detailMode)
        {
            // Prints the detail and the receipt as one slip and returns true on success. It
            // returns false only when the OFSC path fails; other errors are logged and rethrown.
            try
            {
                /***************/
                /* OFSCは別   */
                /***************/
                if (Program.Parms_PrintMode == 1)
                {
                    // The OFSC path prints the detail first and stops before the receipt if that
                    // fails. On any failure, op.Message is shown on both the calling form's status
                    // bar and the main menu's.
                    OFSCPrint op = new OFSCPrint();
                    if (!op.PrintDetail(head, detail))
                    {
                        UStatusBar.SetBaseText(form, op.Message);
                        UStatusBar.SetBaseText(Program.CFMenu, op.Message);
                        return false;
                    }

                    if (!op.PrintReceipt(head, detail))
                    {
                        UStatusBar.SetBaseText(form, op.Message);
                        UStatusBar.SetBaseText(Program.CFMenu, op.Message);
                        return false;
                    }
                    return true;
                }

                // The OFSC branch doesn't need Printer, so the null check comes only after it.
                if (Printer == null) return true;

                _form = form;

                // Same width rule as the receipt layouts: a nonzero N1 wins over RecLineChars.
                int len = (print.LCodebook.N1 == 0) ? Printer.RecLineChars : print.LCodebook.N1;
                //明細印刷
                PrintDetail(form, print, head, detail, ticket, false, detailMode);
                // The separator is the Bf.MakeFormat(len, " ") output under the double-high and
                // underline escapes, followed by two blank lines before the receipt.
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, 
                                    "\x1b|3C\x1b|2uC" + Bf.MakeFormat(len, " ") + PReset + PLF);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PLF);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PLF);

                //領収証印刷
                PrintReceiptMain(form, print, head, detail, receiptKin, false);
                // Rotation is set back to Normal on the receipt station before the cutter command
                // is sent.
                Printer.RotatePrint(Microsoft.PointOfService.PrinterStation.Receipt, Microsoft.PointOfService.PrintRotation.Normal);
                Printer.PrintNormal(Microsoft.PointOfService.PrinterStation.Receipt, PCutter);
                // In UnifiedPOS, TransactionPrint with Normal ends transaction mode on the station
                // and prints what was buffered, here the detail, the receipt and the cut together.
                Printer.TransactionPrint(Microsoft.PointOfService.PrinterStation.Receipt, Microsoft.PointOfService.PrinterTransactionControl.Normal);
                return true;
            }
            catch (Exception ex)
            {
                // The log entry is labelled "PrintRx.PrintReceiptMain", so failures from this
                // method appear under that name in the error log.
                Bf.Errorlog(ex, "PrintRx.PrintReceiptMain");
                throw ex;
            }
        }
    }
}
