/*
 * A DataSet of two typed tables for a bulk user run: Error, with one row per failed record, and
 * Summary, whose rows hold a success count. The constructor creates both tables and adds them to
 * Tables, so the properties and Tables refer to the same instances. Summary rows come out as
 * SummaryRow because that table overrides both row-type hooks.
 */
using System;
using System.Data;

namespace CydaNia.Client.Admin.MABulkReport
{
    /// <summary>
    /// The result of a bulk user run: an Error table (RecordID, UserID, Message), one row per
    /// failure, and a Summary table whose row holds the number of records that succeeded.
    /// </summary>
    public class BulkImportErrorSet : DataSet
    {
        public BulkImportErrorSet()
        {
            DataSetName = "BulkImportErrorSet";
            Error = new ErrorDataTable();
            Summary = new SummaryDataTable();
            Tables.Add(Error);
            Tables.Add(Summary);
        }

        public ErrorDataTable Error { get; private set; }

        public SummaryDataTable Summary { get; private set; }

        public class ErrorDataTable : DataTable
        {
            public ErrorDataTable()
                : base("Error")
            {
                Columns.Add("RecordID", typeof(string));
                Columns.Add("UserID", typeof(string));
                Columns.Add("Message", typeof(string));
            }

            public void AddErrorRow(string recordId, string userId, string message)
            {
                // Values fill the columns in the order RecordID, UserID, Message.
                Rows.Add(recordId, userId, message);
            }
        }

        public class SummaryDataTable : DataTable
        {
            public SummaryDataTable()
                : base("Summary")
            {
                Columns.Add("Succeeded", typeof(int));
            }

            public int Count
            {
                // The number of Summary rows, not the success count; each row's Succeeded holds
                // that.
                get { return Rows.Count; }
            }

            public SummaryRow this[int index]
            {
                get { return (SummaryRow)Rows[index]; }
            }

            /// <summary>
            /// Together with NewRowFromBuilder, this makes the table create SummaryRow objects, so
            /// the cast in the indexer holds.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(SummaryRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SummaryRow(builder);
            }
        }

        public class SummaryRow : DataRow
        {
            internal SummaryRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int Succeeded
            {
                // A DBNull cell makes this cast throw InvalidCastException.
                get { return (int)this["Succeeded"]; }
            }
        }
    }
}
