/*
 * Upgrades the license record kept in the registry from the version 1 string layout to the version
 * 2 layout. ConvertionExecute reads the "License" value and parses it with
 * ILicense.Ver0StringToFields. It then copies every field into the instance's F structure and
 * serializes that with FieldsToString. Finally it writes the backup, the new string and the
 * version marker, in that order. Progress goes to Bf.Putfile, and exceptions raised inside are
 * logged rather than rethrown.
 */
using System;
using GalviRen.Data;

namespace GalviRen.Common
{
    public class CommonEtc
    {
        public void ConvertionExecute()
        {
            try
            {
                // One instance supplies the old-format parser, the F structure being filled and
                // the new-format serializer.
                ILicense i = new ILicense();

                // 現在のライセンス情報を取得
                string val = Bf.GetRegistory("License");

                // キーがなければ何もしない
                if (val != null && val != "" )
                {
                    // 途中経過書き込み
                    Bf.Putfile(Bf.EventType.ApplicationRun, "ライセンス情報のコンバートを開始します。(Version 1 ⇒ Version 2)");

                    //------旧形式の文字列を構造体に変換------
                    ILicense.StructILicenseVer0 fld0 = new ILicense.StructILicenseVer0();
                    fld0.Option = new short[10];
                    fld0.SirialNoH = new string[32];
                    fld0.SirialNoS = new string[32];
                    // The returned struct replaces fld0 as a whole, so the loops below copy from
                    // the arrays the parser produced.
                    fld0 = i.Ver0StringToFields(val);

                    //------新形式のデータ形へ変換------
                    i.F.Option = new short[10];
                    i.F.SirialNoH = new string[32];
                    // SirialNoS grows from 32 to 96 entries. Entries past the old array's length
                    // stay null.
                    i.F.SirialNoS = new string[96];

                    i.F.Recid = fld0.Recid;
                    i.F.License = fld0.License;
                    //------シリアル番号の無かったところに旧形式から引き継いだシリアル番号を入れる
                    i.F.SerialNo = fld0.FillerX2;
                    //------
                    i.F.Company = fld0.Company;
                    i.F.Shop = fld0.Shop;
                    i.F.Status = fld0.Status;
                    i.F.UserName = fld0.UserName;
                    i.F.DYaku = fld0.DYaku;
                    i.F.DName = fld0.DName;
                    i.F.Zip = fld0.Zip;
                    i.F.Address1 = fld0.Address1;
                    i.F.Address2 = fld0.Address2;
                    i.F.TelD = fld0.TelD;
                    i.F.TelR = fld0.TelR;
                    i.F.Fax = fld0.Fax;
                    i.F.EMail = fld0.EMail;
                    // SystemName, ComputerName, Os and Framework have no old counterpart and start
                    // empty. Limit6 to Limit8 likewise start at zero.
                    i.F.SystemName = "";
                    i.F.Version = fld0.Version;
                    i.F.Domain = fld0.Domain;
                    i.F.IPAddress = fld0.IPAddress;
                    i.F.AccessDate = fld0.AccessDate;
                    i.F.AccessTime = fld0.AccessTime;
                    i.F.ComputerName = "";
                    i.F.Os = "";
                    i.F.Framework = "";
                    i.F.CType = fld0.CType;
                    i.F.CDate = fld0.CDate;
                    i.F.CLimit = fld0.CLimit;
                    // Each loop runs to the source array's length, so no old array may be longer
                    // than its new one (10, 32 and 96). A longer one throws, the catch ends the
                    // method, and nothing is written to the registry.
                    for (int j = 0; j < fld0.Option.Length; j++)
                    {
                        i.F.Option[j] = fld0.Option[j];
                    }
                    i.F.StartDate = fld0.StartDate;
                    i.F.FinalDate = fld0.FinalDate;
                    i.F.LimitDate = fld0.LimitDate;
                    i.F.LimitPC = fld0.LimitPC;
                    i.F.LimitHTerm = fld0.LimitHTerm;
                    i.F.LimitSOrder = fld0.LimitSOrder;
                    i.F.Limit4 = fld0.Limit4;
                    i.F.Limit5 = fld0.Limit5;
                    i.F.Limit6 = 0;
                    i.F.Limit7 = 0;
                    i.F.Limit8 = 0;
                    for (int j = 0; j < fld0.SirialNoH.Length; j++)
                    {
                        i.F.SirialNoH[j] = fld0.SirialNoH[j];
                    }
                    for (int j = 0; j < fld0.SirialNoS.Length; j++)
                    {
                        i.F.SirialNoS[j] = fld0.SirialNoS[j];
                    }
                    i.F.Memo = fld0.Memo;
                    i.F.Filler1 = fld0.Filler1;
                    i.F.Filler2 = fld0.Filler2;
                    i.F.Filler3 = fld0.Filler3;
                    i.F.Filler4 = fld0.Filler4;
                    i.F.FillerX1 = fld0.FillerX1;
                    // FillerX2 keeps its value here, besides being copied into SerialNo above.
                    i.F.FillerX2 = fld0.FillerX2;
                    i.F.FillerX3 = fld0.FillerX3;
                    i.F.FillerX4 = fld0.FillerX4;
                    i.F.CreateDate = fld0.CreateDate;
                    i.F.CreateTime = fld0.CreateTime;
                    i.F.CreateUser = fld0.CreateUser;
                    i.F.UpdateDate = fld0.UpdateDate;
                    i.F.UpdateTime = fld0.UpdateTime;
                    i.F.UpdateUser = fld0.UpdateUser;

                    // コンバート変数に書式に登録
                    string job = i.FieldsToString().ToString();
                    
                    //変換前の情報をバックアップ
                    Bf.PutRegistory("License Version1",val);

                    //ライセンス情報に文字列を記憶
                    Bf.PutRegistory("License", job);

                    // Version is written last. If the backup or the new License write throws, this
                    // line is skipped and Version stays unchanged.
                    Bf.PutRegistory("Version", "2");

                    // 途中経過書き込み
                    Bf.Putfile(Bf.EventType.ApplicationRun, "ライセンス情報のコンバートは正常に完了しました。(Version 1 ⇒ Version 2)");
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, including a parse error, ends the conversion without the completion
                // message. Registry writes made before the failure remain.
                Bf.Errorlog(ex, "Program.ConvertionExecute");
            }
        }

    }
}
