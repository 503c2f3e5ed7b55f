// Stand-in for the report viewer control (Microsoft.Reporting.WinForms, a renderer that no
// registry here serves): a plain control with the members ReportOutput calls, built into an
// assembly named like the real one, which needs its processing part (Common/) as the real one
// does. It shows the data it is handed in a grid, without a layout.
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : Control
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        public ReportViewer()
        {
            LocalReport = new LocalReport();
            Controls.Add(grid);
        }

        public LocalReport LocalReport { get; private set; }

        /// <summary>Shows the first data source's data.</summary>
        public void RefreshReport()
        {
            grid.DataSource = LocalReport.DataSources.Count > 0 ? LocalReport.DataSources[0].Value : null;
        }
    }

    public class LocalReport
    {
        public LocalReport()
        {
            DataSources = new Collection<ReportDataSource>();
        }

        public string DisplayName { get; set; }

        public Collection<ReportDataSource> DataSources { get; private set; }
    }
}
