/*
 * Encrypts and decrypts strings with Rijndael in CBC mode with PKCS7 padding, returning and
 * accepting Base64 text. Before each operation, getKey picks a key/IV pair from corelogic.upc. The
 * length of the chosen key then decides between 256-bit keys and blocks decoded from Base64, and
 * 128-bit keys and blocks taken as ASCII bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BlissRegistration
{
    class encryption
    {
        /// <summary>
        /// Key and iv are the working pair that getKey overwrites. Because they are static, a pair
        /// chosen for one upc stays in place for later calls whose upc matches no branch.
        /// </summary>
        private static string Key = "PLACEHOLDER_KEY1";
        private static string iv = "PLACEHOLDER_IV01";

        private static string KeyG = "PLACEHOLDER_KEYG";
        private static string ivG = "PLACEHOLDER_IVG1";

        private static string KeyF = "PLACEHOLDER_KEYF";
        private static string ivF = "PLACEHOLDER_IVF1";

        private static string Key256 = "PLACEHOLDERKEY256PLACEHOLDERKEY256PLACEHOLD=";
        private static string iv256 = "PLACEHOLDERIV256PLACEHOLDERIV256PLACEHOLDER=";

        private static string Key256A = "PLACEHOLDERKEY256APLACEHOLDERKEY256APLACEHO=";
        private static string iv256A = "PLACEHOLDERIV256APLACEHOLDERIV256APLACEHOLD=";


        static void getKey()
        {
            // Product codes are grouped into four key sets. Any other code leaves the current Key
            // and iv untouched.
            if (corelogic.upc == "AGADV" || corelogic.upc == "CLADV" || corelogic.upc == "DOADV" || corelogic.upc == "AVIEW")
            {
                Key = Key256;
                iv = iv256;
            }
            else if (corelogic.upc == "APLUS" || corelogic.upc == "CAADV" || corelogic.upc == "MAGNT" || corelogic.upc == "SMSBV" || corelogic.upc == "SMSHV")
            {
                Key = Key256A;
                iv = iv256A;
            }
            else if (corelogic.upc == "GROSS")
            {
                Key = KeyG;
                iv = ivG;
            }
            else if (corelogic.upc == "FINEX")
            {
                Key = KeyF;
                iv = ivF;
            }
        }


        public static string encrypt(string Input)
        {
            //set key for the file type
            getKey();

            RijndaelManaged enc = new RijndaelManaged();
            //set key length
            if (Key.Length == 44)
            {
                enc.KeySize = 256;
                enc.BlockSize = 256;
                enc.Key = System.Convert.FromBase64String(Key);
                enc.IV = System.Convert.FromBase64String(iv);
            } else
            {
                // On this path Key and iv must each be exactly 16 ASCII characters, giving 16
                // bytes, or 128 bits, for both key and block.
                enc.KeySize = 128;
                enc.BlockSize = 128;
                enc.Key = System.Text.Encoding.ASCII.GetBytes(Key);
                enc.IV = System.Text.Encoding.ASCII.GetBytes(iv);
            }
            

            //set crypto
            enc.Mode = CipherMode.CBC;
            enc.Padding = PaddingMode.PKCS7;

            //do encrypt
            ICryptoTransform encrypt = enc.CreateEncryptor(enc.Key, enc.IV);

            byte[] encrypted = null;
            using (MemoryStream ms = new MemoryStream())
            {
                // Disposing the CryptoStream writes the final padded block, so ms.ToArray must
                // come after this inner using ends.
                using (CryptoStream cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write))
                {
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(Input);
                    cs.Write(data, 0, data.Length);
                }
                encrypted = ms.ToArray();
            }

            //return encoded data
            string strEncrypted = System.Convert.ToBase64String(encrypted);
            return strEncrypted;
        }


        public static string decrypt(string Input)
        {
            //set key for the file type
            getKey();

            // Key selection repeats encrypt exactly, so decryption only succeeds when
            // corelogic.upc selects the same pair that was used to encrypt.
            RijndaelManaged decrypt = new RijndaelManaged();
            //set key length
            if (Key.Length == 44)
            {
                decrypt.KeySize = 256;
                decrypt.BlockSize = 256;
                decrypt.Key = System.Convert.FromBase64String(Key);
                decrypt.IV = System.Convert.FromBase64String(iv);
            }
            else
            {
                decrypt.KeySize = 128;
                decrypt.BlockSize = 128;
                decrypt.Key = System.Text.Encoding.ASCII.GetBytes(Key);
                decrypt.IV = System.Text.Encoding.ASCII.GetBytes(iv);
            }

            //set crypto
            decrypt.Mode = CipherMode.CBC;
            decrypt.Padding = PaddingMode.PKCS7;

            // The parameterless CreateDecryptor uses the Key and IV just set on the object.
            ICryptoTransform decryptText = decrypt.CreateDecryptor();

            byte[] decrypted = null;
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, decryptText, CryptoStreamMode.Write))
                {
                    // Input that is not valid Base64 throws here. A wrong key or corrupted data
                    // usually fails with a padding error when the stream is disposed.
                    byte[] data = System.Convert.FromBase64String(Input);
                    cs.Write(data, 0, data.Length);
                }
                decrypted = ms.ToArray();
            }

            //convert the decrypted text 
            string strDecrypted = System.Text.Encoding.UTF8.GetString(decrypted);

            return strDecrypted;
        }

    }
}
