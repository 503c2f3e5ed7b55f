using System;
using System.Windows.Forms;

using MALocalization = CydaNia.Data.AdminTypes.NonBrandedResources;
using CydaNia.Credentials;
using CydaNia.Diagnostics;

namespace CydaNia.Client.Admin.Controls.Password
{
    /// <summary>
    /// Fills a password-type combo box with localized display text and maps that text back to
    /// password types. Types are matched by exact display text, so the strings used to fill and to
    /// read back must stay the same.
    /// </summary>
    public class PasswordTypeComboHelper
    {
        private static readonly string DomainDisplayText = MALocalization.PasswordTypeDomain;
        private static readonly string FixedPasswordDisplayText = MALocalization.PasswordTypeFixed;
        private static readonly string SmartCardDisplayText = MALocalization.PasswordTypeSmartCard;
        private static readonly string NoneDisplayText = MALocalization.PasswordTypeNone;

        private readonly ComboBox _passwordTypeComboBox;
        private readonly bool _isDomainPolicyEnabled;
        private readonly bool _isSingleUser;
        private readonly bool _isAddNewUser;

        public PasswordTypeComboHelper(ComboBox passwordTypeComboBox, bool isDomainPolicyEnabled, bool isSingleUser = true, bool isAddNewUser = false)
        {
            _passwordTypeComboBox = passwordTypeComboBox;
            _isDomainPolicyEnabled = isDomainPolicyEnabled;
            _isSingleUser = isSingleUser;
            _isAddNewUser = isAddNewUser;
        }

        /// <summary>
        /// Populates the given combo box with password types based on the
        /// various display conditions.
        /// </summary>
        public void PopulatePasswordTypeComboBox(UserType userType, bool isChange, bool isEnterpriseLevel)
        {
            // track the currently selected item so we can restore the user's selection
            // after we repopulate the collection with applicable items
            string selectedItem = string.Empty;
            if (_passwordTypeComboBox.SelectedItem != null)
            {
                // The selection is restored by its display text after repopulating.
                selectedItem = _passwordTypeComboBox.SelectedItem.ToString();
            }

            _passwordTypeComboBox.Items.Clear();

            // Enterprise-level registered users get only None, whatever the domain policy is.
            if (isEnterpriseLevel && userType == UserType.RegisteredUser)
            {
                _passwordTypeComboBox.Items.Add(NoneDisplayText);
            }
            else
            {
                if (_isDomainPolicyEnabled)
                {
                    _passwordTypeComboBox.Items.Add(DomainDisplayText);

                    // Smart Card is hidden when in EditUsers mode because
                    // EditCredential doesn't support smart cards.
                    if (_isSingleUser)
                    {
                        _passwordTypeComboBox.Items.Add(SmartCardDisplayText);
                    }
                }
                else
                {
                    // None is offered only to registered users who are not changing their
                    // password.
                    if (userType == UserType.RegisteredUser && !isChange)
                    {
                        _passwordTypeComboBox.Items.Add(NoneDisplayText);
                    }
                    _passwordTypeComboBox.Items.Add(FixedPasswordDisplayText);

                    // Smart Card is hidden when in EditUsers mode because
                    // EditCredential doesn't support smart cards.
                    if (_isSingleUser)
                    {
                        _passwordTypeComboBox.Items.Add(SmartCardDisplayText);
                    }
                }
            }
            // Every branch adds at least one item, so index 0 always exists. Choosing index 0 when
            // the old selection is gone fires a selection change as usual.
            if(_passwordTypeComboBox.Items.Contains(selectedItem))
            {
                _passwordTypeComboBox.SelectedItem = selectedItem;
            }
            else
            {
                _passwordTypeComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Updates the page so all interaction is removed. The drop down box will
        /// show the current type of user.
        /// </summary>
        public void PopulatePasswordTypeComboBox(CydaNia.Data.AdminTypes.Password.PasswordType passwordType)
        {
            // Read-only mode shows a single entry for the current type and disables the box.
            _passwordTypeComboBox.Items.Clear();
            _passwordTypeComboBox.Items.Add(GetPasswordTypeDisplayText(passwordType));
            _passwordTypeComboBox.SelectedIndex = 0;
            _passwordTypeComboBox.Enabled = false;
        }

        public Data.AdminTypes.Password.PasswordType GetPasswordType(string text)
        {
            // Any text that matches neither string becomes Domain. This includes None and empty
            // text. It mirrors the display rule where Domain is shown as None when domain policy
            // is off.
            if (text == FixedPasswordDisplayText)
            {
                return CydaNia.Data.AdminTypes.Password.PasswordType.Fixed;
            }
            if (text == SmartCardDisplayText)
            {
                return CydaNia.Data.AdminTypes.Password.PasswordType.SmartCard;
            }

            return CydaNia.Data.AdminTypes.Password.PasswordType.Domain;
        }

        /// <summary>
        /// Gets the localized name for the given enumerated password type.
        /// </summary>
        /// <param name="passwordType">The password type.</param>
        public string GetPasswordTypeDisplayText(CydaNia.Data.AdminTypes.Password.PasswordType passwordType)
        {
            // Enterprise level is false here, so the user type does not matter.
            return GetPasswordTypeDisplayText(passwordType, _isDomainPolicyEnabled, isEnterpriseLevel: false);
        }

        /// <summary>
        /// Gets the localized name for the given enumerated password type.
        /// </summary>
        /// <param name="passwordType">The password type.</param>
        /// <param name="isEnterpriseLevel">True when the add user form is in enterprise mode.</param>
        /// <param name="userType">Applicable when <paramref name="isEnterpriseLevel"/> is true.</param>
        public string GetPasswordTypeDisplayText(CydaNia.Data.AdminTypes.Password.PasswordType passwordType, bool isEnterpriseLevel, UserType userType)
        {
            return GetPasswordTypeDisplayText(passwordType, _isDomainPolicyEnabled, isEnterpriseLevel, userType);
        }

        /// <summary>
        /// Gets the localized name for the given enumerated password type.
        /// </summary>
        /// <param name="passwordType">The password type.</param>
        /// <param name="isDomainPolicyEnabled">When true and <paramref name="passwordType"/> is <c>Domain</c> returns
        /// <c>Use my domain password</c>, otherwise returns <c>None</c>.</param>
        /// <param name="userType">Only used when <paramref name="isEnterpriseLevel"/> is true.</param>
        public static string GetPasswordTypeDisplayText(CydaNia.Data.AdminTypes.Password.PasswordType passwordType, bool isDomainPolicyEnabled, bool isEnterpriseLevel, UserType userType = UserType.RegisteredUser)
        {
            // Any enterprise user here will be unmanaged/registered
            if (isEnterpriseLevel && userType == UserType.RegisteredUser)
            {
                // This check comes before the type switch, so Fixed or SmartCard also display as
                // None for these users.
                return NoneDisplayText;
            }

            switch (passwordType)
            {
                case Data.AdminTypes.Password.PasswordType.Domain:
                    // With domain policy off, Domain and None show the same text.
                    if (isDomainPolicyEnabled) return DomainDisplayText; else return NoneDisplayText;
                case Data.AdminTypes.Password.PasswordType.Fixed:
                    return FixedPasswordDisplayText;
                case Data.AdminTypes.Password.PasswordType.SmartCard:
                    return SmartCardDisplayText;
                case Data.AdminTypes.Password.PasswordType.None:                    
                    return NoneDisplayText;
            }
            // Enum values not listed in the switch throw instead of returning text.
            throw new PolicyServerException(PSException.UnexpectedPasswordType);
        }
    }
}
