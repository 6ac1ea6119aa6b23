/*
 * Encrypts and decrypts text with AES under a key derived from a fixed phrase. A fresh IV and the
 * ciphertext are packed into one Base64 string, so Decrypt needs nothing else. Decrypt never
 * throws: anything it cannot read comes back as an empty string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace quabeTro.Utils
{
    /// <summary>
    /// Cifra (AES) os dados do cartão guardados nas Preferences. O texto cifrado é o vetor
    /// inicial seguido dos dados, em Base64.
    /// </summary>
    public static class Class_Crypt
    {
        const string CHAVE = "quabeTro|iPark|Preferences";

        /// <summary>
        /// The SHA-256 of the phrase gives 32 bytes, so AES runs with a 256-bit key that is the
        /// same on every call.
        /// </summary>
        static byte[] Pega_Chave()
        {
            using (var sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(CHAVE));
        }

        public static string Encrypt(string texto)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Pega_Chave();
                // A new random IV is made on every call, so the same text encrypts differently
                // each time.
                aes.GenerateIV();
                using (var ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        // A null text is encrypted as an empty one.
                        byte[] dados = Encoding.UTF8.GetBytes(texto ?? "");
                        cs.Write(dados, 0, dados.Length);
                    }
                    // ToArray runs after the CryptoStream is disposed, which writes the final
                    // padded block. With the default PKCS7 padding, a 5-byte text gives 16 IV
                    // bytes plus 16 data bytes, which is 44 Base64 characters.
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Um texto vazio (nada guardado) ou que não foi cifrado aqui volta como "".
        /// </summary>
        public static string Decrypt(string cifrado)
        {
            if (string.IsNullOrEmpty(cifrado))
                return "";
            try
            {
                byte[] todos = Convert.FromBase64String(cifrado);
                using (var aes = Aes.Create())
                {
                    aes.Key = Pega_Chave();
                    // BlockSize is 128 bits, so the first 16 bytes are the IV; input shorter than
                    // that makes Array.Copy throw, which the catch below turns into "".
                    byte[] iv = new byte[aes.BlockSize / 8];
                    Array.Copy(todos, iv, iv.Length);
                    aes.IV = iv;
                    using (var ms = new MemoryStream(todos, iv.Length, todos.Length - iv.Length))
                    using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read))
                    using (var sr = new StreamReader(cs, Encoding.UTF8))
                        return sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
