using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using CACCard;
using CydaNia.Diagnostics;

namespace CydaNia.Client.Admin.Controls.Password
{
    /// <summary>
    /// Util for CAC card that calls the CACCard library to get the card's certificate.
    /// </summary>
    public class CacCardUtil
    {
        private CACCard.CACCard cacCard;

        /// <summary>
        /// Returns null when the slot cannot be opened or the PIN login fails; exceptions from the
        /// card library are not caught here. The card object is created once and reused across
        /// calls.
        /// </summary>
        public X509Certificate GetCACcardCertificate(int slot, string pin)
        {
            X509Certificate certificate = null;
            try
            {
                if (cacCard == null)
                {
                    cacCard = new CACCard.CACCard();
                }

                // Open the CAC reader located in the slot.  Note: you must call Open before
                // you call Login.
                if (cacCard.Open(slot) && cacCard.Login(pin))
                {
                    certificate = cacCard.GetKeyEnciphermentCert();
                }
            }
            finally
            {
                // Logs out even when reading the certificate throws, but only if a connection was
                // made, so no session stays open after the call.
                if (cacCard != null && cacCard.Connected)
                {
                    cacCard.Logout();
                }
            }

            return certificate;
        }

        public void DisplaySlots(ComboBox slotComboBox)
        {
            try
            {
                slotComboBox.Items.Clear();
                slotComboBox.Text = string.Empty;
                if (cacCard == null)
                {
                    cacCard = new CACCard.CACCard();
                }
                if (cacCard.SlotList != null)
                {
                    for (int i = 0; i < cacCard.SlotList.Count; ++i)
                    {
                        // Entries read "slot  reader name", with two spaces between them. Readers
                        // with an empty name are skipped.
                        var slotNum = (int)cacCard.SlotList[i];

                        string readerName = cacCard.GetName(slotNum);
                        if (!string.IsNullOrEmpty(readerName))
                        {
                            slotComboBox.Items.Add(slotNum.ToString() + "  " + readerName);
                            // The text always ends up showing the first listed reader, not the
                            // last one added.
                            slotComboBox.Text = slotComboBox.Items[0].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Post(TraceCategory.SmartCard, e);
            }
        }
    }
}
