/*
 * Encrypts strings with Rijndael and Base64, and reverses that. The password's UTF-16 bytes serve
 * as both key and IV. One byte swap is applied to the ciphertext after encryption and again before
 * decryption. Encrypt logs any exception and returns an empty string, while Decrypt lets
 * exceptions propagate.
 */
using System;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Cross.Utils {
    public class SafetyUtils
    {

        public static string Encrypt(string input, string password)
        {
            try
            {
                UnicodeEncoding UE = new UnicodeEncoding();
                // UnicodeEncoding gives two bytes per character, so the password must be 8, 12 or
                // 16 characters to form a 16, 24 or 32-byte Rijndael key.
                byte[] key = UE.GetBytes(password);

                MemoryStream msEncrypt = new MemoryStream();

                RijndaelManaged RMCrypto = new RijndaelManaged();


                CryptoStream csEncrypt = new CryptoStream(msEncrypt, RMCrypto
                    .CreateEncryptor(key, key), CryptoStreamMode.Write);

                byte[] inputToBytes = System.Text.Encoding.UTF8.GetBytes(input);

                MemoryStream ms = new MemoryStream(inputToBytes);
                int data;
                while ((data = ms.ReadByte()) != -1)
                {
                    csEncrypt.WriteByte((byte)data);
                }

                // This writes the final padded block; without it the last partial block never
                // reaches msEncrypt.
                csEncrypt.FlushFinalBlock();

                byte[] encryptedData = msEncrypt.ToArray();
                ms.Close();

                Swap(encryptedData);
                string encrypted = Convert.ToBase64String(encryptedData, 0, encryptedData.Length);

                msEncrypt.Close();
                csEncrypt.Close();

                return encrypted;

            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            return string.Empty;
        }

        public static string Decrypt(string content, string password)
        {
            MemoryStream ms = new MemoryStream();
            UnicodeEncoding UE = new UnicodeEncoding();
            byte[] key = UE.GetBytes(password);

            RijndaelManaged RMCrypto = new RijndaelManaged();

            CryptoStream cs = new CryptoStream(ms, RMCrypto.CreateDecryptor(key, key),CryptoStreamMode.Write);

            byte[] encryptedData = Convert.FromBase64String(content);
            // Swap is its own inverse, so repeating it here restores the ciphertext as it was
            // before Encrypt swapped it.
            Swap(encryptedData);

            cs.Write(encryptedData, 0, encryptedData.Length);
            cs.FlushFinalBlock();
            byte[] descryptedData = ms.ToArray();

            string text = System.Text.Encoding.UTF8.GetString(descryptedData, 0, descryptedData.Length);

            ms.Close();
            cs.Close();

            return text;

        }

        /// <summary>
        /// Exchanges the first byte with the second-to-last one, for example indices 0 and 14 in a
        /// 16-byte array. It needs at least two bytes, which Encrypt's padded output has.
        /// </summary>
        private static void Swap(byte[] encryptedData)
        {
            byte tmp = encryptedData[0];
            encryptedData[0] = encryptedData[encryptedData.Length - 2];
            encryptedData[encryptedData.Length - 2] = tmp;
        }

    }
}
