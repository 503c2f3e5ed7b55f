/*
 * Tests how the admin policy model and its WinForms views are built from policy values. PolicySet
 * is built from a PolicyStore through PolicyFactory, and the first test checks which values become
 * roots and which become children of a complex policy. PolicyViewFactory.GetPolicyTreeListViewItem
 * chooses an item class from the value's data type and its MultipleValue flag. The tests then read
 * that item's text, sub items, tag and image index. PolicyEditForm is checked through its named
 * controls, its dialog result and EnableEdits. The helpers Text and List build values with fixed
 * defaults, which the tests change where needed.
 */
using System;
using System.Windows.Forms;
using CydaNia.Client.Admin.Policy.Data;
using CydaNia.Client.Admin.Policy.Data.Types;
using CydaNia.Client.Admin.Policy.View;
using CydaNia.Client.Admin.Policy.View.EditForm;
using CydaNia.Client.Admin.Policy.View.TreeListView;
using CydaNia.Data.ClientTypes;
using CydaNia.Data.ClientTypes.Policy;
using Xunit;

namespace Tests
{
    public class PolicyTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so this factory carries no state from
        /// one test to the next.
        /// </summary>
        private readonly PolicyViewFactory views = new PolicyViewFactory();

        /// <summary>
        /// Text builds a default string value with range 64. When parent is left at -1, the value
        /// comes out as a root in the PolicySet test. Passing the complex policy's index instead
        /// nests the value under it.
        /// </summary>
        private static PolicyValueString Text(PolicyIndex index, string value, int parent = -1)
        {
            return new PolicyValueString { PolicyIndex = index, PolicyDataType = PolicyDataType.String, PolicyNameDisplay = index.ToString(), PolicyValue = value, PolicyRange = 64, ParentPolicyIndex = parent, IsDefaultValue = true };
        }

        /// <summary>
        /// The list's entries go into PolicyValues rather than PolicyValue, and MultipleValue is
        /// set so the view factory picks the multiple value item.
        /// </summary>
        private static PolicyValueStringMultipleValue List(params string[] entries)
        {
            var value = new PolicyValueStringMultipleValue { PolicyIndex = PolicyIndex.TrustedServers_MultipleValue, PolicyDataType = PolicyDataType.Array, PolicyNameDisplay = "Trusted servers", MultipleValue = true };
            value.PolicyValues.AddRange(entries);
            return value;
        }

        [Fact]
        public void PolicySetHoldsTheRootsAndTheComplexPolicyItsChildren()
        {
            var store = new PolicyStore();
            const int parent = (int)PolicyIndex.PasswordSettings_ComplexValue;
            // This child is added before its complex parent. The test therefore checks that
            // children are attached by ParentPolicyIndex, whatever order they are stored in.
            store.PolicyValues.Add(Text(PolicyIndex.AdminPassword_StringValue, "a", parent));
            store.PolicyValues.Add(new PolicyValueComplex { PolicyIndex = PolicyIndex.PasswordSettings_ComplexValue, PolicyDataType = PolicyDataType.Complex, PolicyValue = true });
            store.PolicyValues.Add(Text(PolicyIndex.POLICY_IION, "x"));
            store.PolicyValues.Add(List("one"));
            store.PolicyValues.Add(new PolicyValueBool { PolicyIndex = PolicyIndex.AutoLogon_BoolValue, PolicyDataType = PolicyDataType.Boolean });
            store.PolicyValues.Add(Text(PolicyIndex.RecoveryPassword_StringValue, "r", parent));

            var set = new PolicySet(store, new PolicyFactory());

            // Six values give four roots: the complex policy, the plain string, the list and the
            // bool. The two password values sit only under the complex policy.
            Assert.Equal(4, set.Count);
            var complex = Assert.IsType<ComplexPolicy>(set.ChildPolicies[0]);
            Assert.True(complex.Enabled);
            // The children keep store order, so the admin password comes before the recovery
            // password.
            Assert.Equal(new[] { PolicyIndex.AdminPassword_StringValue, PolicyIndex.RecoveryPassword_StringValue },
                complex.ChildPolicies.ConvertAll(p => p.Index).ToArray());
            Assert.All(complex.ChildPolicies, p => Assert.IsType<StringPolicy>(p));
            Assert.Equal(PolicyIndex.POLICY_IION, Assert.IsType<StringPolicy>(set.ChildPolicies[1]).Index);
            var list = Assert.IsType<StringPolicy>(set.ChildPolicies[2]);
            // The list becomes a StringPolicy rather than a class of its own. It is marked as
            // multiple value and shows the delete UI.
            Assert.True(list.IsMultipleValue && list.ShowDeleteUI);
            Assert.IsType<BooleanPolicy>(set.ChildPolicies[3]);
        }

