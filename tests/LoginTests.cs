/*
 * Runs the login form end to end against the server at standIn.Address. Results are read from the
 * form's private fields, the machine registry, files in the application-data folder, and the
 * events and data the server behind standIn records. LogIn fills the fields and presses the button
 * inside Dialogs.Run, so each message box an attempt opens is recorded and closed instead of
 * blocking the test. xUnit creates a fresh instance for each test and calls Dispose afterwards.
 * Dispose removes the product's registry key, key and settings files, and card environment
 * variables, so every test starts with no stored device ID or attempt count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CydaNia;
using CydaNia.Cryptography;
using CydaNia.Data.ClientTypes.Audit;
using CydaNia.Localization.ImageFactory;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class LoginTests : IDisposable
    {
        private const string Product = "LoginTests";
        /// <summary>
        /// The form stores the server name, enterprise name and device ID under this key, as the
        /// first test checks.
        /// </summary>
        private const string KeyPath = @"Software\CydaNia\" + Product;
        private static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fabrikam Security");
        /// <summary>
        /// This is the private key file the form is expected to write for this product; each login
        /// replaces it.
        /// </summary>
        private static readonly string PrivateKeyFile = Path.Combine(Folder, "CydaNia." + Product + ".StorageSettings");
        private readonly StandIn standIn = new StandIn();

        public void Dispose()
        {
            standIn.Dispose();
            Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);
            File.Delete(PrivateKeyFile);
            File.Delete(Path.Combine(Folder, "CydaNia." + Product + ".LoginSettings"));
            Environment.SetEnvironmentVariable("CYDANIA_CARD_FILE", null);
            Environment.SetEnvironmentVariable("CYDANIA_CARD_READER", null);
        }

        private static string Text(string name)
        {
            // The message text comes from the form's assembly resources, so expectations follow
            // whatever those resources hold for the current UI culture.
            return new ResourceManager("CydaNia.Data.AdminTypes.NonBrandedResources", typeof(LoginForm).Assembly).GetString(name);
        }

        private static T Field<T>(object form, string name)
        {
            // Reads a non-public instance field of LoginForm by name. A misspelt name makes
            // GetField return null, and the following GetValue call then throws.
            return (T)typeof(LoginForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private LoginForm Form(string server = null)
        {
            LoginForm form = new LoginForm(Product);
            // Defaults to the address where standIn listens; one test passes an address instead to
            // reach no server.
            form.ServerURLField.Text = server ?? standIn.Address;
            return form;
        }

        /// <summary>Fills the fields, presses Log In and gives the messages shown.</summary>
        private static List<string> LogIn(LoginForm form, string user, string password, string enterprise = "Fabrikam")
        {
            Field<TextBox>(form, "EnterpriseNameField").Text = enterprise;
            Field<TextBox>(form, "UserIDField").Text = user;
            Field<TextBox>(form, "PasswordField").Text = password;
            form.Show();
            return Dialogs.Run(() => Field<Button>(form, "LoginButton").PerformClick());
        }

        /// <summary>The login attempt count in the settings, decrypted with the device's key.</summary>
        private static string Attempts(string deviceId)
        {
            // A GUID in its usual 36-character form has four hyphens, and removing them leaves 32
            // ASCII characters, a 256-bit key.
            AesKey key = new AesKey(Encoding.ASCII.GetBytes(deviceId.Replace("-", "")));
            // The attempt count is expected in the Value column of the first settings row.
            return (string)Component.LoadSettings("CydaNia." + Product + ".LoginSettings", key).Tables[0].Rows[0]["Value"];
        }

        private bool Logged(AuditMessage message)
        {
            // Events are matched by message ID, which is the audit enum's numeric value written as
            // a string.
            return standIn.Server.Events.Any(e => e.MessageID == ((int)message).ToString());
        }

        private static string[] Menu(LoginForm form, int menu, int item, Action<Form> answer = null)
        {
            // Clicks item number item in top-level menu number menu. The tests use 0, 0 for
            // importing a licence and 1, 0 for About.
            return Dialogs.Run(() => ((ToolStripMenuItem)form.MainMenuStrip.Items[menu]).DropDownItems[item].PerformClick(), answer).ToArray();
        }

        [Fact]
        public void LogsInWithThePassword()
        {
            LoginForm form = Form();
            List<string> messages = LogIn(form, "administrator", "Secret!123");
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.True(form.MC.Connected);
            Assert.Equal(1, form.MC.EnterpriseIndex);
            Assert.Equal("Fabrikam", form.MC.EnterpriseName);
            RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath);
            Assert.Equal(standIn.Address, key.GetValue("ServerName"));
            Assert.Equal("Fabrikam", key.GetValue("EnterpriseName"));
            string deviceId = (string)key.GetValue("DeviceID");
            // The registry value and the form's DeviceID only need to name the same GUID; parsing
            // and reformatting removes any difference in layout.
            Assert.Equal(Guid.Parse(deviceId).ToString(), form.DeviceID);
            // The server is expected to have registered the device under this ID with the
            // machine's name.
            Assert.Equal(Environment.MachineName, standIn.Server.Devices[deviceId]);
            // The bytes are kept to compare with the file after the second login.
            byte[] privateKey = File.ReadAllBytes(PrivateKeyFile);
            // A successful login leaves the stored attempt count at zero.
            Assert.Equal("0", Attempts(deviceId));
            Assert.True(Logged(AuditMessage.AdminLoginSuccess));
            // The only message expected is the activation-period notice, formatted with the name
            // shown.
            Assert.Equal(new[] { string.Format(Text("ActivationPeriodExpired"), "AlmeZo") }, messages);

            // The device ID is kept; each login brings a fresh private key.
            form = Form();
            // The second form reads the same registry key, so it reuses the device ID.
            LogIn(form, "administrator", "Secret!123");
            Assert.Equal(deviceId, form.DeviceID);
            Assert.NotEqual(privateKey, File.ReadAllBytes(PrivateKeyFile));
        }

        [Fact]
        public void RefusesEmptyFieldsAndAnUnansweringServer()
        {
            LoginForm form = Form();
            // Each empty field is refused at the client with one message, and a user name of a
            // single space counts as empty. Because no attempt reaches the server, MC stays null.
            Assert.Equal(new[] { Text("PleaseEnterEnterpriseName") }, LogIn(form, "administrator", "Secret!123", ""));
            Assert.Equal(new[] { Text("PleaseEnterUserNamePassword") }, LogIn(form, " ", "Secret!123"));
            Assert.Equal(new[] { Text("PleaseEnterUserNamePassword") }, LogIn(form, "administrator", ""));
            Assert.Null(form.MC);
            // Port 1 on the loopback address is expected to have no server, so the connection
            // fails.
            Assert.Equal(new[] { Text("UnableToConnectToServer") }, LogIn(Form("127.0.0.1:1"), "administrator", "Secret!123"));
        }

        [Fact]
        public void CountsWrongPasswordsAndLocksOut()
        {
            LoginForm form = Form();
            Assert.Equal(new[] { Text("InvalidUserNameOrPassword") }, LogIn(form, "administrator", "wrong"));
            Assert.True(Logged(AuditMessage.AdminLoginFailed));
            // The count is stored in the settings file under the device's key, so it outlives the
            // form.
            Assert.Equal("1", Attempts(form.DeviceID));

            // The count is read back by the next form, and a wrong enterprise counts at the client only.
            form = Form();
            Assert.Equal(1, Field<int>(form, "loginAttempts"));
            // Trace: the wrong enterprise raises the count to 2 and the next wrong password raises
            // it to 3. The server has so far seen only two wrong passwords, so no lockout is
            // logged yet.
            LogIn(form, "administrator", "Secret!123", "Contoso");
            LogIn(form, "administrator", "wrong");
            Assert.Equal("3", Attempts(form.DeviceID));
            Assert.False(Logged(AuditMessage.AdminUserLockedOutLogonDenied));

            // The server's third wrong password locks the administrator out, even for the right one.
            Assert.Equal(new[] { Text("UserLockedOut") }, LogIn(form, "administrator", "wrong"));
            Assert.True(Logged(AuditMessage.AdminUserLockedOutLogonDenied));
            // Once the administrator is locked out, even the right password is refused, and the
            // dialog result is never OK.
            Assert.Equal(new[] { Text("UserLockedOut") }, LogIn(form, "administrator", "Secret!123"));
            Assert.NotEqual(DialogResult.OK, form.DialogResult);
        }

        [Fact]
        public void LogsInWithTheSmartCard()
        {
            // The card file and reader name come from environment variables, which Dispose clears.
            Environment.SetEnvironmentVariable("CYDANIA_CARD_FILE", Path.Combine(StandIn.Root, "stubs", "card", "card.p12"));
            Environment.SetEnvironmentVariable("CYDANIA_CARD_READER", "Virtual Reader");
            LoginForm form = Form();
            Field<CheckBox>(form, "UseCACCardCheckBox").Checked = true;
            // The slot text is the slot index, two spaces, then the reader name.
            Assert.Equal("0  Virtual Reader", Field<ComboBox>(form, "SlotComboBox").Text);

            // A wrong PIN fails both the card login and the local login, and counts as one
            // attempt, like a wrong password.
            Assert.Equal(new[] { Text("InvalidUserNameOrPassword") }, LogIn(form, "cardadmin", "9999"));
            Assert.True(Logged(AuditMessage.AdminLoginCACCardFailed) && Logged(AuditMessage.AdminLocalLoginFailed));
            Assert.Equal("1", Attempts(form.DeviceID));

            LogIn(form, "cardadmin", "1234");
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.True(Logged(AuditMessage.AdminLoginCACCardSuccess));
        }

        [Fact]
        public void SaysWhenThereIsNoSmartCard()
        {
            LoginForm form = Form();
            // With no card configured, checking the box shows one message and is expected to undo
            // itself, leaving both the box and the flag false.
            Assert.Equal(new[] { Text("NoSmartCardsAvailable") }, Dialogs.Run(() => Field<CheckBox>(form, "UseCACCardCheckBox").Checked = true));
            Assert.False(Field<CheckBox>(form, "UseCACCardCheckBox").Checked);
            Assert.False(Field<bool>(form, "useCACCardFlag"));
        }

        [Fact]
        public void ImportLicenseHandsTheCodeToTheServer()
        {
            LoginForm form = Form();
            Form dialog = null;
            string[] messages = Menu(form, 0, 0, f =>
            {
                dialog = f;
                f.Controls["codeTextBox"].Text = "ABCD-1234";
                // BeginInvoke delays the click and close until the tick that passed in the form
                // has returned. A later tick then records the message box the click opens, and
                // Close ends the form's modal loop.
                f.BeginInvoke((Action)(() => { ((Button)f.Controls["unlockButton"]).PerformClick(); f.Close(); }));
            });
            Assert.IsType<UnlockCodeForm>(dialog);
            // The server refuses the code but still records the code it received.
            Assert.Equal(new[] { Text("UnlockCodeRefused") }, messages);
            Assert.Equal(new[] { "ABCD-1234" }, standIn.Server.UnlockCodes);
        }

        [Fact]
        public void AboutShowsNameVersionAndLicences()
        {
            List<string> texts = new List<string>();
            // Collects the text of the About form's direct child controls, then closes the form.
            Menu(Form(), 1, 0, f => { texts.AddRange(f.Controls.Cast<Control>().Select(c => c.Text)); f.Close(); });
            Assert.Contains(new ResourceManager("CydaNia.Data.ClientTypes.BrandedResources", typeof(LoginForm).Assembly).GetString("ManagementConsoleDisplayName"), texts);
            // Any control whose text contains the assembly version satisfies this check.
            Assert.Contains(texts, t => t.Contains(typeof(LoginForm).Assembly.GetName().Version.ToString()));
            Assert.Contains(new ImageResolver().Get3PLicense(), texts);
        }

        [Fact]
        public void ListsTheLanguagesAndTakesTheSelectedCulture()
        {
            // Both thread cultures are saved because the form applies the selected culture to the
            // current thread; the finally block restores them for other tests.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath);
                // A string array is stored as a multi-string value, and each entry is a culture
                // name and a display name separated by a comma.
                key.SetValue("AvailLanguages", new[] { "de-DE,Deutsch", "en-US,English" });
                key.SetValue("SelectedCulture", "de-DE");
                ComboBox list = Field<ComboBox>(Form(), "LangComboBox");
                // English comes first even though the registry lists it second, and the selected
                // language is marked "(Current)". The items are DictionaryEntry values, and Value
                // holds the shown text.
                Assert.Equal(new[] { "English", "Deutsch (Current)" }, list.Items.Cast<DictionaryEntry>().Select(e => (string)e.Value));
                Assert.Equal(1, list.SelectedIndex);
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }
    }
}
