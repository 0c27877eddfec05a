/*
 * Builds history tables for display by reading rows through the licenses history adapter, copying
 * each column whose name the target table shares, and adding group details found by the row's
 * Number through the members and groups adapters. Callers go through Instance, and each Get or
 * GetRow call builds new tables, so no rows are kept between calls.
 */
using System;
using System.Linq;
using DalviVia.CE.App.Data;

namespace DalviVia.CE.App.History
{
    class HistoryRepository
    {
        #region class Group

        /// <summary>
        /// Holds the group name plus the member's assignment time and comments for one license.
        /// </summary>
        class Group
        {
            public string Name { get; set; }
            public DateTime? Time { get; set; }

            public string Comments {
                get;
                set;
            }
        }

        #endregion

        #region Singleton

        private static HistoryRepository _instance;
        public static HistoryRepository Instance
        {
            // Created on first access and reused afterward.
            get { return _instance ?? (_instance = new HistoryRepository()); }
        }

        #endregion

        #region Entities

        /// <summary>
        /// Each access returns the adapter held by Database; this class keeps no adapter of its
        /// own.
        /// </summary>
        public Data.LicensesDataSetTableAdapters.HistoryTableAdapter HistoryAdapter
        {
            get { return Database.HistoryAdapter; }
        }

        public Data.GroupsDataSetTableAdapters.GroupsTableAdapter GroupsAdapter
        {
            get { return Database.GroupsAdapter; }
        }

        public Data.GroupsDataSetTableAdapters.MembersTableAdapter MembersAdapter
        {
            get { return Database.MembersAdapter; }
        }

        #endregion

        private HistoryRepository( )
        { }

        internal HistoryDataSet.HistoryDataTable Get( int offset, int count, string searchString)
        {
            var result = new HistoryDataSet.HistoryDataTable( );
            var table = HistoryAdapter.GetData( offset, count, searchString );
            FillTable(result, table);
            return result;
        }

        internal HistoryDataSet.HistoryRow GetRow(string searchString)
        {
            // The result row comes from a new table but is never added to it, so the caller gets a
            // detached row.
            var result = new HistoryDataSet.HistoryDataTable().NewHistoryRow();
            var dataTable = new LicensesDataSet.HistoryDataTable();
            var anotherRow = dataTable.NewHistoryRow();
            // GetDataRow fills anotherRow and reports whether a match was found; on false the
            // caller gets null rather than an empty row.
            if (!HistoryAdapter.GetDataRow(anotherRow, searchString))
                return null;
            return FillRow(anotherRow, result);
        }

        private void FillTable(HistoryDataSet.HistoryDataTable result, LicensesDataSet.HistoryDataTable table)
        {
            foreach (LicensesDataSet.HistoryRow row in table.Rows)
            {
                var currentRow = result.NewHistoryRow( );
                FillRow(row, currentRow);
                result.AddHistoryRow(currentRow);
            }
        }

        private HistoryDataSet.HistoryRow FillRow(LicensesDataSet.HistoryRow row, HistoryDataSet.HistoryRow currentRow)
        {
            // Columns are matched by name, so source columns missing from the target are skipped
            // and target-only columns keep their defaults; if the source has Number and Path and
            // the target has Number and GroupName, only Number is copied.
            for( int i = 0; i < row.Table.Columns.Count; i++ )
            {
                var columnName = row.Table.Columns[ i ].ColumnName;
                if( currentRow.Table.Columns.Contains( columnName ) )
                    currentRow[ columnName ] = row[ i ];
            }
            string licenseId = row.Number;
            var group = GetGroupByLicenseId( licenseId );
            // With no member or no group, GroupName, DateAssigned and GroupComment are left as the
            // copy step set them.
            if( group != null )
            {
                currentRow.GroupName = group.Name;
                if( group.Time != null )
                {
                    currentRow.DateAssigned = group.Time.Value;
                }
                currentRow.GroupComment = group.Comments;
            }
            return currentRow;
        }


        public string GetFileNameById(int id)
        {
            return HistoryAdapter.GetFileName(id);
        }

        private Group GetGroupByLicenseId( string licenseId )
        {
            // Only the first member row is used, so a license listed in several groups gets the
            // first one returned.
            var member = MembersAdapter.GetDataByDLID( licenseId ).FirstOrDefault( );
            if (member == null)
                return null;

            var groupRow = GroupsAdapter.GetDataByID(member.GroupID).FirstOrDefault();
            if (groupRow == null)
                return null;

            // Name comes from the group row, while Comments and Time come from the member row.
            var group = new Group
                {
                    Name     = groupRow.Name, 
                    Comments = member.Comments,
                    Time = member.IsTimeNull() ? (DateTime?) null : member.Time
                };

            return group;
        }

        /// <summary>
        /// Same pipeline as the paged Get, but rows are selected by the from and to times.
        /// </summary>
        internal HistoryDataSet.HistoryDataTable Get(DateTime from, DateTime to)
        {
            var result = new HistoryDataSet.HistoryDataTable( );
            var table = HistoryAdapter.GetDataByTimeConstraints( from, to );
            FillTable( result, table );
            return result;
        }
    }
}
