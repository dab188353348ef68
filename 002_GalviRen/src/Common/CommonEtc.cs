/*
 * Migrates the license record held in the registry from the version 1 layout to the version 2
 * layout. ConvertionExecute reads the "License" value, parses it with ILicense.Ver0StringToFields,
 * copies each field into license.F and serialises that with FieldsToString. The result replaces
 * "License", the original string is kept under "License Version1", and "Version" is set to "2".
 * Start and completion are written to the event file.
 */
using System;

using GalviRen.Data;

namespace GalviRen.Common
{
    public class CommonEtc
    {
        /// <summary>
        /// Version1 to Version2
        /// </summary>
        public void ConvertionExecute()
        {
            try
            {
                Bf.Putfile(Bf.EventType.AutoProcess, "ライセンス情報のコンバートを開始します。(Version 1 ⇒ Version 2)");

                ILicense license = new ILicense();

                //Version 1
                string buf = Bf.GetRegistory("License");
                ILicense.StructILicenseVer0 ver = new ILicense.StructILicenseVer0();
                ver.Option = new Int16[10];
                ver.SirialNoH = new string[32];
                ver.SirialNoS = new string[32];
                ver = license.Ver0StringToFields(buf);

                //Version 2
                license.F.Option = new Int16[10];
                license.F.SirialNoH = new string[32];
                license.F.SirialNoS = new string[96];
                license.F.Recid = ver.Recid;
                license.F.License = ver.License;
                // SerialNo is taken from the old record's FillerX2, which is also copied unchanged
                // into FillerX2 below.
                license.F.SerialNo = ver.FillerX2;
                license.F.Company = ver.Company;
                license.F.Shop = ver.Shop;
                license.F.Status = ver.Status;
                license.F.UserName = ver.UserName;
                license.F.DYaku = ver.DYaku;
                license.F.DName = ver.DName;
                license.F.Zip = ver.Zip;
                license.F.Address1 = ver.Address1;
                license.F.Address2 = ver.Address2;
                license.F.TelD = ver.TelD;
                license.F.TelR = ver.TelR;
                license.F.Fax = ver.Fax;
                license.F.EMail = ver.EMail;
                // Fields that the version 1 record lacks are set to empty strings here and, for
                // Limit6 to Limit8, to zero.
                license.F.SystemName = "";
                license.F.Version = ver.Version;
                license.F.Domain = ver.Domain;
                license.F.IPAddress = ver.IPAddress;
                license.F.AccessDate = ver.AccessDate;
                license.F.AccessTime = ver.AccessTime;
                license.F.ComputerName = "";
                license.F.Os = "";
                license.F.Framework = "";
                license.F.CType = ver.CType;
                license.F.CDate = ver.CDate;
                license.F.CLimit = ver.CLimit;
                // The loops run over the lengths of the parsed version 1 arrays; an old array
                // longer than the new one (10 options, 32 hardware serials) throws before any
                // registry write, so the catch leaves the stored values as they were.
                for (int i = 0; i < ver.Option.Length; i++)
                {
                    license.F.Option[i] = ver.Option[i];    
                }
                license.F.StartDate = ver.StartDate;
                license.F.FinalDate = ver.FinalDate;
                license.F.LimitDate = ver.LimitDate;
                license.F.LimitPC = ver.LimitPC;
                license.F.LimitHTerm = ver.LimitHTerm;
                license.F.LimitSOrder = ver.LimitSOrder;
                license.F.Limit4 = ver.Limit4;
                license.F.Limit5 = ver.Limit5;
                license.F.Limit6 = 0;
                license.F.Limit7 = 0;
                license.F.Limit8 = 0;
                for (int i = 0; i < ver.SirialNoH.Length; i++)
                {
                    license.F.SirialNoH[i] = ver.SirialNoH[i];  
                }
                for (int i = 0; i < ver.SirialNoS.Length; i++)
                {
                    license.F.SirialNoS[i] = ver.SirialNoS[i];  
                }
                license.F.Memo = ver.Memo;
                license.F.Filler1 = ver.Filler1;
                license.F.Filler2 = ver.Filler2;
                license.F.Filler3 = ver.Filler3;
                license.F.Filler4 = ver.Filler4;
                license.F.FillerX1 = ver.FillerX1;
                license.F.FillerX2 = ver.FillerX2;
                license.F.FillerX3 = ver.FillerX3;
                license.F.FillerX4 = ver.FillerX4;
                license.F.CreateDate = ver.CreateDate;
                license.F.CreateTime = ver.CreateTime;
                license.F.CreateUser = ver.CreateUser;
                license.F.UpdateDate = ver.UpdateDate;
                license.F.UpdateTime = ver.UpdateTime;
                license.F.UpdateUser = ver.UpdateUser;

                // 新しいライセンス情報を文字列にする そして保存する
                string bufV2 = license.FieldsToString().ToString();

                // Version1とバージョンを保存する
                Bf.PutRegistory("License Version1", buf);
                // This overwrite follows the backup under "License Version1", and "Version" is
                // written last, so if either earlier write throws, the catch skips the version
                // change.
                Bf.PutRegistory("License", bufV2);
                Bf.PutRegistory("Version", "2");

                Bf.Putfile(Bf.EventType.AutoProcess, "ライセンス情報のコンバートは正常に完了しました。(Version 1 ⇒ Version 2)");

            }
            catch (Exception ex)
            {
                // Failures are only logged and nothing is returned, so the outcome shows only in
                // the log and in the registry "Version" value.
                Bf.Errorlog(ex, "Program.ConvertionExecute");
            }
        }
    }

}
