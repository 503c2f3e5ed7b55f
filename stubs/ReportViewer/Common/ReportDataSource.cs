// Stand-in for the report viewer's processing part (see ../ReportViewer.cs): the assembly the
// viewer control needs besides its own. Here it holds only the data source type.
namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// Data handed to a report under a name.
    /// </summary>
    public class ReportDataSource
    {
        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
