using System.Data;

namespace CydaNia.Client.Admin.Login
{
    /// <summary>
    /// The login settings: one table of (AppDomainName, Name, Value) rows.
    /// </summary>
    public class SettingsDataSet : DataSet
    {
        public SettingsDataSet()
        {
            DataSetName = "SettingsDataSet";
            DataTable table = Tables.Add("Settings");
            table.Columns.Add("AppDomainName", typeof(string));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Value", typeof(string));
        }
    }
}
