// Stand-in: the smart-card reader control (System.Control.SmartCardCtrl) that CacCardUtil uses.
// It works on the virtual card named by the environment: CYDANIA_CARD_FILE (a PKCS#12 file),
// CYDANIA_CARD_READER (the reader's name) and CYDANIA_CARD_PIN (the PIN the holder would type at
// the reader's own prompt). With CYDANIA_CARD_FILE unset there is no reader. The PIN check, the
// certificate and the decryption are done with the file's key. As a card does, it locks after three
// wrong PINs in a row (for the rest of the process).
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace System.Control
{
    public class SmartCardCtrl
    {
        private X509Certificate2 card;
        private static int wrongPins;

        /// <summary>One reader when a card file is named, else none.</summary>
        public int GetReaderCount()
        {
            return Environment.GetEnvironmentVariable("CYDANIA_CARD_FILE") == null ? 0 : 1;
        }

        public string GetReaderName(int readerIndex)
        {
            return Environment.GetEnvironmentVariable("CYDANIA_CARD_READER");
        }

        /// <summary>
        /// Logs on to the card in the slot with the PIN (without one, with the PIN typed at the
        /// reader): true when the PIN opens the card file and the card is not locked.
        /// </summary>
        public bool VerifyPINCode(int slotNumber, string pinCode = null)
        {
            if (slotNumber < 0 || slotNumber >= GetReaderCount() || wrongPins >= 3)
                return false;
            try
            {
                card = new X509Certificate2(Environment.GetEnvironmentVariable("CYDANIA_CARD_FILE"),
                    pinCode ?? Environment.GetEnvironmentVariable("CYDANIA_CARD_PIN"));
                wrongPins = 0;
                return true;
            }
            catch (CryptographicException)
            {
                wrongPins++;
                return false;
            }
        }

        /// <summary>The card's certificate (DER), after VerifyPINCode.</summary>
        public byte[] GetAuthCertArray()
        {
            return card.RawData;
        }

        /// <summary>Decrypts base64 text with the card's RSA key (PKCS#1 v1.5), after VerifyPINCode.</summary>
        public string DecryptData(string cipherText)
        {
            RSA key = card.GetRSAPrivateKey();
            return Encoding.UTF8.GetString(key.Decrypt(Convert.FromBase64String(cipherText), RSAEncryptionPadding.Pkcs1));
        }
    }
}
