using System;
using System.Control;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using CydaNia.Data.AdminTypes;
using CydaNia.Diagnostics;
using CydaNia.Client.Admin.Common.Controls.Password;
using CydaNia.Data.ClientTypes;

namespace CydaNia.Client.Admin.Controls.Password
{
    /// <summary>
    /// CacCardUtil is a utility class that wraps the access to CACCard lib for PolServ and Admin UIs 
    /// </summary>
    public class CacCardUtil
    {
        /// <summary>
        /// Adds one "index. reader name" entry per reader and selects the first entry. With no
        /// reader or on an error it warns and returns false.
        /// </summary>
        internal bool DisplaySlots(ComboBox comboBox)
        {
            bool cardReaderExists = false;
            try
            {
                comboBox.Items.Clear();
                SmartCardCtrl mbacw = new SmartCardCtrl();
                int numberOfSlots = mbacw.GetReaderCount();
                for (int slotNumber = 0; slotNumber < numberOfSlots; slotNumber++)
                {
                    cardReaderExists = true;
                    comboBox.Items.Add(slotNumber + ". " + mbacw.GetReaderName(slotNumber));
                }
                if (cardReaderExists)
                {
                    comboBox.Text = comboBox.Items[0].ToString();
                }
                else
                {
                    MessageBox.Show(NonBrandedResources.NoSmartCardsAvailable, BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex)
            {
                Logging.Post(TraceCategory.Error, ex);
                MessageBox.Show(NonBrandedResources.NoSmartCardsAvailable, BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return cardReaderExists;
        }

        internal bool VerifyCertificate(X509Certificate x509Cert)
        {
            SmartCardCtrl mbacw = new SmartCardCtrl();

            // The slot number comes from the subject's SERIALNUMBER value. If that value is
            // missing, int.Parse throws on the empty string.
            bool isPinCorrect = mbacw.VerifyPINCode(int.Parse(GetSlotNumberFromFullCertSubject(x509Cert.Subject)));
            if (!isPinCorrect)
            {
                MessageBox.Show(NonBrandedResources.UserPinCacCardValidationFailed,
                    BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else
            {
                X509Certificate2Collection col = new X509Certificate2Collection();
                // Only the first certificate from the card is compared. It is imported with an
                // empty password into the machine key set.
                col.Import(mbacw.GetAuthCertArray(), "", X509KeyStorageFlags.MachineKeySet);
                if (x509Cert.Equals(col[0]))
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(NonBrandedResources.UserPinCacCardValidationFailed,
                        BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return false;
            }
        }

        internal X509Certificate GetCACcardCertificate(int slotNumber, String pinCode)
        {
            SmartCardCtrl mbacw = new SmartCardCtrl();
            if (mbacw.VerifyPINCode(slotNumber, pinCode))
            {
                X509Certificate2Collection col = new X509Certificate2Collection();
                col.Import(mbacw.GetAuthCertArray(), "", X509KeyStorageFlags.MachineKeySet);
                // Only the first certificate is returned. Null means the card rejected the PIN.
                return col[0];
            }
            return null;
        }
        
        internal bool DecryptPassword(String sentText, int slotNumber, String pinCode, out String plainText)
        {
            SmartCardCtrl mbacw = new SmartCardCtrl();
            // plainText stays null whenever the card rejects the PIN.
            plainText = null;
            if (mbacw.VerifyPINCode(slotNumber, pinCode))
            {
                    plainText = mbacw.DecryptData(sentText);
                    return true;
            }
            return false;            
        }
        
        /// <summary>
        /// GetCommonNameFromFullCertSubject is a static method that parses a cert's subject field to extract the CN portion
        /// </summary>
        /// <param name="fullCertSubject"></param>
        /// <returns></returns>
        internal static string GetCommonNameFromFullCertSubject(String fullCertSubject)
        {
            Logging.Post(TraceCategory.WcfDatacontract, fullCertSubject);

            // Remove the UID portion
            int startIndex = fullCertSubject.IndexOf(" UID=");
            // This removes everything from " UID=" up to the next comma (or the end) and keeps
            // that comma. For example, "O=X UID=7, CN=Bob, C=US" becomes "O=X, CN=Bob, C=US".
            if (startIndex > 0)
            {
                int endIndex = fullCertSubject.IndexOf(",", startIndex);
                if (endIndex < 0)
                    endIndex = fullCertSubject.Length;
                string cookedString = fullCertSubject.Substring(0, startIndex) + fullCertSubject.Substring(endIndex);
                Logging.Post(TraceCategory.WcfDatacontract, cookedString);
                fullCertSubject = cookedString;
            }

            int index = fullCertSubject.IndexOf("CN=");
            if (index < 0)
            {
                return string.Empty;
            }

            // 3 is the length of "CN=".
            index += 3;
            int endIndex2 = fullCertSubject.IndexOf(",", index);
            // If CN is the last attribute, its value runs to the end. An empty value gives an
            // empty result.
            if (endIndex2 < 0)
                endIndex2 = fullCertSubject.Length;
            if (endIndex2 <= index)
            {
                return string.Empty;
            }

            return fullCertSubject.Substring(index, endIndex2 - index);
        }
        
        /// <summary>
        /// GetSlotNumberFromFullCertSubject is a static method that parses a cert subject to get the slot number
        /// </summary>
        /// <param name="fullCertSubject"></param>
        /// <returns></returns>
        internal static string GetSlotNumberFromFullCertSubject(string fullCertSubject)
        {
            int index = fullCertSubject.IndexOf("SERIALNUMBER=");
            if (index < 0)
            {
                return string.Empty;
            }

            // 13 is the length of "SERIALNUMBER=".
            index += 13;

            int endIndex = fullCertSubject.IndexOf(",", index);
            // If the value is last in the subject, it runs to the end. An empty value gives an
            // empty result.
            if (endIndex < 0)
                endIndex = fullCertSubject.Length;
            if (endIndex <= index)
            {
                return string.Empty;
            }
            return fullCertSubject.Substring(index, endIndex - index);
        }

    }
}
