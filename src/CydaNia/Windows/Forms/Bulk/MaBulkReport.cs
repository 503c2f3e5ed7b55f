/*
 * Shows the result of a bulk user run: the constructor merges the given error set into the form's
 * own set, which the grid shows through its Error table binding, and on load the form sets its
 * title and a label giving the succeeded count taken from the Summary table.
 */
using System;
using System.Windows.Forms;
using CydaNia.Client.Admin.MABulkReport;
using CydaNia.Diagnostics;
using CydaNia.Data.AdminTypes;
using CydaNia.Data.ClientTypes;


namespace CydaNia.Windows.Forms.Bulk
{
    public partial class MaBulkReport : Form
    {
        private readonly string _reportTitle;

        private MaBulkReport()
        {
            
        }

        public MaBulkReport(BulkImportErrorSet resultDataSet, string reportFormTitle)
        {
            InitializeComponent();

            bulkImportErrorSet.Merge(resultDataSet);

            _reportTitle = reportFormTitle;
        }


        /// <summary>
        /// Reads Succeeded from the first Summary row; returns 0 for a null set, an empty Summary
        /// table or a value that fails conversion, which is logged.
        /// </summary>
        private static int GetErrorDsSucceedCount(BulkImportErrorSet ds)
        {
            try
            {
                if (ds!= null && ds.Summary.Count > 0)
                {
                    return (Convert.ToInt32(ds.Summary[0].Succeeded));
                }
            }
            catch (Exception ex)
            {
                Logging.Post(TraceCategory.Admin, ex);
            }
            return 0;
        }

        private void ReportForm_Load(object sender, EventArgs e)
        {
            try
            {
                Text = _reportTitle;
                label1.Text = string.Format(NonBrandedResources.XRecordsSucceeded, GetErrorDsSucceedCount(bulkImportErrorSet));
            }
            catch (Exception ex)
            {
                Logging.Post(TraceCategory.Admin, ex);
                MessageBox.Show(NonBrandedResources.ReportFailedToLoad + _reportTitle, BrandedResources.PolicyServerError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
