/*
 * Modal window that shows a block of text; ScrollingListBox fills Message with the selected log
 * lines and then calls ShowDialog. The OK button carries DialogResult.Cancel and is both
 * AcceptButton and CancelButton, so Enter, Escape or a click closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CydaNia.Windows.Forms.PolicyServer
{
    public class ViewSelectedForm : Form
    {
        private IContainer components;
        private TextBox messageTextBox;
        private Button okButton;

        public ViewSelectedForm()
        {
            InitializeComponent();

            this.okButton.Click += new EventHandler(okButton_Click);
        }

        /// <summary>
        /// Reads or replaces the whole contents of the text box.
        /// </summary>
        public string Message
        {
            get
            {
                return this.messageTextBox.Text;
            }
            set
            {
                this.messageTextBox.Text = value;
            }
        }

        private void okButton_Click(object sender, EventArgs args)
        {
            this.Close();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ViewSelectedForm));
            this.messageTextBox = new TextBox();
            this.okButton = new Button();
            this.SuspendLayout();
            // 
            // messageTextBox
            // 
            resources.ApplyResources(this.messageTextBox, "messageTextBox");
            this.messageTextBox.Name = "messageTextBox";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = DialogResult.Cancel;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // ViewSelectedForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.ControlBox = false;
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.messageTextBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewSelectedForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code
    }
}