        [Fact]
        public void StringItemShowsNameValueRangeAndWhetherItIsChanged()
        {
            var value = Text(PolicyIndex.POLICY_IION, "");
            var item = views.GetPolicyTreeListViewItem(value, 0);
            // A range of 64 is shown as "0-64". The Tag holds the index name, and a default value
            // uses image 0.
            Assert.Equal(new[] { "POLICY_IION", "", "0-64" }, new[] { item.Text, item.SubItems[1].Text, item.SubItems[2].Text });
            Assert.Equal("POLICY_IION", item.Tag);
            Assert.Equal(0, item.ImageIndex);

            // Once IsDefaultValue is false the item uses image 3. LogonMessage is not one of the
            // masked indexes, so its text shows as it is.
            value.IsDefaultValue = false;
            value.PolicyIndex = PolicyIndex.LogonMessage_StringValue;
            value.PolicyValue = "plain";
            item = views.GetPolicyTreeListViewItem(value, 0);
            Assert.Equal(3, item.ImageIndex);
            Assert.Equal("plain", item.SubItems[1].Text);
        }

        [Fact]
        public void PasswordsAndTheIionValueAreMaskedUnlessEmpty()
        {
            // For these three indexes, any nonempty value shows as eight stars and an empty value
            // shows as empty, so a masked field never looks set when it is not.
            foreach (var index in new[] { PolicyIndex.AdminPassword_StringValue, PolicyIndex.RecoveryPassword_StringValue, PolicyIndex.POLICY_IION })
            {
                Assert.Equal("********", views.GetPolicyTreeListViewItem(Text(index, "secret"), 0).SubItems[1].Text);
                Assert.Equal("", views.GetPolicyTreeListViewItem(Text(index, ""), 0).SubItems[1].Text);
            }
        }

        [Fact]
        public void MultipleValueItemCountsItsRowsAndEachRowShowsItsEntry()
        {
            var value = List("b", "c", "a");
            var parent = views.GetPolicyTreeListViewItem(value, 0);
            Assert.IsType<MultipleValuePolicyTreeListViewItem>(parent);
            for (int i = 0; i < 3; i++)
                parent.Items.Add(new PolicyTreeListViewItem(value, i));
            parent.UpdateDisplay();

            Assert.Equal("3 items", parent.SubItems[1].Text);
            // Image 1 marks a multiple value parent. Each row i shows PolicyValues[i], so the
            // unsorted entries b, c, a stay in list order.
            Assert.Equal(1, parent.ImageIndex);
            for (int i = 0; i < 3; i++)
                Assert.Equal(value.PolicyValues[i], parent.Items[i].SubItems[1].Text);
        }

        [Fact]
        public void ArrayItemGivenAnOverrideValueShowsThatValue()
        {
            // The third argument is the text shown in place of the entry at index 1. With it, an
            // array value comes back as a plain PolicyTreeListViewItem, not the multiple value
            // class.
            var item = views.GetPolicyTreeListViewItem(List("b", "c"), 1, "override");
            Assert.IsType<PolicyTreeListViewItem>(item);
            Assert.Equal("override", item.SubItems[1].Text);
        }

        [Fact]
        public void ComplexItemCountsItsChildrenAndSortsThemByName()
        {
            var value = new PolicyValueComplex { PolicyIndex = PolicyIndex.PasswordSettings_ComplexValue, PolicyDataType = PolicyDataType.Complex, PolicyNameDisplay = "Passwords" };
            var item = views.GetPolicyTreeListViewItem(value, 0);
            Assert.IsType<ComplexPolicyTreeListViewItem>(item);
            // The children are added in reverse name order. After UpdateDisplay the admin password
            // comes first, so the complex item sorts its children by name.
            item.Items.Add(views.GetPolicyTreeListViewItem(Text(PolicyIndex.RecoveryPassword_StringValue, "r"), 0));
            item.Items.Add(views.GetPolicyTreeListViewItem(Text(PolicyIndex.AdminPassword_StringValue, "a"), 0));
            item.UpdateDisplay();

            Assert.Equal(new[] { "Passwords", "2 items" }, new[] { item.Text, item.SubItems[1].Text });
            // Complex items use image 2 and show their child count as "2 items".
            Assert.Equal(2, item.ImageIndex);
            Assert.Equal("AdminPassword_StringValue", item.Items[0].Text);
            Assert.Equal("RecoveryPassword_StringValue", item.Items[1].Text);

            // When MultipleValue is set, the factory chooses the multiple value class even for a
            // complex value.
            value.MultipleValue = true;
            Assert.IsType<MultipleValuePolicyTreeListViewItem>(views.GetPolicyTreeListViewItem(value, 0));
        }

