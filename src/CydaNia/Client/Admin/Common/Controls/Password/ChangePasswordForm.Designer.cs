namespace CydaNia.Client.Admin.Common.Controls.Password
{
    partial class ChangePasswordForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordForm));
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.ReTypeLabel = new System.Windows.Forms.Label();
            this.ApplyButton = new System.Windows.Forms.Button();
            this.CanceledButton = new System.Windows.Forms.Button();
            this.SlotComboBox = new System.Windows.Forms.ComboBox();
            this.SlotLabel = new System.Windows.Forms.Label();
            this.AuthenMethodComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxAdminPass = new System.Windows.Forms.TextBox();
            this.textBoxAdminPassRetype = new System.Windows.Forms.TextBox();
            this.UserMustChangePwdAtNxtLogonCheckBox1 = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // PasswordLabel
            // 
            resources.ApplyResources(this.PasswordLabel, "PasswordLabel");
            this.PasswordLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.PasswordLabel.Name = "PasswordLabel";
            // 
            // ReTypeLabel
            // 
            resources.ApplyResources(this.ReTypeLabel, "ReTypeLabel");
            this.ReTypeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ReTypeLabel.Name = "ReTypeLabel";
            // 
            // ApplyButton
            // 
            resources.ApplyResources(this.ApplyButton, "ApplyButton");
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // CanceledButton
            // 
            resources.ApplyResources(this.CanceledButton, "CanceledButton");
            this.CanceledButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CanceledButton.Name = "CanceledButton";
            this.CanceledButton.Click += new System.EventHandler(this.CanceledButton_Click);
            // 
            // SlotComboBox
            // 
            resources.ApplyResources(this.SlotComboBox, "SlotComboBox");
            this.SlotComboBox.FormattingEnabled = true;
            this.SlotComboBox.Name = "SlotComboBox";
            // 
            // SlotLabel
            // 
            resources.ApplyResources(this.SlotLabel, "SlotLabel");
            this.SlotLabel.Name = "SlotLabel";
            // 
            // AuthenMethodComboBox
            // 
            resources.ApplyResources(this.AuthenMethodComboBox, "AuthenMethodComboBox");
            this.AuthenMethodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AuthenMethodComboBox.FormattingEnabled = true;
            this.AuthenMethodComboBox.Name = "AuthenMethodComboBox";
            this.AuthenMethodComboBox.SelectedIndexChanged += new System.EventHandler(this.AuthenMethodComboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Name = "label2";
            // 
            // textBoxAdminPass
            // 
            resources.ApplyResources(this.textBoxAdminPass, "textBoxAdminPass");
            this.textBoxAdminPass.Name = "textBoxAdminPass";
            this.textBoxAdminPass.UseSystemPasswordChar = true;
            // 
            // textBoxAdminPassRetype
            // 
            resources.ApplyResources(this.textBoxAdminPassRetype, "textBoxAdminPassRetype");
            this.textBoxAdminPassRetype.Name = "textBoxAdminPassRetype";
            this.textBoxAdminPassRetype.UseSystemPasswordChar = true;
            // 
            // UserMustChangePwdAtNxtLogonCheckBox1
            // 
            resources.ApplyResources(this.UserMustChangePwdAtNxtLogonCheckBox1, "UserMustChangePwdAtNxtLogonCheckBox1");
            this.UserMustChangePwdAtNxtLogonCheckBox1.Name = "UserMustChangePwdAtNxtLogonCheckBox1";
            this.UserMustChangePwdAtNxtLogonCheckBox1.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.AuthenMethodComboBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxAdminPassRetype, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.PasswordLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxAdminPass, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.ReTypeLabel, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.SlotLabel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.SlotComboBox, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // ChangePasswordForm
            // 
            this.AcceptButton = this.ApplyButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.CanceledButton;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.CanceledButton);
            this.Controls.Add(this.ApplyButton);
            this.Controls.Add(this.UserMustChangePwdAtNxtLogonCheckBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePasswordForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ChangePasswordForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button CanceledButton;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.Button ApplyButton;
        private System.Windows.Forms.Label ReTypeLabel;
        private System.Windows.Forms.ComboBox SlotComboBox;
        private System.Windows.Forms.Label SlotLabel;
        private System.Windows.Forms.ComboBox AuthenMethodComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxAdminPass;
        private System.Windows.Forms.TextBox textBoxAdminPassRetype;
        private System.Windows.Forms.CheckBox UserMustChangePwdAtNxtLogonCheckBox1;
        private CydaNia.Client.Admin.Controls.Password.CacCardUtil cacCardUtil = new CydaNia.Client.Admin.Controls.Password.CacCardUtil();
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
