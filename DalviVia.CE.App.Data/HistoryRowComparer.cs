/*
 * Treats two history rows as the same when both their Number and JurisdictionCode match, so
 * hash-based sets and distinct queries collapse them by that pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlServerCe;

namespace DalviVia.CE.App.Data
{
    public class HistoryRowComparer : IEqualityComparer<LicensesDataSet.HistoryRow>
    {
        public bool Equals(LicensesDataSet.HistoryRow x, LicensesDataSet.HistoryRow y)
        {
            return x.Number.Equals(y.Number) && x.JurisdictionCode.Equals(y.JurisdictionCode);
        }

        public int GetHashCode(LicensesDataSet.HistoryRow obj)
        {
            // Hashes exactly the two fields Equals compares, so rows that are equal always produce
            // the same hash code.
            return obj.Number.GetHashCode() ^ obj.JurisdictionCode.GetHashCode();
        }
    }
}
