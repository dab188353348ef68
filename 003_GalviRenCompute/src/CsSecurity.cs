/*
 * Grants the current Windows user full control over the common application-data folder named by
 * Global.SystemName, inherited by its subfolders and files. Returns true on success; on any
 * exception it logs through Bf.Errorlog and returns that call's result.
 */
using System; 
using System.Security.Cryptography; 
using System.Windows.Forms;
using System.Security.Principal; 
using System.Security.AccessControl; 
using System.IO; 

using GalviRen.Common; 

namespace GalviRen.Compute 
{ 
   public class CsSecurity 
   {  

      /// <summary>
      /// セキュリティーのテストを行う
      /// </summary> 
      public bool SecurityCheck()
      {

         try
         {

            //フォルダが存在するか、パーミッションがあるかをチェックする
            String strPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + Global.SystemName; 
            String strUserName = SystemInformation.UserName; 

            //パーミッションを追加する 
            FileSystemAccessRule rule = new FileSystemAccessRule(new NTAccount(strUserName), 
               FileSystemRights.FullControl, 
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,  
                PropagationFlags.None,  
                AccessControlType.Allow); 

            // A missing folder throws here and goes to the catch; AddAccessRule merges the new
            // rule with the existing ones before SetAccessControl writes them back.
            DirectorySecurity ds = Directory.GetAccessControl(strPath); 
            ds.AddAccessRule(rule); 
            Directory.SetAccessControl(strPath, ds); 

               return true;
               

         } 

         catch (Exception e) 
         { 
            return Bf.Errorlog(e, "CsSecutiry.SecurityCheck"); 

         } 

      } 

   } 
} 
