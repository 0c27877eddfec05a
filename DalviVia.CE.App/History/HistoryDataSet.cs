/*
 * Defines the table the history window shows and exports: one row per visit, with 19 named columns
 * that include the holder's group. HistoryRow gives typed access only to the three group columns;
 * the other columns are read and written by name. ApplySecurity overwrites the name and address
 * cells in the table's own rows, so whatever is shown or exported afterwards holds the masked
 * values.
 */
using System;
using System.Data;
using DalviVia.CE.App.Core;
using DalviVia.CE.App.Data;

namespace DalviVia.CE.App.History
{
    /// <summary>
    /// The history as the history window shows and exports it: the visits with their holder's
    /// group.
    /// </summary>
    public class HistoryDataSet : DataSet
    {
        public class HistoryDataTable : TypedTable<HistoryRow>
        {
            /// <summary>
            /// Columns are given as name and type pairs, and the lambda makes every new row a
            /// HistoryRow.
            /// </summary>
            public HistoryDataTable()
                : base("History", b => new HistoryRow(b),
                    "Number", typeof(string), "Time", typeof(DateTime), "ExpirationDate", typeof(DateTime),
                    "FullName", typeof(string), "BirthDate", typeof(DateTime), "Age", typeof(int),
                    "JurisdictionCode", typeof(string), "PostalCode", typeof(string), "City", typeof(string),
                    "Address", typeof(string), "Gender", typeof(string), "GroupName", typeof(string),
                    "DateAssigned", typeof(DateTime), "GroupComment", typeof(string), "Phone", typeof(string),
                    "Email", typeof(string), "Comments", typeof(string), "PictureFileName", typeof(string),
                    "SignatureFileName", typeof(string))
            {
            }

            public HistoryRow NewHistoryRow()
            {
                // The cast holds because NewRowFromBuilder always builds rows through the
                // HistoryRow lambda.
                return (HistoryRow)NewRow();
            }

            /// <summary>
            /// A row from NewHistoryRow stays detached until it is passed here.
            /// </summary>
            public void AddHistoryRow(HistoryRow row)
            {
                Rows.Add(row);
            }

            public void ApplySecurity()
            {
                // Each row is masked in place; with no security context the rows are left
                // unchanged.
                foreach (HistoryRow row in this)
                {
                    row.ApplySecurity();
                }
            }
        }

        public class HistoryRow : TypedRow
        {
            internal HistoryRow(DataRowBuilder builder) : base(builder) { }

            public string GroupName { get { return Get<string>("GroupName"); } set { Set("GroupName", value); } }
            /// <summary>
            /// A null cell reads as DateTime.MinValue, the default that TypedRow.Get returns for
            /// DBNull.
            /// </summary>
            public DateTime DateAssigned { get { return Get<DateTime>("DateAssigned"); } set { Set("DateAssigned", value); } }
            public string GroupComment { get { return Get<string>("GroupComment"); } set { Set("GroupComment", value); } }

            /// <summary>
            /// Masks the names and the address as the security context masks them on a card.
            /// </summary>
            public void ApplySecurity()
            {
                // With no running application, or no registered context, nothing is masked.
                ISecurityContext context = Windows.Application.Current == null ? null : Windows.Application.Current.ServiceLocator.Resolve<ISecurityContext>();
                if (context == null)
                {
                    return;
                }
                // Both names share the single FullName column, so disabling either one masks the
                // whole name.
                if (context.DisableFirstName || context.DisableLastName)
                {
                    this["FullName"] = CardExtension.NA;
                }
                if (context.DisableAddressName)
                {
                    this["Address"] = CardExtension.NA;
                }
            }
        }
    }
}
