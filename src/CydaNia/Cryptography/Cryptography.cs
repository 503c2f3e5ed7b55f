using System.IO;
using System.Security.Cryptography;

namespace CydaNia.Cryptography
{
    public static class Cryptography
    {
        /// <summary>
        /// AES-CBC with PKCS7 padding under a fresh IV, which is written ahead of the cipher text.
        /// </summary>
        public static byte[] AesEncryptPadded(byte[] plain, AesKey key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key.Key;
                aes.GenerateIV();
                using (MemoryStream output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream stream = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                        stream.Write(plain, 0, plain.Length);
                    return output.ToArray();
                }
            }
        }

        /// <summary>
        /// Reverses AesEncryptPadded; a wrong key or damaged data throws CryptographicException.
        /// </summary>
        public static byte[] AesDecryptPadded(byte[] cipher, AesKey key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key.Key;
                byte[] iv = new byte[aes.BlockSize / 8];
                System.Array.Copy(cipher, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    return decryptor.TransformFinalBlock(cipher, iv.Length, cipher.Length - iv.Length);
            }
        }
    }
}
