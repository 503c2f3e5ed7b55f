/*
 * Modal window that renders a ReportDefinition over a DataSet in an embedded report viewer. The
 * constructor wraps both in a ReportOutput, the Load handler presents that output in the viewer,
 * and Escape closes the form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using CydaNia.Data.AdminTypes.Report;
using CydaNia.Diagnostics;
using CydaNia.Localization;
using CydaNia.Localization.ImageFactory;
using CydaNia.PolicyServer.Common.Reports;

namespace CydaNia.Client.Admin.Common
{
    public class RunReportForm : Form
    {
        private readonly ReportOutput _reportOutput;
        private IContainer components;
        private ReportViewer reportViewer;
        private ResourceManagerSetter resourceManagerSetter1;

        public RunReportForm(ReportDefinition report, DataSet ds)
        {
            InitializeComponent();
            Icon = new ImageResolver().GetIcon(CydaNiaIcon.Report);
            _reportOutput = new ReportOutput(report, ds);
            // The caption loaded from resources acts as a format string, and the report name is
            // placed into it.
            Text = string.Format(Text, report.Name);
        }

        private void RunReportForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Rendering errors are logged rather than thrown, so they don't escape the Load
                // event.
                _reportOutput.PresentInViewer(reportViewer);
            }
            catch (Exception exp)
            {
                Logging.Post(TraceCategory.ConfigError, exp);
            }
        }

        private void RunReportForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form receive Escape before the viewer handles the key.
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = false;
                this.Close();
            }
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RunReportForm));
            this.reportViewer = new ReportViewer();
            this.resourceManagerSetter1 = new ResourceManagerSetter();
            this.SuspendLayout();
            // 
            // reportViewer
            // 
            resources.ApplyResources(this.reportViewer, "reportViewer");
            this.reportViewer.Name = "reportViewer";
            // 
            // RunReportForm
            // 
            ResourceManagerProvider.GetResourceManager(typeof(RunReportForm), resources, ref resources);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.reportViewer);
            this.KeyPreview = true;
            this.Name = "RunReportForm";
            this.Load += new EventHandler(this.RunReportForm_Load);
            this.KeyDown += new KeyEventHandler(this.RunReportForm_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
