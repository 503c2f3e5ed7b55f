// Stand-in for the smart-card device that LoginForm logs in with (CACCard): one virtual card, a
// PKCS#12 file named by CYDANIA_CARD_FILE in the reader named by CYDANIA_CARD_READER. With
// CYDANIA_CARD_FILE unset there is no reader. The PIN opens the file, and the card's key decrypts.
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace CydaNia.Cryptography
{
    public class CACCard
    {
        private readonly string file = Environment.GetEnvironmentVariable("CYDANIA_CARD_FILE");
        private RSA key;

        /// <summary>The slots holding a card: slot 0 when the virtual card is there.</summary>
        public ArrayList SlotList { get; private set; }

        /// <summary>True between Open and Logout.</summary>
        public bool Connected { get; private set; }

        public CACCard()
        {
            SlotList = new ArrayList();
            if (!string.IsNullOrEmpty(file))
                SlotList.Add(0);
        }

        /// <summary>The name of the slot's reader.</summary>
        public string GetName(int slot)
        {
            return SlotList.Contains(slot) ? Environment.GetEnvironmentVariable("CYDANIA_CARD_READER") : null;
        }

        public bool Open(int slot)
        {
            Connected = SlotList.Contains(slot);
            return Connected;
        }

        /// <summary>Opens the card's key with the PIN; false for a wrong PIN.</summary>
        public bool Login(string pin)
        {
            if (!Connected)
                return false;
            try
            {
                key = new X509Certificate2(file, pin, X509KeyStorageFlags.Exportable).GetRSAPrivateKey();
            }
            catch (CryptographicException)
            {
                return false;
            }
            return key != null;
        }

        /// <summary>Decrypts RSA (PKCS#1 v1.5) data with the card's key, after Login.</summary>
        public byte[] DecryptusingKeyEncipherment(byte[] data)
        {
            return key.Decrypt(data, RSAEncryptionPadding.Pkcs1);
        }

        public void Logout()
        {
            key = null;
            Connected = false;
        }
    }
}
