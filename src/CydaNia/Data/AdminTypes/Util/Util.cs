using System.Data;

namespace CydaNia.Data.AdminTypes.Util
{
    public static class Util
    {
        /// <summary>
        /// True when there is no data set, or none of its tables holds a row.
        /// </summary>
        public static bool IsEmpty(DataSet dataSet)
        {
            if (dataSet == null)
                return true;
            foreach (DataTable table in dataSet.Tables)
            {
                if (table.Rows.Count > 0)
                    return false;
            }
            return true;
        }
    }
}
