/*
 * Dialog that shows a policy's name and description read-only and lets the user choose enterprise
 * control and propagation to children. The value-taking constructor fills the controls. After the
 * dialog closes with OK or Cancel, callers read the choices through EnterpriseControlled and
 * PropogateToChildren. GetNewPolicyValue is virtual and returns null in this class.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CydaNia.Data.ClientTypes.Policy;

namespace CydaNia.Client.Admin.Policy.View.EditForm
{
    public class PolicyEditForm : Form
    {
        private IContainer components;
        protected RichTextBox DescriptionTextBox;
        protected Button cancelButton;
        protected Button acceptButton;
        protected RichTextBox PolicyNameTextBox;
        protected Label label1;
        protected Label label2;
        protected CheckBox PropogateValueToChildrenCheckBox;
        protected CheckBox EnterpriseControlledCheckbox;

        public PolicyEditForm()
        {
            InitializeComponent();
        }

        public PolicyEditForm( PolicyValueBase currentPolicyValue )
        {
            InitializeComponent();
            PolicyNameTextBox.Text       = currentPolicyValue.PolicyNameDisplay;
            DescriptionTextBox.Text      = currentPolicyValue.PolicyDescriptionDisplay;
            // Setting Checked to true raises CheckedChanged, which checks and locks the propagate
            // box and enables the accept button before the dialog is shown.
            EnterpriseControlledCheckbox.Checked = currentPolicyValue.EnterpriseControlled;
            // Enterprise control can only be toggled for values with no GroupIndex.
            EnterpriseControlledCheckbox.Enabled = currentPolicyValue.GroupIndex == null;
        }

        /// <summary>
        /// Shows or hides both checkboxes together and has no getter.
        /// </summary>
        public bool ShowPropogateButton
        {
            set
            {
                EnterpriseControlledCheckbox.Visible = value;
                PropogateValueToChildrenCheckBox.Visible = value;
            }
        }

        public bool EnterpriseControlled
        {
            get { return EnterpriseControlledCheckbox.Checked; }
        }

        public bool PropogateToChildren
        {
            get
            {
                return PropogateValueToChildrenCheckBox.Checked;
            }
        }

        private void acceptButton_Click( object sender, EventArgs args )
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click( object sender, EventArgs args )
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        public virtual PolicyValueBase GetNewPolicyValue()
        {
            return null;
        }

        private void propogateToChildrenCheckBox_CheckChanged( object sender, EventArgs e )
        {
            acceptButton.Enabled = true;
        }

        /// <summary>
        /// Checking enterprise control forces propagation on and locks it, so while checked the
        /// value always propagates. Unchecking unlocks the propagate box but leaves its state as it
        /// was.
        /// </summary>
        private void EnterpriseControlledCheckbox_CheckedChanged( object sender, EventArgs e )
        {
            acceptButton.Enabled = true;
            if( EnterpriseControlledCheckbox.Checked )
            {
                PropogateValueToChildrenCheckBox.Checked = true;
            }
            PropogateValueToChildrenCheckBox.Enabled = !EnterpriseControlledCheckbox.Checked;
        }

        /// <summary>
        /// Editing is allowed unless the value is both enterprise controlled and tied to a group.
        /// The form itself does not call this.
        /// </summary>
        public bool EnableEdits( PolicyValueBase policyValue )
        {
            return !policyValue.EnterpriseControlled || policyValue.GroupIndex == null;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
                components.Dispose();
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager( typeof( PolicyEditForm ) );
            cancelButton                           = new Button();
            acceptButton                           = new Button();
            DescriptionTextBox                     = new RichTextBox();
            PolicyNameTextBox                  = new RichTextBox();
            label1                                 = new Label();
            label2                                 = new Label();
            PropogateValueToChildrenCheckBox = new CheckBox();
            EnterpriseControlledCheckbox     = new CheckBox();
            SuspendLayout();
            // 
            // cancelButton
            // 
            resources.ApplyResources( cancelButton, "cancelButton" );
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            cancelButton.Click += new EventHandler( cancelButton_Click );
            // 
            // acceptButton
            // 
            resources.ApplyResources( acceptButton, "acceptButton" );
            acceptButton.Name = "acceptButton";
            acceptButton.Click += new EventHandler( acceptButton_Click );
            // 
            // DescriptionTextBox
            // 
            resources.ApplyResources( DescriptionTextBox, "DescriptionTextBox" );
            DescriptionTextBox.BackColor = System.Drawing.SystemColors.Control;
            DescriptionTextBox.Name      = "DescriptionTextBox";
            DescriptionTextBox.ReadOnly  = true;
            DescriptionTextBox.TabStop   = false;
            // 
            // PolicyNameTextBox
            // 
            resources.ApplyResources( PolicyNameTextBox, "PolicyNameTextBox" );
            PolicyNameTextBox.BackColor = System.Drawing.SystemColors.Control;
            PolicyNameTextBox.Name      = "PolicyNameTextBox";
            PolicyNameTextBox.ReadOnly  = true;
            PolicyNameTextBox.TabStop   = false;
            // 
            // label1
            // 
            resources.ApplyResources( label1, "label1" );
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources( label2, "label2" );
            label2.Name = "label2";
            // 
            // PropogateValueToChildrenCheckBox
            // 
            resources.ApplyResources( PropogateValueToChildrenCheckBox, "PropogateValueToChildrenCheckBox" );
            PropogateValueToChildrenCheckBox.Name = "PropogateValueToChildrenCheckBox";
            PropogateValueToChildrenCheckBox.UseVisualStyleBackColor = true;
            PropogateValueToChildrenCheckBox.CheckedChanged += new EventHandler( propogateToChildrenCheckBox_CheckChanged );
            // 
            // EnterpriseControlledCheckbox
            // 
            resources.ApplyResources( EnterpriseControlledCheckbox, "EnterpriseControlledCheckbox" );
            EnterpriseControlledCheckbox.Name = "EnterpriseControlledCheckbox";
            EnterpriseControlledCheckbox.UseVisualStyleBackColor = true;
            EnterpriseControlledCheckbox.CheckedChanged += new EventHandler( EnterpriseControlledCheckbox_CheckedChanged );
            // 
            // PolicyEditForm
            // 
            AcceptButton = acceptButton;
            resources.ApplyResources( this, "$this" );
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            Controls.Add( EnterpriseControlledCheckbox );
            Controls.Add( PropogateValueToChildrenCheckBox );
            Controls.Add( label2 );
            Controls.Add( label1 );
            Controls.Add( PolicyNameTextBox );
            Controls.Add( DescriptionTextBox );
            Controls.Add( cancelButton );
            Controls.Add( acceptButton );
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PolicyEditForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout( false );
            PerformLayout();
        }
    }
}
