/*
 * Dialog that builds an IPassword for the selected users or group from the chosen authentication
 * method: no password, a fixed password, or a smart-card certificate unlocked by a PIN. The
 * constructor fills the method combo box through PasswordTypeComboHelper. Load may narrow that
 * list to a type set by ForcePwdTypeTo, so that call must come before the dialog is shown.
 * Changing the method switches which inputs are visible. Apply checks the inputs, builds the
 * password and closes only once one exists, so a caller reads Password after ShowDialog and gets
 * null unless Apply succeeded.
 */
using System;
using System.Windows.Forms;
using CydaNia.Client.Admin.Controls.Password;
using CydaNia.Credentials;
using CydaNia.Data.AdminTypes.Password;
using CydaNia.Data.AdminTypes.User;
using CydaNia.Diagnostics;
using CydaNia.Localization.ImageFactory;
using CydaNia.MAData.Password;
using CydaNia.Data.AdminTypes;
using CydaNia.Data.ClientTypes;
using CydaNia.Data.ClientTypes.Communications;
using System.Windows.Forms.VisualStyles;

namespace CydaNia.Client.Admin.Common.Controls.Password
{
    /// <summary>
    /// Form setting the password of the selected users or group
    /// </summary>
     [System.Runtime.InteropServices.ComVisible(false)]
    public partial class ChangePasswordForm : Form
    {
        /// <summary>
        /// Selected user IDs; a length of one marks a single-user selection, and the constructor's
        /// domain check scans them all.
        /// </summary>
        private readonly string[] _userIds;
        /// <summary>
        /// Checks fixed passwords against policy before they are accepted.
        /// </summary>
        private readonly PasswordValidatorBase passwordValidator;
        /// <summary>
        /// Result of the dialog; it stays null until ApplyButton_Click builds one, and only a
        /// non-null value lets Apply close the form.
        /// </summary>
        private CydaNia.Data.AdminTypes.Password.IPassword password;
        private readonly int _enterpriseIndex;
        /// <summary>
        /// Null means the form targets users rather than a group; it is also passed to every new
        /// password object.
        /// </summary>
        private readonly int? _groupIndex;
        /// <summary>
        /// Set only through ForcePwdTypeTo; Load treats NullPasswordType as "nothing forced", so
        /// forcing to that type changes nothing.
        /// </summary>
        private PasswordType _forcePwdTypeTo;
        /// <summary>
        /// Decides whether the fixed-password view shows and pre-checks the must-change checkbox.
        /// </summary>
        private UserType _userType;
        private readonly PasswordTypeComboHelper _passwordTypeComboHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePasswordForm" /> class.
        /// </summary>
        /// <param name="enterpriseIndex">Index of the enterprise.</param>
        /// <param name="userIds">The user ids.</param>
        /// <param name="groupIndex">Index of the group.</param>
        /// <param name="userType">The user type.</param>
        /// <param name="passwordValidator">The password validator.</param>
        public ChangePasswordForm(int enterpriseIndex, string[] userIds, int? groupIndex, UserType userType, PasswordValidatorBase passwordValidator, bool isDomainPolicyOn = false, bool isChange = false)
        {
            // Must run first, because the combo box and checkbox used below are created here.
            InitializeComponent();

            Icon = new ImageResolver().GetIcon(CydaNiaIcon.ArmorKey);

            _enterpriseIndex = enterpriseIndex;
            _groupIndex = groupIndex;
            _userType = userType;

            // Assigned before HasDomainUser is called on the next lines, which reads this field.
            _userIds = userIds;
            this.passwordValidator = passwordValidator;

            bool isSingleUserSelected = userIds.Length == 1;
            // Counts as a domain selection only when at least one ID carries a domain part and the
            // caller turned the domain policy on.
            var isDomainUser = HasDomainUser() && isDomainPolicyOn;
            _passwordTypeComboHelper = new PasswordTypeComboHelper(AuthenMethodComboBox, isDomainUser, isSingleUserSelected, false);

            var isUser = (groupIndex == null);
            _passwordTypeComboHelper.PopulatePasswordTypeComboBox(userType, isChange, isUser);

            // For several users the must-change option is forced on and locked, so every selected
            // account must change the password at next logon.
            if (!isSingleUserSelected)
            {
                UserMustChangePwdAtNxtLogonCheckBox1.Checked = true;
                UserMustChangePwdAtNxtLogonCheckBox1.Enabled = false;
            }
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <returns></returns>
        public new virtual DialogResult ShowDialog()
        {
            // Declared new virtual so a subclass can replace how the dialog is shown; here it just
            // calls Form.ShowDialog.
            return base.ShowDialog();
        }

        /// <summary>
        /// Forces the password type to.
        /// </summary>
        /// <param name="selectedPwdType">Type of the selected password.</param>
        public void ForcePwdTypeTo(PasswordType selectedPwdType)
        {
            // Only stores the type; it takes effect when Load runs, so calling this after the form
            // is shown has no visible effect.
            _forcePwdTypeTo = selectedPwdType;
        }

        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public virtual CydaNia.Data.AdminTypes.Password.IPassword Password
        {
            get
            {
                return password;
            }
        }

        /// <summary>
        /// Creates the new password from the selected authentication method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Maps the displayed combo text back to a type; with no selection, SelectedItem is
                // null, and the resulting exception is reported by the catch below.
                PasswordType passwordType = _passwordTypeComboHelper.GetPasswordType(AuthenMethodComboBox.SelectedItem.ToString());
                if (passwordType == CydaNia.Data.AdminTypes.Password.PasswordType.NullPasswordType)
                {
                    // A null password needs no input, so it is built at once and the form closes.
                    password = new NullNewPassword(_enterpriseIndex, _groupIndex);
                }
                else if (passwordType == CydaNia.Data.AdminTypes.Password.PasswordType.FixedPasswordType)
                {
                    //if password policy is not empty check to see if password matches policy requirements 
                    if (DataIsPopulatedCorrectly() && ValidateFixedPassword())
                    {
                        // The must-change flag is taken from the checkbox, which the constructor
                        // locks on for multiple users.
                        password = new FixedNewPassword(_enterpriseIndex, _groupIndex, textBoxAdminPass.Text, UserMustChangePwdAtNxtLogonCheckBox1.Checked);
                    }
                    else
                    {
                        // Password stays null here, so the form remains open for correction.
                        textBoxAdminPass.Focus();
                    }
                }
                else if (passwordType == CydaNia.Data.AdminTypes.Password.PasswordType.CACCardPasswordType)
                {
                    // An empty slot text means no reader entry was listed when the card method was
                    // chosen.
                    if (string.IsNullOrEmpty(SlotComboBox.Text))
                    {
                        MessageBox.Show(NonBrandedResources.NoSmartCardsAvailable, BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        textBoxAdminPass.Focus();
                    }
                    else
                    {
                        // The slot number is the prefix before the first '.' of the "N. reader
                        // name" entries built by DisplaySlots. For example, "0. Reader" gives slot
                        // 0. The PIN goes to the card only once it and its confirmation are
                        // filled in and equal.
                        if (DataIsPopulatedCorrectly())
                        {
                            // A non-numeric prefix makes int.Parse throw, which the catch reports;
                            // a null certificate is treated as a wrong PIN.
                            System.Security.Cryptography.X509Certificates.X509Certificate cacCardCert = cacCardUtil.GetCACcardCertificate(int.Parse(SlotComboBox.Text.Split('.')[0]), textBoxAdminPass.Text);
                            if (cacCardCert != null)
                            {
                                password = new CacCardNewPassword(_enterpriseIndex, _groupIndex, cacCardCert);
                            }
                            else
                            {
                                MessageBox.Show(NonBrandedResources.InvalidPinMessage, BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                }

                // Any failed branch leaves password null, which keeps the dialog open.
                if (password != null)
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, and the dialog stays open.
                Logging.Post(TraceCategory.Error, ex);
                MessageBox.Show(ex.Message, BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Passes the text to the validator with a third argument that is true when the must-change
        /// checkbox is clear, and shows the message for the returned response code on failure.
        /// </summary>
        private bool ValidateFixedPassword()
        {
            PolicyServerResponseCodeValue validationCode;
            if (!this.passwordValidator.Validate(textBoxAdminPass.Text, out validationCode, !UserMustChangePwdAtNxtLogonCheckBox1.Checked))
            {
                MessageBox.Show(PolicyServerSharedResourceResolver.GetPolicyServerResponseString(validationCode), BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shared by the fixed-password and PIN paths: the emptiness check runs first, then a
        /// mismatch clears both boxes; for example, "abc" against "abd" empties both fields and
        /// returns false.
        /// </summary>
        private bool DataIsPopulatedCorrectly()
        {
            bool retVal = true;
            if (string.IsNullOrEmpty(AuthenMethodComboBox.Text) || textBoxAdminPass.Text.Length == 0 || textBoxAdminPassRetype.Text.Length == 0)
            {
                MessageBox.Show(NonBrandedResources.OneOrMoreRequiredInputFieldsAreEmpty, BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                retVal = false;
            }
            else if (textBoxAdminPass.Text != textBoxAdminPassRetype.Text)
            {
                textBoxAdminPass.Clear();
                textBoxAdminPassRetype.Clear();
                MessageBox.Show(NonBrandedResources.UserPasswordMismatch, BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Sets the cancel button of the form on clicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanceledButton_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is Cancel, and closing here leaves Password null.
            Close();
        }

        /// <summary>
        /// Event Occurs when the index of combo box is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AuthenMethodComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Failures here are only logged, with no message to the user.
                PasswordType selectedPasswordType = _passwordTypeComboHelper.GetPasswordType(AuthenMethodComboBox.SelectedItem.ToString());
                switch (selectedPasswordType)
                {
                    // The PasswordType.NullPasswordType has the value 0
                    // The PasswordType.FixedPasswordType has the value 1
                    // The PasswordType.CACCardPasswordType has the value 2
                    case (CydaNia.Data.AdminTypes.Password.PasswordType.NullPasswordType):
                        // With no password, only the method combo box remains visible.
                        PasswordLabel.Visible = false;
                        ReTypeLabel.Visible = false;
                        textBoxAdminPass.Visible = false;
                        textBoxAdminPassRetype.Visible = false;
                        SlotComboBox.Visible = false;
                        SlotLabel.Visible = false;
                        SlotLabel.Visible = false;
                        UserMustChangePwdAtNxtLogonCheckBox1.Visible = false;
                        break;
                    case (CydaNia.Data.AdminTypes.Password.PasswordType.FixedPasswordType):
                        PasswordLabel.Text = NonBrandedResources.PasswordLabelText;
                        ReTypeLabel.Text = NonBrandedResources.ConfirmPasswordLabelText;

                        PasswordLabel.Visible = true;
                        ReTypeLabel.Visible = true;
                        textBoxAdminPass.Visible = true;
                        textBoxAdminPassRetype.Visible = true;
                        SlotComboBox.Visible = false;
                        SlotLabel.Visible = false;
                        // These lines reset the checkbox's visibility and checked state from the
                        // user type, replacing the constructor's value; Enabled is left untouched.
                        UserMustChangePwdAtNxtLogonCheckBox1.Visible = _userType == UserType.User;
                        UserMustChangePwdAtNxtLogonCheckBox1.Checked = _userType == UserType.User;
                        break;
                    case (CydaNia.Data.AdminTypes.Password.PasswordType.CACCardPasswordType):
                        // Rebuilds the slot list each time the card method is chosen, so the
                        // readers are current before the slot box is shown.
                        cacCardUtil.DisplaySlots(SlotComboBox);
                        // The same two text boxes hold the PIN and its confirmation, so only the
                        // label wording changes.
                        PasswordLabel.Text = NonBrandedResources.PinLabelText;
                        ReTypeLabel.Text = NonBrandedResources.ConfirmPinLabelText;

                        SlotComboBox.Visible = true;
                        SlotLabel.Visible = true;
                        PasswordLabel.Visible = true;
                        ReTypeLabel.Visible = true;
                        textBoxAdminPass.Visible = true;
                        textBoxAdminPassRetype.Visible = true;
                        UserMustChangePwdAtNxtLogonCheckBox1.Visible = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.Post(TraceCategory.Error, ex);
            }
        }

        /// <summary>
        /// Runs after the constructor has filled the combo box, and refills it with only the forced
        /// type when one was set.
        /// </summary>
        private void ChangePasswordForm_Load(object sender, EventArgs e)
        {
            if(_forcePwdTypeTo != PasswordType.NullPasswordType)
                _passwordTypeComboHelper.PopulatePasswordTypeComboBox(_forcePwdTypeTo);
        }

        /// <summary>
        /// Returns true at the first ID whose domain part is non-empty; an empty ID array gives
        /// false.
        /// </summary>
        private bool HasDomainUser()
        {
            foreach (var userId in _userIds)
            {
                string userName;
                string domain;

                UserIdentity.SplitUserIdDomain(userId, out userName, out domain);

                if (!string.IsNullOrEmpty(domain))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
