using System;
using System.Data;
using System.Reflection;
using Microsoft.Reporting.WinForms;
using CydaNia.Data.AdminTypes.Report;

namespace CydaNia.PolicyServer.Common.Reports
{
    /// <summary>
    /// One report over its data set, shown in a ReportViewer.
    /// </summary>
    public class ReportOutput
    {
        private const string ViewerAssemblyName = "Microsoft.ReportViewer.WinForms";
        private readonly ReportDefinition _report;
        private readonly DataSet _dataSet;

        public ReportOutput(ReportDefinition report, DataSet dataSet)
        {
            _report = report;
            _dataSet = dataSet;
        }

        /// <summary>
        /// Whether the viewer can be loaded: its assembly, by name, and each assembly it needs.
        /// </summary>
        public static bool IsReportViewerAvailable()
        {
            try
            {
                foreach (AssemblyName name in Assembly.Load(ViewerAssemblyName).GetReferencedAssemblies())
                {
                    Assembly.Load(name);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Hands each table of the data set to the viewer under the data set's name, and renders.
        /// </summary>
        public void PresentInViewer(ReportViewer viewer)
        {
            viewer.LocalReport.DisplayName = _report.Name;
            foreach (DataTable table in _dataSet.Tables)
            {
                viewer.LocalReport.DataSources.Add(new ReportDataSource(_dataSet.DataSetName, table));
            }
            viewer.RefreshReport();
        }
    }
}
