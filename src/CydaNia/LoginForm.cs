/*
 * Runs the sign-in dialog of an admin console: it reads saved settings from a per-product key
 * under HKLM, connects to a web service, checks the typed or CACCard-derived password, and stores
 * the private key it gets back. The constructor loads the server, enterprise, device ID, CACCard
 * choice, language list and a failed-login counter. LoginButton_Click then runs the whole
 * sequence: validate, connect through ConnectToServer, authenticate, log audit events, and check
 * the license. The fields mc, deviceID, registryKey and settings are shared between these steps,
 * and on success the caller reads the results through the public properties.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Security.Cryptography;
using Microsoft.VisualBasic;
using System.Text;

using CydaNia.Client.Admin.Login;
using MAClient.TMEEClient;
using CydaNia.Cryptography;
using CydaNia.Diagnostics;
using CydaNia.Localization;
using CydaNia.Localization.ImageFactory;
using CydaNia.Data.AdminTypes.License;
using CydaNia.Data.ClientTypes;
using CydaNia.Data.ClientTypes.Audit;
using CydaNia.Data.AdminTypes;
using CydaNia.Data.AdminTypes.Util;

    namespace CydaNia
    {
	/// <summary>
	/// The form only reports its outcome, through DialogResult, IsAccessDenied and the read-only
	/// properties below. The caller should check IsAccessDenied before showing it, because when
	/// registry access fails the fields are left unfilled.
	/// </summary>
	public class LoginForm : System.Windows.Forms.Form
	{
		#region Declarations
		private System.ComponentModel.Container components = null;
		private Button LoginButton;
		private Label label1;
		private TextBox UserIDField;
        /// <summary>
        /// Opened writable in the constructor and written to on each successful connect and on each
        /// CACCard toggle; Dispose closes it.
        /// </summary>
        private readonly Microsoft.Win32.RegistryKey registryKey;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private StatusStrip statusStrip1;
        private Label label14;
        private Label label3;
        private TextBox EnterpriseNameField;
        private GroupBox groupBox1;
        /// <summary>
        /// Stays null until ConnectToServer succeeds, and Disconnect sets it back to null;
        /// AreCurrentlyConnected treats null as not connected.
        /// </summary>
        private MAClient mc;
        public TextBox ServerURLField;
        private string productName;
        /// <summary>
        /// Read from the registry. When empty, it is filled and saved by ConnectToServer; it also
        /// supplies the key that encrypts the login-attempt settings.
        /// </summary>
        private string deviceID;
        /// <summary>
        /// A new GUID string for each form instance, passed to the MAClient constructor.
        /// </summary>
        private string instanceID;
        private string deviceName;
        private ComboBox SlotComboBox;
        private CheckBox UseCACCardCheckBox;
        private Label PasswordLabel;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem importLicenseToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private TextBox PasswordField;
        private ComboBox LangComboBox;
        /// <summary>
        /// Culture name read from the registry value SelectedCulture; an empty string means the
        /// thread culture is left as is.
        /// </summary>
        private string selectedCulture;
        private string defaultCultureName = "en-US";
        private string defaultCultureDisplay = "English in U.S.";
        private Label LangLabel;
        private string[] availableLanguages;
        private string enterpriseName;
        private string serverName;
        private CACCard cCard;
        private bool useCACCardFlag = false;
        /// <summary>
        /// Count of consecutive failed logins, kept across runs in row 0 of settings; a successful
        /// login resets it to 0.
        /// </summary>
        private int loginAttempts = 0;
        /// <summary>
        /// A one-row data set whose row 0 "Value" column holds loginAttempts as text; it is saved
        /// encrypted with MakeKey(deviceID).
        /// </summary>
        private SettingsDataSet settings = null;
        /// <summary>
        /// Readonly, so it can only be set in the constructor, and only when a registry operation
        /// throws a security or unauthorized-access exception.
        /// </summary>
        readonly bool accessDenied = false;
        private ResourceManagerSetter resourceManagerSetter1;
                

		#endregion
        /// <summary>
        /// Builds the form in two guarded phases: first opening or creating the registry key and
        /// applying the saved culture, then filling the controls from stored values. A permission
        /// failure in either phase sets accessDenied and returns early instead of throwing; any
        /// other exception is logged and rethrown.
        /// </summary>
        public LoginForm(string productName)
        {
            Logging.Post(TraceCategory.Login, ActivityLogLevel.Informational, TraceMessage.CommonFunctionStarted);

            // Disables WOW64 file-system redirection and, if that call succeeded, turns it back on
            // at once, so redirection ends up enabled when the constructor continues.
            IntPtr OldValue = new IntPtr();
            bool wow64Disabled = Wow64DisableWow64FsRedirection(ref OldValue);
            Logging.Debug(TraceCategory.Login, "Wow64Disabled=" + wow64Disabled);
            if (wow64Disabled)
            {
                Logging.Debug(TraceCategory.Login, "Enable Wow64");
                Wow64EnableWow64FsRedirection(true); // Set WOW64 back.
            }
            System.Guid guid = Guid.NewGuid();
            instanceID = guid.ToString();
            try
            {
                // For example, productName "Console" gives the key Software\CydaNia\Console under
                // LocalMachine; CreateSubKey runs only when the key does not exist yet.
                string keyValue = "Software\\CydaNia\\" + productName;
                registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyValue, true);
                if (registryKey == null)
                    registryKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(keyValue);
                try
                {
                    // The culture is applied before InitializeComponent, so the resources loaded
                    // there use it. A bad culture name is only logged, so the rest of the
                    // constructor still runs.
                    selectedCulture = (string)registryKey.GetValue("SelectedCulture", "");
                    if (selectedCulture.Length > 0)
                    {
                        Thread.CurrentThread.CurrentCulture = new CultureInfo(selectedCulture);
                        Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                    }
                }
                catch (Exception ter)
                {
                    Logging.Post(TraceCategory.Login, ter);
                }
            }
            catch (Exception er)
            {
                // On a permission failure the controls are still built and the icon set, so the
                // caller gets a displayable form with empty fields and IsAccessDenied true.
                if (er is System.Security.SecurityException || er is UnauthorizedAccessException)
                {
                    accessDenied = true;
                    InitializeComponent();
                    this.Icon = new ImageResolver().GetIcon(CydaNiaIcon.Logo);
                    return;
                }
                else
                {
                    Logging.Post(TraceCategory.Login, er);
                    throw;
                };
            };

            // InitializeComponent wires UseCACCardCheckBox_CheckedChanged, so setting Checked to
            // true a few lines below runs that handler during construction.
            InitializeComponent();
            this.Icon = new ImageResolver().GetIcon(CydaNiaIcon.Logo);
            try
            {
                this.productName = productName;

                // A missing value gives an empty field; LoginButton_Click later replaces an empty
                // field with "localhost".
                ServerURLField.Text = (string)registryKey.GetValue("ServerName", string.Empty);

                serverName = ServerURLField.Text;
                deviceID = (string)registryKey.GetValue("DeviceID", string.Empty);
                // The stored value is converted with ToString and parsed. A missing value gives
                // false, and text that does not parse also leaves useCACCardFlag false, because
                // TryParse writes false on failure.
                bool.TryParse(registryKey.GetValue("UseCACCardFlag", false).ToString(), out useCACCardFlag);
                UseCACCardCheckBox.Checked = useCACCardFlag;
                // load available languages
                object objAvailLang = registryKey.GetValue("AvailLanguages", null);
                // AvailLanguages is cast to string[], so it is expected to be a multi-string value
                // holding entries of the form "code,display" for LoadLanguages.
                if (objAvailLang != null)
                {
                    availableLanguages = (string[])objAvailLang;
                };
                // Without a device ID there is no key to decrypt saved settings, so loading is
                // skipped and settings stays null.
                if (!String.IsNullOrEmpty(deviceID))
                {
                    settings = Component.LoadSettings("CydaNia." + this.productName + ".LoginSettings", MakeKey(deviceID));
                }

                // For a null or empty result, a fresh single-row set is built with LoginAttempts
                // "0", so later code can always index row 0.
                if (Util.IsEmpty(settings))
                {
                    settings = new SettingsDataSet();
                    DataRow row = settings.Tables[0].NewRow();
                    row["AppDomainName"] = this.productName;
                    row["Name"] = "LoginAttempts";
                    row["Value"] = "" + "0";
                    settings.Tables[0].Rows.Add(row);
                }
                else
                    int.TryParse((settings.Tables[0].Rows[0]["Value"].ToString()), out loginAttempts);

                EnterpriseNameField.Text = (string)registryKey.GetValue("EnterpriseName", string.Empty);
                enterpriseName = EnterpriseNameField.Text;

                LoadLanguages();

            }
            catch (Exception er)
            {
                // Unlike the first phase, the controls already exist here, so the method only
                // records the denial and returns with some fields possibly unfilled.
                if (er is System.Security.SecurityException || er is UnauthorizedAccessException)
                {
                    accessDenied = true;
                    return;
                }
                else
                {
                    Logging.Post(TraceCategory.Login, er);
                    throw;
                };
            };

        }

        /// <summary>
        /// True when a registry operation in the constructor was refused; in that case the
        /// remaining state is incomplete.
        /// </summary>
        public bool IsAccessDenied
        {
            get
            {
                return accessDenied;
            }
        }

        /// <summary>
        /// Returns the connected client after a successful login, and null if no connection was
        /// ever made.
        /// </summary>
        public MAClient MC
        {
            get
            {
                return mc;
            }
        }

        public string EnterpriseName
        {
            get
            {
                return enterpriseName;
            }
        }

        public string DeviceID
        {
            get
            {
                return deviceID;
            }
        }

        public string DeviceName
        {
            get
            {
                return deviceName;
            }
        }

        public string ServerName
        {
            get
            {
                return serverName;
            }
        }

        public string UserID
        {
            get
            {
                return UserIDField.Text;
            }
        }




        public string MACultureInfoString
        {
            get
            {
                return selectedCulture;
            }
        }

        /// <summary>
        /// Returns the CACCard instance created when the check box was ticked, or null if it was
        /// never ticked or no slots were found.
        /// </summary>
        public object CacCardUsedToLogin
        {
            get
            {
                return cCard;
            }
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Wow64EnableWow64FsRedirection(bool Wow64FsEnableRedirection);
        #region Events

        /// <summary>
        /// Runs the whole login and returns early, with a message box, at each failed check. On
        /// success it sets DialogResult to OK and closes the form; any exception is logged, audited
        /// once an AdminClient exists, and shown to the user.
        /// </summary>
        private void LoginButton_Click(object sender, System.EventArgs e)
        {
            AdminClient ac = null;
            try
            {
                Logging.Post(TraceCategory.Login, ActivityLogLevel.Informational, TraceMessage.StartingConnection);

                if (EnterpriseNameField.Text.Length == 0)
                {
                    MessageBox.Show(NonBrandedResources.PleaseEnterEnterpriseName, BrandedResources.PolicyServerError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Trimming writes back into the field, so the value checked, audited and sent to
                // the server is the same trimmed ID.
                UserIDField.Text = UserIDField.Text.Trim();
                if ((UserIDField.Text.Length == 0) || (PasswordField.Text.Length == 0))
                {
                    MessageBox.Show(NonBrandedResources.PleaseEnterUserNamePassword, BrandedResources.PolicyServerError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (ServerURLField.Text.Length == 0)
                    ServerURLField.Text = Localhost;

                toolStripStatusLabel1.Text = NonBrandedResources.ConnectingPleaseWait; ;
                Application.DoEvents();
                // LastValueOfServerURL starts as null, so the first click always counts as
                // changed, but nothing is connected yet, so no disconnect happens. Later, editing
                // the host drops the old client so that a new one is built.
                if (UserChangedURLSinceLastConnectionAttempt() && AreCurrentlyConnected())
                {
                    Disconnect();
                };

                // A live connection is reused; only when none exists is ConnectToServer called,
                // and it also fills deviceID and deviceName.
                if (!AreCurrentlyConnected() && !ConnectToServer(ServerURLField.Text))
                {
                    MessageBox.Show(NonBrandedResources.UnableToConnectToServer, BrandedResources.PolicyServerError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                };

                toolStripStatusLabel1.Text = NonBrandedResources.Connected;

                // The server name is saved only after a connection succeeds, so a host that cannot
                // be reached is never stored.
                registryKey.SetValue("ServerName", ServerURLField.Text);
                serverName = ServerURLField.Text;
                // ac is assigned before any further server call, so the catch block below can
                // write an audit entry for failures from here on.
                ac = new AdminClient("LoginForm");

                mc.UserID = UserIDField.Text;		// Need user ID before proper login for audit log reasons.
                ac.MC = mc;
                ac.EnterpriseIndex = 0;

                registryKey.SetValue("EnterpriseName", EnterpriseNameField.Text);
                enterpriseName = EnterpriseNameField.Text;

                // These parameters are sent with the credentials to InstallPolicyServerSoftware,
                // and Version is the version of the running assembly.
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                Dictionary<string, string> installParams = new Dictionary<string, string>();
                installParams["EnterpriseName"] = this.enterpriseName;
                installParams["ApplicationName"] = this.productName;
                installParams["DeviceName"] = this.deviceName;
                installParams["DeviceID"] = this.deviceID;
                installParams["DateInstalled"] = DateTime.Now.ToString("u");
                installParams["Version"] = myAssembly.GetName().Version.ToString();
                string password = PasswordField.Text;
                byte[] privateKey = null;

                // In CACCard mode the typed text is used as the card PIN, and the password
                // actually sent to the server is the one CACAuthenticate decrypts.
                if (useCACCardFlag)
                {
                    string pwd = CACAuthenticate(UserIDField.Text, password, ac);
                    if (pwd == null)
                    {
                        Logging.Post(TraceCategory.Login, ActivityLogLevel.Informational, TraceMessage.PolicyServerPassMismatch);
                        ac.LogEvent(UserIDField.Text, AuditMessage.AdminLoginCACCardFailed, AuditCategory.General, AuditSeverity.Failure);
                        var user = ac.GetUser(UserIDField.Text);
                        if (user != null && user.Count > 0)
                        {
                            // For user types 1 and 3 a second audit entry with Warning severity is
                            // written next to the CACCard failure.
                            if (user[0].UserType == 1 || user[0].UserType == 3)
                                ac.LogEvent(UserIDField.Text, AuditMessage.AdminLocalLoginFailed, AuditCategory.General, AuditSeverity.Warning);
                        }
                        MessageBox.Show(NonBrandedResources.InvalidUserNameOrPassword, BrandedResources.PolicyServerError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // The counter is saved right away, so restarting the program does not
                        // reset it.
                        loginAttempts++;
                        settings.Tables[0].Rows[0]["Value"] = "" + loginAttempts.ToString();
                        Component.SaveSettings("CydaNia." + productName + ".LoginSettings", settings, MakeKey(deviceID));
                        // Back-off delay: the 5th failure sleeps 5 s and the 10th sleeps 10 s.
                        // After the 11th failure the form closes and the application exits.
                        if (loginAttempts > 4)
                        {
                            System.Threading.Thread.Sleep(loginAttempts * 1000);
                        }
                        if (loginAttempts > 10)
                        {
                            Close();
                            Application.Exit();
                        }
                        return;
                    }
                    // The decrypted password replaces the PIN, so both modes share the
                    // InstallPolicyServerSoftware call below.
                    password = pwd;
                }

                // A null result means authentication failed; a non-null byte array is the private
                // key to store.
                privateKey = ac.InstallPolicyServerSoftware(UserIDField.Text, password, installParams);
                if (privateKey == null)
                {
                    Logging.Post(TraceCategory.Login, ActivityLogLevel.Informational, TraceMessage.PolicyServerPassMismatch);
                    // A locked-out user gets a separate message and audit entry, and the failure
                    // counter is not incremented.
                    if (ac.IsAdminUserLockedOut(UserIDField.Text))
                    {
                        ac.LogEvent(UserIDField.Text, AuditMessage.AdminUserLockedOutLogonDenied, AuditCategory.General, AuditSeverity.Failure);
                        MessageBox.Show(NonBrandedResources.UserLockedOut, BrandedResources.PolicyServerError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        ac.LogEvent(UserIDField.Text, AuditMessage.AdminLoginFailed, AuditCategory.General, AuditSeverity.Failure);
                        MessageBox.Show(NonBrandedResources.InvalidUserNameOrPassword, BrandedResources.PolicyServerError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        loginAttempts++;
                        settings.Tables[0].Rows[0]["Value"] = "" + loginAttempts.ToString();
                        Component.SaveSettings("CydaNia." + productName + ".LoginSettings", settings, MakeKey(deviceID));
                        if (loginAttempts > 4)
                        {
                            System.Threading.Thread.Sleep(loginAttempts * 1000);
                        }
                        if (loginAttempts > 10)
                        {
                            Close();
                            Application.Exit();
                        }
                    }
                    return;
                }
                // Copies the enterprise context found by the AdminClient into the shared client
                // that the caller uses after the form closes.
                MC.EnterpriseIndex = ac.EnterpriseIndex;
                MC.EnterpriseName = enterpriseName;
				if (useCACCardFlag) 
					ac.LogEvent(UserIDField.Text, AuditMessage.AdminLoginCACCardSuccess, AuditCategory.Authentication, AuditSeverity.Info);
				else
					ac.LogEvent(UserIDField.Text, AuditMessage.AdminLoginSuccess, AuditCategory.Authentication, AuditSeverity.Info);

				// The private key is stored before the license check, so a license error later in
				// this method does not undo the key that was saved.
				Component.SavePrivateKey("CydaNia." + productName + ".StorageSettings", privateKey);
                loginAttempts = 0;
                settings.Tables[0].Rows[0]["Value"] = "" + loginAttempts.ToString();
                Component.SaveSettings("CydaNia." + productName + ".LoginSettings", settings, MakeKey(deviceID));

                // A null license info throws, and the catch block below reports it as a login
                // error.
                LicenseInfo lif = ac.GetEnterpriseLicenseInfo(mc.EnterpriseIndex);
                if (lif == null)
                {
                    throw new NullReferenceException("Enterprise LicenseInof is null");
                }
                // A DayLeft of 0 shows the expiry error. A value from 1 up to the reminder count
                // for the license type shows a warning; for example, with a reminder count of 30,
                // 12 days left gives a warning. In every case the login still completes with
                // DialogResult OK.
                var daysLeft = lif.DayLeft;
                if (daysLeft == 0)
                {
                    MessageBox.Show(string.Format(NonBrandedResources.ActivationPeriodExpired, "AlmeZo"), BrandedResources.PolicyServerError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                int minDays = PrLicenseAnalyzer.DaysToRemind((PrLicenseType)lif.LicenseType);
                if (daysLeft > 0 && daysLeft <= minDays)
                {
                    MessageBox.Show(string.Format(NonBrandedResources.ActivationDaysLeft, daysLeft), BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                Logging.Post(TraceCategory.Login, ActivityLogLevel.Informational, TraceMessage.CloseForm);
                this.Close();
            }
            catch (Exception er)
            {
                // Audits the failure only when ac exists, meaning the connection step succeeded,
                // and passes the exception message as extra data.
                Logging.Post(TraceCategory.Login, er);
                if (ac != null)
                    ac.LogEvent(UserIDField.Text, AuditMessage.AdminNonLocalLoginError, AuditCategory.Authentication, AuditSeverity.Error, AuditAdditionalDataId.AdditionalErrorInformation, er.Message);
                MessageBox.Show(er.Message, BrandedResources.PolicyServerError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            };
        }

		#endregion

        /// <summary>
        /// Builds the settings key from the ASCII bytes of the device ID with hyphens removed; for
        /// example, "ab-cd" becomes "abcd", giving 4 key bytes.
        /// </summary>
        private static AesKey MakeKey(string deviceID)
        {
            return new AesKey(Encoding.ASCII.GetBytes(deviceID.Replace("-", "")));
        }

        /// <summary>
        /// Only drops the reference; the next AreCurrentlyConnected call then returns false, so a
        /// new client gets built.
        /// </summary>
        private void Disconnect()
        {
            mc = null;
        }

        /// <summary>
        /// Compares the field with the host given to the last ConnectToServer call, whether or not
        /// that call succeeded.
        /// </summary>
        private bool UserChangedURLSinceLastConnectionAttempt()
        {
            return (ServerURLField.Text != LastValueOfServerURL);
        }

        private bool AreCurrentlyConnected()
        {
            if (mc != null)
                return mc.Connected;
            return false;
        }

        private const string Localhost = "localhost";
        /// <summary>
        /// Set at the start of every ConnectToServer call and read by
        /// UserChangedURLSinceLastConnectionAttempt.
        /// </summary>
        string LastValueOfServerURL;

        /// <summary>
        /// Returns true only when a new MAClient reports Connected. Every failure is logged and
        /// turned into false, and the wait cursor is reset before the method returns.
        /// </summary>
        private bool ConnectToServer(string serverName)
        {
            LastValueOfServerURL = serverName;
			bool connected = false;
			Cursor = Cursors.WaitCursor;
			try
			{
				Logging.Post(TraceCategory.Login, ActivityLogLevel.Informational, TraceMessage.ConnectingToServer);

                MADeviceAttributes deviceAttr = new MADeviceAttributes();

				// The device ID is generated once and persisted, so later runs reuse it and can
				// decrypt the saved login settings.
				if (string.IsNullOrEmpty(deviceID))                    
				{
					deviceID = deviceAttr.GetDeviceID().ToString();
					registryKey.SetValue("DeviceID", deviceID);
				}
				deviceName = deviceAttr.GetDeviceName();
				// STimeout is static, so the extra 10000 applies to every MAClient while this
				// constructor runs, and it is subtracted again afterwards.
				MAClient.STimeout += 10000;
                mc = new MAClient("https://" + serverName + "/MAWebService2/Admin.asmx", "Unknown", deviceID, instanceID,
                   this.productName + " - " + deviceName, this);
                MAClient.STimeout -= 10000;
				// The exception thrown here is caught below, so a client that fails to connect
				// makes the method return false instead of failing the click.
				if (!mc.Connected)
				{
					Logging.Post(TraceCategory.Login, ActivityLogLevel.Informational, TraceMessage.UnableToConnectToServer, MAClient.ErrorStr);
					throw ( new Exception( NonBrandedResources.NotConnected ) );
				}
				// The user ID is set only when one has been typed, because the license-import path
				// can connect before any ID is entered.
				if (UserIDField.Text.Length > 0)
					mc.UserID = UserIDField.Text;
				connected = true;
				Logging.Post(TraceCategory.Login, ActivityLogLevel.Informational, TraceMessage.Connected);
			}
			catch ( Exception exception )
			{
				Logging.Post(TraceCategory.Login, exception );
			}
			Cursor = Cursors.Default;
			return ( connected );
		}

        #region CAC Card

        /// <summary>
        /// Ticking the box creates a CACCard and lists its slots; if none are found it unticks
        /// itself, which runs this handler again through the else branch. Each state change is
        /// saved to the registry as UseCACCardFlag.
        /// </summary>
        private void UseCACCardCheckBox_CheckedChanged(object sender, EventArgs e)
        {

            try
            {
                // The label switches between PIN and password wording, and the slot list is shown
                // only in CACCard mode.
                if (UseCACCardCheckBox.Checked)
                {
                    cCard = new CACCard();
                    if (cCard.SlotList == null || cCard.SlotList.Count == 0)
                    {
                        cCard = null;
                        MessageBox.Show(NonBrandedResources.NoSmartCardsAvailable, BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Setting Checked here re-enters this handler, so the unchecked branch
                        // resets the label, hides the slots and stores false.
                        UseCACCardCheckBox.Checked = false;
                        return;
                    }
                    DisplaySlots();
                    useCACCardFlag = true;
                    PasswordLabel.Text = NonBrandedResources.PinLabelText;
                    SlotComboBox.Visible = true;
                    // Persisted so that the next constructor run restores the mode, which in turn
                    // runs this handler again.
                    registryKey.SetValue("UseCACCardFlag", true);
                }
                else
                {
                    useCACCardFlag = false;
                    PasswordLabel.Text = NonBrandedResources.PasswordLabelText;
                    SlotComboBox.Visible = false;
                    registryKey.SetValue("UseCACCardFlag", false);
                }
            }
            catch (System.Exception er)
            {
                Logging.Post(TraceCategory.Login, er);
            }
        }


        /// <summary>
        /// Refills SlotComboBox from cCard.SlotList, skipping slots whose name is null or empty.
        /// Each item reads "number  name" with two spaces, and the text is always set to the first
        /// item added.
        /// </summary>
        private void DisplaySlots()
        {
            try
            {
                this.SlotComboBox.Items.Clear();
                this.SlotComboBox.Text = string.Empty;
                if (this.cCard != null && this.cCard.SlotList != null)
                {
                    for (int i = 0; i < this.cCard.SlotList.Count; i++)
                    {
                        // For example, slot 3 named "Reader" becomes "3  Reader", and
                        // CACAuthenticate reads the number back from the first two characters.
                        int slot_num = (int)this.cCard.SlotList[i];

                        string slot_name = this.cCard.GetName(slot_num);

                        if (slot_name != null && slot_name.Length > 0)
                        {
                            SlotComboBox.Items.Add(slot_num.ToString() + "  " + slot_name);
                            // Each pass sets the text to Items[0], so the first slot with a name
                            // is preselected.
                            SlotComboBox.Text = SlotComboBox.Items[0].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Post(TraceCategory.Login, ex);
            }
        }

        /// <summary>
        /// Returns the server-stored password for userID after decrypting it on the card, or null
        /// if the card is missing, the slot will not open, the PIN login fails, or the server
        /// returns no data. On an exception it logs out and replaces cCard.
        /// </summary>
        public string CACAuthenticate(string userID, string password, AdminClient ac)
        {
            try
            {
                string decryptedPassword = null;
                int slotId;
                byte[] encrypedData;
                byte[] decryptedData;
                if (cCard != null)
                {
                    if (cCard.SlotList != null && cCard.SlotList.Count > 0)
                    {
                        // int.Parse accepts trailing spaces, so "3  Reader" gives "3 " and slot 3,
                        // while "12  Reader" gives slot 12.
                        slotId = int.Parse(SlotComboBox.Text.Substring(0, 2));
                        if (cCard.Open(slotId) == true)
                        {
                            if (cCard.Login(password) == true)
                            {
                                // The server returns the user's password encrypted for the card's
                                // certificate, and only the card can decrypt it.
                                encrypedData = ac.GetAdminPasswordEncryptedWithPublicCert(userID);
                                if (encrypedData != null && encrypedData.Length > 0)
                                {
                                    decryptedData = cCard.DecryptusingKeyEncipherment(encrypedData);
                                    // The decrypted bytes are read as ASCII text, and that text
                                    // becomes the password sent to InstallPolicyServerSoftware.
                                    decryptedPassword = ASCIIEncoding.ASCII.GetString(decryptedData);
                                    return decryptedPassword;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception er)
            {
                Logging.Post(TraceCategory.Login, er);
                // After a failure, a connected card is logged out and swapped for a new CACCard,
                // so the next attempt starts from a fresh session.
                if (cCard != null)
                    if (cCard.Connected)
                    {
                        cCard.Logout();
                        cCard = new CACCard();
                    }
            }

            return null;
        }
        #endregion
        /// <summary>
        /// Fills LangComboBox only when the registry listed languages; otherwise the combo box and
        /// its label keep their designer visibility. Item 0 is always the en-US default, and
        /// selection falls back to it when the saved culture is not listed.
        /// </summary>
        private void LoadLanguages()
        {
            try
            {
                if (availableLanguages != null && availableLanguages.Length > 0)
                {
                    LangComboBox.Visible = true;
                    LangLabel.Visible = true;
                    int selectedIndex = -1;
                    int itemCount = 0;
                    // Each item is a DictionaryEntry whose Key is the culture name and whose Value
                    // is the display text shown through DisplayMember.
                    DictionaryEntry objDefaultItem = new DictionaryEntry();
                    objDefaultItem.Key = defaultCultureName;
                    objDefaultItem.Value = defaultCultureDisplay;
                    LangComboBox.Items.Add(objDefaultItem);
                    itemCount++;
                    foreach ( string culture in availableLanguages)
                    {
                        if (!String.IsNullOrEmpty(culture))
                        {
                            // Entries with no comma are skipped; with more than one comma, only
                            // the first two parts are used.
                            string[] cultureDesc = culture.Split(",".ToCharArray());
                            if (cultureDesc.Length > 1)
                            {
                                DictionaryEntry objItem = new DictionaryEntry();
                                objItem.Key = cultureDesc[0];
                                objItem.Value = cultureDesc[1];
                                // With "fr-FR,French" as the saved culture and in the list, the
                                // item shows "French (Current)" and selectedIndex becomes that
                                // item's position.
                                if ((string)objItem.Key == selectedCulture)
                                {
                                    objItem.Value = (string)objItem.Value + " (Current)";
                                    selectedIndex = itemCount;
                                }
                                // A listed en-US entry replaces the built-in default at index 0
                                // instead of being added twice; if en-US is the saved culture,
                                // index 0 is selected, overriding the position set above.
                                if ((string)objItem.Key == defaultCultureName)
                                {
                                    LangComboBox.Items[0] = objItem;
                                    if (selectedCulture == defaultCultureName)
                                        selectedIndex = 0;
                                }
                                else
                                {
                                    LangComboBox.Items.Add(objItem);
                                    itemCount++;
                                }
                            };
                        }
                    };
                    
                    // Without DisplayMember the combo box would show the DictionaryEntry type name
                    // instead of the display text.
                    LangComboBox.DisplayMember = "Value";
                    if (selectedIndex > -1)
                        LangComboBox.SelectedIndex = selectedIndex;
                    else
                        LangComboBox.SelectedIndex = 0;
                }
            }
            catch (Exception er)
            {
                Logging.Post(TraceCategory.Login, er);
            }
        }
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens a modal AboutBox with the display name, the running assembly's version and
        /// third-party license text; errors are logged, not shown.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string sApp = BrandedResources.ManagementConsoleDisplayName;
                String sVer = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                AboutBox x = new AboutBox( sApp, sVer, BrandedResources.PolicyServerAboutText, new ImageResolver().Get3PLicense());
                x.ShowDialog();
            }
            catch ( Exception er )
            {
                Logging.Post( TraceCategory.Login, er, TraceMessage.AboutBoxErrors );
            }
        }

        /// <summary>
        /// Connects the same way as login, reusing any live client, then opens UnlockCodeForm
        /// modally over a fresh AdminClient at enterprise index 0. No user ID or password is
        /// needed.
        /// </summary>
        private void importLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (ServerURLField.Text.Length == 0)
                    ServerURLField.Text = Localhost;

                toolStripStatusLabel1.Text = NonBrandedResources.ConnectingPleaseWait;
                Application.DoEvents();
                if (!AreCurrentlyConnected() && !ConnectToServer(ServerURLField.Text))
                {
                    MessageBox.Show(NonBrandedResources.UnableToConnectToServer, BrandedResources.PolicyServerError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                };

                toolStripStatusLabel1.Text = NonBrandedResources.Connected;
                // The menu path builds its AdminClient with no arguments, unlike the login path.
                AdminClient ac = new AdminClient();
                ac.MC = mc;
                ac.EnterpriseIndex = 0;
                UnlockCodeForm uc = new UnlockCodeForm(ac, false);
                uc.ShowDialog(this);

            }
            catch (Exception er)
            {
                Logging.Post(TraceCategory.Login, er);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// Managed parts are released only when disposing is true, which includes the registry
			// key opened in the constructor.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				};
				// registryKey can be null if the constructor failed before opening it.
				if (registryKey != null)
					registryKey.Close();
			};
			base.Dispose(disposing);
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// 
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            this.resourceManagerSetter1 = new CydaNia.Localization.ResourceManagerSetter();
            this.LoginButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.UserIDField = new System.Windows.Forms.TextBox();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.label14 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.EnterpriseNameField = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.LangLabel = new System.Windows.Forms.Label();
            this.LangComboBox = new System.Windows.Forms.ComboBox();
            this.PasswordField = new System.Windows.Forms.TextBox();
            this.SlotComboBox = new System.Windows.Forms.ComboBox();
            this.UseCACCardCheckBox = new System.Windows.Forms.CheckBox();
            this.ServerURLField = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            CydaNia.Localization.ResourceManagerProvider.GetResourceManager(typeof(LoginForm), resources, ref resources);
            // 
            // LoginButton
            // 
            resources.ApplyResources(this.LoginButton, "LoginButton");
            this.LoginButton.Name = "LoginButton";
            this.LoginButton.Click += new System.EventHandler(this.LoginButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Name = "label1";
            // 
            // UserIDField
            // 
            resources.ApplyResources(this.UserIDField, "UserIDField");
            this.UserIDField.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.UserIDField.Name = "UserIDField";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BackColor = System.Drawing.Color.White;
            this.toolStripStatusLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.SizingGrip = false;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label14.Name = "label14";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label3.Name = "label3";
            // 
            // EnterpriseNameField
            // 
            this.EnterpriseNameField.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.EnterpriseNameField, "EnterpriseNameField");
            this.EnterpriseNameField.Name = "EnterpriseNameField";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.LangLabel);
            this.groupBox1.Controls.Add(this.LangComboBox);
            this.groupBox1.Controls.Add(this.PasswordField);
            this.groupBox1.Controls.Add(this.SlotComboBox);
            this.groupBox1.Controls.Add(this.UseCACCardCheckBox);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.EnterpriseNameField);
            this.groupBox1.Controls.Add(this.ServerURLField);
            this.groupBox1.Controls.Add(this.PasswordLabel);
            this.groupBox1.Controls.Add(this.LoginButton);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.UserIDField);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // LangLabel
            // 
            resources.ApplyResources(this.LangLabel, "LangLabel");
            this.LangLabel.Name = "LangLabel";
            // 
            // LangComboBox
            // 
            this.LangComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.LangComboBox, "LangComboBox");
            this.LangComboBox.FormattingEnabled = true;
            this.LangComboBox.Name = "LangComboBox";
            // 
            // PasswordField
            // 
            resources.ApplyResources(this.PasswordField, "PasswordField");
            this.PasswordField.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PasswordField.Name = "PasswordField";
            this.PasswordField.UseSystemPasswordChar = true;
            // 
            // SlotComboBox
            // 
            resources.ApplyResources(this.SlotComboBox, "SlotComboBox");
            this.SlotComboBox.FormattingEnabled = true;
            this.SlotComboBox.Name = "SlotComboBox";
            // 
            // UseCACCardCheckBox
            // 
            resources.ApplyResources(this.UseCACCardCheckBox, "UseCACCardCheckBox");
            this.UseCACCardCheckBox.Name = "UseCACCardCheckBox";
            this.UseCACCardCheckBox.UseVisualStyleBackColor = true;
            this.UseCACCardCheckBox.CheckedChanged += new System.EventHandler(this.UseCACCardCheckBox_CheckedChanged);
            // 
            // ServerURLField
            // 
            resources.ApplyResources(this.ServerURLField, "ServerURLField");
            this.ServerURLField.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ServerURLField.Name = "ServerURLField";
            // 
            // PasswordLabel
            // 
            resources.ApplyResources(this.PasswordLabel, "PasswordLabel");
            this.PasswordLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.PasswordLabel.Name = "PasswordLabel";
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.White;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importLicenseToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            this.importLicenseToolStripMenuItem.Name = "importLicenseToolStripMenuItem";
            resources.ApplyResources(this.importLicenseToolStripMenuItem, "importLicenseToolStripMenuItem");
            this.importLicenseToolStripMenuItem.Click += new System.EventHandler(this.importLicenseToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // LoginForm
            // 
            this.AcceptButton = this.LoginButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