        [Fact]
        public void FileItemShowsItsValueAndDefaultOrChangedIcon()
        {
            // File and File80OrBelow must both produce the same item class with the same icons.
            foreach (var type in new[] { PolicyDataType.File, PolicyDataType.File80OrBelow })
            {
                var value = new PolicyValueFile { PolicyIndex = PolicyIndex.LogonImage_FileValue, PolicyDataType = type, PolicyNameDisplay = "Logon image", PolicyValue = "logo.bmp", IsDefaultValue = true };
                var item = views.GetPolicyTreeListViewItem(value, 0);
                Assert.IsType<FilePolicyTreeListViewItem>(item);
                Assert.Equal(new[] { "Logon image", "logo.bmp" }, new[] { item.Text, item.SubItems[1].Text });
                Assert.Equal(0, item.ImageIndex);
                value.IsDefaultValue = false;
                // The item follows a change to IsDefaultValue through UpdateDisplay, without being
                // rebuilt, moving from image 0 to image 3.
                item.UpdateDisplay();
                Assert.Equal(3, item.ImageIndex);

                value.MultipleValue = true;
                Assert.IsType<MultipleValuePolicyTreeListViewItem>(views.GetPolicyTreeListViewItem(value, 0));
            }
        }

        [Fact]
        public void ApplicationItemShowsDisplayTextAndTheIconOfTheSameName()
        {
            var item = new ApplicationTreeListViewItem(CydaNiaApplication.FileArmor);
            Assert.Equal("File Armor", item.Text);
            Assert.Equal((int)ApplicationIcon.FileArmor, item.ImageIndex);
            // Enum.Parse throws when ApplicationIcon has no member of the same name, so this loop
            // fails for any application without a matching icon.
            foreach (CydaNiaApplication application in Enum.GetValues(typeof(CydaNiaApplication)))
                Assert.Equal((int)Enum.Parse(typeof(ApplicationIcon), application.ToString()), new ApplicationTreeListViewItem(application).ImageIndex);
        }

        /// <summary>
        /// The ControlCollection indexer searches only the form's direct children by name. A name
        /// that is not found gives null, which the cast lets through.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls[name];
        }

        [Fact]
        public void EditFormShowsThePolicyAndLocksPropagationUnderEnterpriseControl()
        {
            var value = Text(PolicyIndex.POLICY_IION, "x");
            value.PolicyDescriptionDisplay = "The description";
            using (var form = new PolicyEditForm(value))
            {
                var enterprise = Find<CheckBox>(form, "EnterpriseControlledCheckbox");
                var propagate = Find<CheckBox>(form, "PropogateValueToChildrenCheckBox");
                Assert.Equal("POLICY_IION", Find<RichTextBox>(form, "PolicyNameTextBox").Text);
                Assert.Equal("The description", Find<RichTextBox>(form, "DescriptionTextBox").Text);
                Assert.Equal("Edit Policy", form.Text);
                Assert.False(enterprise.Checked);
                Assert.True(enterprise.Enabled);

                // Checking enterprise control also turns propagation on and disables its checkbox.
                // Unchecking enables that checkbox again but leaves it checked.
                enterprise.Checked = true;
                Assert.True(form.EnterpriseControlled && form.PropogateToChildren);
                Assert.False(propagate.Enabled);
                enterprise.Checked = false;
                Assert.True(propagate.Enabled && propagate.Checked);
            }

            // With EnterpriseControlled set and a GroupIndex given, the form opens with enterprise
            // control on and its checkbox disabled, so it cannot be cleared.
            value.EnterpriseControlled = true;
            value.GroupIndex = 5;
            using (var form = new PolicyEditForm(value))
            {
                Assert.True(form.EnterpriseControlled);
                Assert.False(Find<CheckBox>(form, "EnterpriseControlledCheckbox").Enabled);
            }
        }

        [Fact]
        public void EditFormOkAndCancelSetTheResult()
        {
            foreach (var button in new[] { "acceptButton", "cancelButton" })
            {
                using (var form = new PolicyEditForm(Text(PolicyIndex.POLICY_IION, "x")))
                {
                    var result = DialogResult.None;
                    // ShowDialog blocks until the dialog closes, so the button click is passed to
                    // Dialogs.Run as a separate callback that receives the form.
                    Dialogs.Run(() => result = form.ShowDialog(), f => Find<Button>(f, button).PerformClick());
                    Assert.Equal(button == "acceptButton" ? DialogResult.OK : DialogResult.Cancel, result);
                }
            }
        }

        [Fact]
        public void EnableEditsRefusesOnlyAnEnterpriseControlledValueWithAGroup()
        {
            using (var form = new PolicyEditForm(Text(PolicyIndex.POLICY_IION, "x")))
            {
                // Each case builds a new value and passes it to the same form, so the cases test
                // EnableEdits only on their own inputs.
                Func<bool, int?, bool> enable = (enterprise, group) =>
                {
                    var value = Text(PolicyIndex.POLICY_IION, "x");
                    value.EnterpriseControlled = enterprise;
                    value.GroupIndex = group;
                    return form.EnableEdits(value);
                };
                Assert.True(enable(false, null) && enable(false, 5) && enable(true, null));
                // Of the four combinations, only an enterprise controlled value that also has a
                // group index is refused.
                Assert.False(enable(true, 5));
            }
        }
    }
}
