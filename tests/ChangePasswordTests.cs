/*
 * Drives ChangePasswordForm, opened for one or more user names, a group index or none, a user type
 * and a domain policy flag. The tests check which password types AuthenMethodComboBox offers,
 * which messages Apply raises, and which password object the form leaves in Password. Messages are
 * compared with texts read from the product's resources rather than literals. The smart-card cases
 * point SmartCardCtrl at a virtual card through environment variables, which are cleared
 * afterwards so later tests see no reader. The last test checks PasswordTypeComboHelper's mapping
 * between types and display texts in both directions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using CydaNia.Client.Admin.Common.Controls.Password;
using CydaNia.Client.Admin.Controls.Password;
using CydaNia.Credentials;
using CydaNia.Data.AdminTypes.Password;
using CydaNia.Data.ClientTypes;
using CydaNia.Data.ClientTypes.Communications;
using CydaNia.Diagnostics;
using CydaNia.MAData.Password;
using Xunit;

namespace Tests
{
    public class ChangePasswordTests
    {
        /// <summary>
        /// The resources are read from the assembly that holds ChangePasswordForm.
        /// </summary>
        private static readonly ResourceManager Texts = new ResourceManager("CydaNia.Data.AdminTypes.NonBrandedResources", typeof(ChangePasswordForm).Assembly);
        private static readonly string None = Texts.GetString("PasswordTypeNone"), Fixed = Texts.GetString("PasswordTypeFixed"),
            SmartCard = Texts.GetString("PasswordTypeSmartCard"), Domain = Texts.GetString("PasswordTypeDomain");

        // Rules: at least 8 characters, 1 digit, 1 special character; must be changed at next logon.
        private static ChangePasswordForm Open(string[] users, int? group, UserType type, bool domainPolicy = false, PasswordType force = PasswordType.NullPasswordType)
        {
            // The enterprise index 1 given here reappears as the resulting password's
            // EnterpriseIndex.
            ChangePasswordForm form = new ChangePasswordForm(1, users, group, type, new PasswordValidatorBase(8, 1, 1, true), domainPolicy);
            // The forced type is applied before Show, so the form starts out with it.
            if (force != PasswordType.NullPasswordType)
                form.ForcePwdTypeTo(force);
            form.Show();
            return form;
        }

        private static T Get<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        private static string[] Items(Form form, string name)
        {
            return Get<ComboBox>(form, name).Items.Cast<object>().Select(o => o.ToString()).ToArray();
        }

        private static List<string> Choose(Form form, string type)
        {
            // Setting SelectedItem triggers the combo's change handling; Dialogs.Run returns the
            // texts of any message boxes shown meanwhile.
            return Dialogs.Run(() => Get<ComboBox>(form, "AuthenMethodComboBox").SelectedItem = type);
        }

        private static List<string> Apply(Form form, string password, string retype)
        {
            Get<TextBox>(form, "textBoxAdminPass").Text = password;
            Get<TextBox>(form, "textBoxAdminPassRetype").Text = retype;
            // Returns the messages raised by the click; an empty list means the form accepted the
            // input.
            return Dialogs.Run(() => Get<Button>(form, "ApplyButton").PerformClick());
        }

        private static string Text(PolicyServerResponseCodeValue code)
        {
            return PolicyServerSharedResourceResolver.GetPolicyServerResponseString(code);
        }

        [Fact]
        public void NoneGivesANullPasswordForTheEnterpriseAndGroup()
        {
            using (ChangePasswordForm form = Open(new[] { "alice" }, 5, UserType.RegisteredUser))
            {
                // A registered user in a group is offered all three types, with None first.
                Assert.Equal(new[] { None, Fixed, SmartCard }, Items(form, "AuthenMethodComboBox"));
                Assert.Empty(Apply(form, "", ""));
                NullNewPassword password = Assert.IsType<NullNewPassword>(form.Password);
                Assert.Equal(1, password.EnterpriseIndex);
                Assert.Equal(5, password.GroupIndex);
            }
        }

        [Fact]
        public void FixedPasswordIsCheckedAgainstTheRules()
        {
            using (ChangePasswordForm form = Open(new[] { "alice" }, 5, UserType.User))
            {
                // A plain User is not offered None.
                Assert.Equal(new[] { Fixed, SmartCard }, Items(form, "AuthenMethodComboBox"));
                // The following checks show the order: both boxes filled, the two equal, then
                // length (8), digits (1), special characters (1), and last the must-change rule.
                Assert.Equal(new[] { Texts.GetString("OneOrMoreRequiredInputFieldsAreEmpty") }, Apply(form, "Secret!123", ""));
                Assert.Equal(new[] { Texts.GetString("UserPasswordMismatch") }, Apply(form, "Secret!123", "Secret!124"));
                // A mismatch clears both boxes.
                Assert.Equal("", Get<TextBox>(form, "textBoxAdminPass").Text + Get<TextBox>(form, "textBoxAdminPassRetype").Text);
                Assert.Equal(new[] { Text(PolicyServerResponseCodeValue.PasswordTooShort) }, Apply(form, "Se!1", "Se!1"));
                Assert.Equal(new[] { Text(PolicyServerResponseCodeValue.PasswordTooFewDigits) }, Apply(form, "Secret!xy", "Secret!xy"));
                Assert.Equal(new[] { Text(PolicyServerResponseCodeValue.PasswordTooFewSpecialCharacters) }, Apply(form, "Secret1234", "Secret1234"));
                CheckBox mustChange = Get<CheckBox>(form, "UserMustChangePwdAtNxtLogonCheckBox1");
                Assert.True(mustChange.Checked);
                mustChange.Checked = false;
                // Under the rule that the password must be changed at next logon, unchecking the
                // box is refused and no password is produced.
                Assert.Equal(new[] { Text(PolicyServerResponseCodeValue.PasswordMustBeChangedAtNextLogon) }, Apply(form, "Secret!123", "Secret!123"));
                Assert.Null(form.Password);
                mustChange.Checked = true;
                Assert.Empty(Apply(form, "Secret!123", "Secret!123"));
                FixedNewPassword password = Assert.IsType<FixedNewPassword>(form.Password);
                Assert.Equal("Secret!123", password.Password);
                Assert.True(password.MustChangeAtNextLogon);
            }
        }

        [Fact]
        public void SeveralUsersMustChangeAndGetNoSmartCard()
        {
            using (ChangePasswordForm form = Open(new[] { "alice", "bob" }, 5, UserType.User))
            {
                CheckBox mustChange = Get<CheckBox>(form, "UserMustChangePwdAtNxtLogonCheckBox1");
                Assert.True(mustChange.Checked);
                // With several users the must-change box is forced on and disabled, and only Fixed
                // remains.
                Assert.False(mustChange.Enabled);
                Assert.Equal(new[] { Fixed }, Items(form, "AuthenMethodComboBox"));
            }
        }

        [Fact]
        public void DomainUsersGetTheirDomainPasswordOnlyUnderTheDomainPolicy()
        {
            foreach (string user in new[] { "alice@corp.example", "CORP\\alice" })
            {
                using (ChangePasswordForm form = Open(new[] { user }, 5, UserType.RegisteredUser, true))
                {
                    Assert.Equal(new[] { Domain, SmartCard }, Items(form, "AuthenMethodComboBox"));
                    Apply(form, "", "");
                    Assert.IsType<NullNewPassword>(form.Password);
                }
            }
            // A plain name under the policy, or a domain name without it, gets the ordinary list.
            using (ChangePasswordForm form = Open(new[] { "alice" }, 5, UserType.RegisteredUser, true))
                Assert.Equal(new[] { None, Fixed, SmartCard }, Items(form, "AuthenMethodComboBox"));
            using (ChangePasswordForm form = Open(new[] { "CORP\\alice" }, 5, UserType.RegisteredUser, false))
                Assert.Equal(new[] { None, Fixed, SmartCard }, Items(form, "AuthenMethodComboBox"));
        }

        [Fact]
        public void EnterpriseRegisteredUserGetsOnlyNoneAndAForcedTypeIsShownDisabled()
        {
            // With no group, a registered user can only have None.
            using (ChangePasswordForm form = Open(new[] { "alice" }, null, UserType.RegisteredUser, true))
                Assert.Equal(new[] { None }, Items(form, "AuthenMethodComboBox"));
            using (ChangePasswordForm form = Open(new[] { "alice" }, 5, UserType.User, false, PasswordType.FixedPasswordType))
            {
                Assert.Equal(new[] { Fixed }, Items(form, "AuthenMethodComboBox"));
                // A forced type is the only item, and the combo is disabled so it cannot be
                // changed.
                Assert.False(Get<ComboBox>(form, "AuthenMethodComboBox").Enabled);
            }
        }

        [Fact]
        public void SmartCardPasswordTakesTheCardCertificateOnTheRightPin()
        {
            // Naming the card file makes GetReaderCount return 1. CYDANIA_CARD_PIN is left unset,
            // so the card opens only with the PIN typed into the form.
            Environment.SetEnvironmentVariable("CYDANIA_CARD_FILE", Path.Combine(StandIn.Root, "stubs", "card", "card.p12"));
            Environment.SetEnvironmentVariable("CYDANIA_CARD_READER", "Virtual Reader");
            try
            {
                using (ChangePasswordForm form = Open(new[] { "alice" }, 5, UserType.User))
                {
                    // Choosing the smart card with a reader present raises no message. Switching
                    // away and back must still leave a single slot entry.
                    Assert.Empty(Choose(form, SmartCard));
                    Choose(form, Fixed);
                    Choose(form, SmartCard);
                    Assert.Equal(new[] { "0. Virtual Reader" }, Items(form, "SlotComboBox"));
                    // "9999" does not open the card file, which costs one of the card's three
                    // tries; the right PIN below resets the count.
                    Assert.Equal(new[] { Texts.GetString("InvalidPinMessage") }, Apply(form, "9999", "9999"));
                    Assert.Null(form.Password);
                    // A PIN left empty or unconfirmed never reaches the card, so it uses up none
                    // of the card's three tries.
                    for (int i = 0; i < 3; i++)
                        Assert.Equal(new[] { Texts.GetString("UserPasswordMismatch") }, Apply(form, "9999", "1111"));
                    Assert.Equal(new[] { Texts.GetString("OneOrMoreRequiredInputFieldsAreEmpty") }, Apply(form, "", ""));
                    // "1234" opens card.p12, so the password carries that certificate, compared
                    // here with card.cer.
                    Assert.Empty(Apply(form, "1234", "1234"));
                    CacCardNewPassword password = Assert.IsType<CacCardNewPassword>(form.Password);
                    Assert.Equal(new X509Certificate(Path.Combine(StandIn.Root, "stubs", "card", "card.cer")), password.Certificate);
                }
            }
            finally
            {
                // The variables are cleared even when an assertion fails, so
                // WithoutAReaderThereIsNoSmartCardPassword sees no reader.
                Environment.SetEnvironmentVariable("CYDANIA_CARD_FILE", null);
                Environment.SetEnvironmentVariable("CYDANIA_CARD_READER", null);
            }
        }

        [Fact]
        public void WithoutAReaderThereIsNoSmartCardPassword()
        {
            using (ChangePasswordForm form = Open(new[] { "alice" }, 5, UserType.User))
            {
                // With CYDANIA_CARD_FILE unset there is no reader: choosing the smart card warns,
                // the slot list stays empty, and Apply warns again instead of producing a
                // password.
                Assert.Equal(new[] { Texts.GetString("NoSmartCardsAvailable") }, Choose(form, SmartCard));
                Assert.Empty(Items(form, "SlotComboBox"));
                Assert.Equal(new[] { Texts.GetString("NoSmartCardsAvailable") }, Apply(form, "1234", "1234"));
                Assert.Null(form.Password);
            }
        }

        [Fact]
        public void ComboHelperMapsTypesAndTextsBothWays()
        {
            PasswordTypeComboHelper helper = new PasswordTypeComboHelper(new ComboBox(), false);
            // The static overload can give the Domain text, while the instance built with false
            // maps Domain to the None text.
            Assert.Equal(Domain, PasswordTypeComboHelper.GetPasswordTypeDisplayText(PasswordType.Domain, true, false));
            Assert.Equal(None, helper.GetPasswordTypeDisplayText(PasswordType.Domain));
            Assert.Equal(None, helper.GetPasswordTypeDisplayText(PasswordType.None));
            // With the flag true, Fixed shows as None for a registered user but as Fixed for a
            // User.
            Assert.Equal(None, helper.GetPasswordTypeDisplayText(PasswordType.Fixed, true, UserType.RegisteredUser));
            Assert.Equal(Fixed, helper.GetPasswordTypeDisplayText(PasswordType.Fixed, true, UserType.User));
            Assert.Equal(SmartCard, helper.GetPasswordTypeDisplayText(PasswordType.SmartCard));
            Assert.Equal(PasswordType.FixedPasswordType, helper.GetPasswordType(Fixed));
            Assert.Equal(PasswordType.CACCardPasswordType, helper.GetPasswordType(SmartCard));
            // Both the None and the Domain texts map back to NullPasswordType, so the mapping is
            // not one-to-one.
            Assert.Equal(PasswordType.NullPasswordType, helper.GetPasswordType(None));
            Assert.Equal(PasswordType.NullPasswordType, helper.GetPasswordType(Domain));
            // A value outside the known types throws PolicyServerException with code
            // UnexpectedPasswordType instead of returning a text.
            PolicyServerException e = Assert.Throws<PolicyServerException>(() => helper.GetPasswordTypeDisplayText((PasswordType)7));
            Assert.Equal(PSException.UnexpectedPasswordType, e.Code);
        }
    }
}
