/*
 * A fixed-size dialog that shows the product name, a version line, a description and read-only
 * licence text. Its layout and texts come from the form's resources.
 */
using System.Windows.Forms;

namespace CydaNia
{
    /// <summary>
    /// Shows the application's name, version and description and the third-party licences.
    /// </summary>
    public class AboutBox : Form
    {
        private Label productNameLabel;
        private Label versionLabel;
        private Label aboutTextLabel;
        private TextBox licenseTextBox;
        private Button okButton;

        public AboutBox(string applicationName, string version, string aboutText, string thirdPartyLicense)
        {
            InitializeComponent();
            productNameLabel.Text = applicationName;
            // The resource text of versionLabel serves as the format string, so its {0} is where
            // the version goes; a text without {0} shows no version.
            versionLabel.Text = string.Format(versionLabel.Text, version);
            aboutTextLabel.Text = aboutText;
            licenseTextBox.Text = thirdPartyLicense;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBox));
            this.productNameLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.aboutTextLabel = new System.Windows.Forms.Label();
            this.licenseTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            resources.ApplyResources(this.productNameLabel, "productNameLabel");
            this.productNameLabel.Name = "productNameLabel";
            resources.ApplyResources(this.versionLabel, "versionLabel");
            this.versionLabel.Name = "versionLabel";
            resources.ApplyResources(this.aboutTextLabel, "aboutTextLabel");
            this.aboutTextLabel.Name = "aboutTextLabel";
            resources.ApplyResources(this.licenseTextBox, "licenseTextBox");
            this.licenseTextBox.Multiline = true;
            this.licenseTextBox.ReadOnly = true;
            this.licenseTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.licenseTextBox.Name = "licenseTextBox";
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.productNameLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.aboutTextLabel);
            this.Controls.Add(this.licenseTextBox);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
