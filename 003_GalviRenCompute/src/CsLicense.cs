/*
 * Encrypts and decrypts strings with DES, producing and accepting Base64 text. Both directions
 * derive the key and the IV from the same UTF-8 key string through ResizeBytesArray, so
 * DecryptString reverses CreateKey only when it is given the same key. CreateKey is an instance
 * method while DecryptString is static, and only DecryptString logs a failure before rethrowing.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace GalviRen.Compute
{
    public class CsLicense
    {
        public string CreateKey(string str, string key, int length)
        {
            try
            {
                byte[] rgbTarget = Encoding.UTF8.GetBytes(str);
                DESCryptoServiceProvider desCsp = new DESCryptoServiceProvider();

                byte[] rgbKey = Encoding.UTF8.GetBytes(key);
                desCsp.Key = ResizeBytesArray(rgbKey, desCsp.Key.Length);
                // DES key and IV are both 8 bytes, so the IV comes out byte-for-byte equal to the
                // key.
                desCsp.IV = ResizeBytesArray(rgbKey, desCsp.IV.Length);


                // 暗号化されたデータを書き出す為のストリーム
                MemoryStream msEncrypt = new MemoryStream();
                // 暗号化するためのオブジェクトを作成
                System.Security.Cryptography.ICryptoTransform encryptor = desCsp.CreateEncryptor();
                // 書き込むためのCryptStreamを作成
                CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
                // byte配列から、暗号化して、ストリームに書き込む
                csEncrypt.Write(rgbTarget, 0, rgbTarget.Length);
                // 最後のブロック
                csEncrypt.FlushFinalBlock();


                byte[] result = msEncrypt.ToArray();
                csEncrypt.Close();
                msEncrypt.Close();

                // The ciphertext is returned as Base64, which is the format DecryptString decodes.
                string strRet = System.Convert.ToBase64String(result);

                return strRet;
            }
            catch (Exception e)
            {
                throw e;
            }
        }




        /// <summary>
        /// 指定された文字列を復号化する
        /// </summary>
        /// <param name="str">復号化する文字列</param>
        /// <param name="key">秘密鍵</param>
        /// <returns>復号化された文字列</returns>
        public static string DecryptString(string str, string key)
        {
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                byte[] rgbKey = Encoding.UTF8.GetBytes(key);
                des.Key = ResizeBytesArray(rgbKey, des.Key.Length);
                des.IV = ResizeBytesArray(rgbKey, des.IV.Length);

                // Input that is not valid Base64 throws FormatException here, which the catch logs
                // and rethrows.
                byte[] baycypher = Convert.FromBase64String(str);

                MemoryStream memStrm = new MemoryStream(baycypher);
                ICryptoTransform ict = des.CreateDecryptor();
                CryptoStream crStrm = new CryptoStream(memStrm, ict, CryptoStreamMode.Read);
                StreamReader strmRdr = new StreamReader(crStrm, Encoding.UTF8);
                // Reads the whole decrypted payload as UTF-8; a mismatched key typically fails
                // here with a padding CryptographicException.
                string rslt = strmRdr.ReadToEnd();
                strmRdr.Close();
                crStrm.Close();
                memStrm.Close();
                return rslt;
            }
            catch (Exception ex)
            {
                GalviRen.Common.Bf.Errorlog(ex, "DecryptString");
                throw ex;
            }
        }




        /// <summary>
        /// Fits a byte array to newSize. Shorter input is copied and zero-padded, while longer
        /// input is folded by XOR-ing each byte into a cycling position. For example, 10 bytes
        /// folded into 8 keep bytes 0–7 in place and XOR bytes 8 and 9 into positions 0 and 1.
        /// </summary>
        private static byte[] ResizeBytesArray(byte[] bytes, int newSize)
        {
            byte[] newBytes = new byte[newSize];
            if (bytes.Length <= newSize)
            {
                for (int i = 0; i < bytes.Length; i++)
                    newBytes[i] = bytes[i];
            }
            else
            {
                int j = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[j++] ^= bytes[i];
                    if (j >= newBytes.Length) j = 0;
                }
            }
            return newBytes;
        }
    }
}
