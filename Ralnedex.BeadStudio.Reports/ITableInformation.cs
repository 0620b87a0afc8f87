/*
 * Describes one table's layout without a table name argument, unlike IBeadStudioTable. It covers
 * column names, lookups from name to index, counts of rows and of each column kind, and each
 * column's Type. IFullDataTable, ISNPTable and ISampleTable add value reads on top of it.
 */
using System;
using Ralnedex.Common;

namespace Ralnedex.BeadStudio.Reports
{
    [ExcludeFromObfuscation]
    public interface ITableInformation
    {
        string[] AllColumnNames();
        string[] IndependentColumnNames();
        string[] SubColumnNames();
        string[] SuperColumnNames();
        int ColumnIndex(string columnName);
        int IndependentColumnIndex(string columnName);
        int SubColIndex(string subColName);
        int SuperColumnIndex(string superColumnName);
        int NumberOfRows();
        int NumberOfColumns();
        int NumberOfIndependentColumns();
        int NumberOfSubColumns();
        int NumberOfSuperColumns();
        bool HasSubColumns(string superColumnName);
        Type ColumnType(string columnName);
    }
}
