/*
 * Describes read access to named tables whose columns are either independent or super columns
 * split into sub columns, with every call naming the table it reads. A caller first turns a column
 * name into an index with the *Index methods, then passes that index to the value methods. Names,
 * counts and column types are all answered per table.
 */
using System;
using Ralnedex.Common;

namespace Ralnedex.BeadStudio.Reports
{
    [ExcludeFromObfuscation]
    public interface IBeadStudioTable {
        string[] TableNames();
        string[] AllColumnNames(string tableName);
        string[] IndependentColumnNames(string tableName);
        string[] SubColumnNames(string tableName);
        string[] SuperColumnNames(string tableName);
        int ColumnIndex(string tableName, string columnName);
        int IndependentColumnIndex(string tableName, string columnName);
        int SubColIndex(string tableName, string subColName);
        int SuperColumnIndex(string tableName, string superColumnName);
        int NumberOfRows(string tableName);
        int NumberOfColumns(string tableName);
        int NumberOfIndependentColumns(string tableName);
        int NumberOfSubColumns(string tableName);
        int NumberOfSuperColumns(string tableName);
        /// <summary>
        /// Addresses one cell by row plus super and sub column index; the overloads at 43 and 44
        /// take no row at all.
        /// </summary>
        Object ColumnValue(string tableName, int row, int superCol, int subCol);
        Object IndependentColumnValue(string tableName, int row, int col);
        Object SubColumnValue(string tableName, int row, int superCol, int subCol);
        Object ColumnValue(string tableName, int col);
        Object SubColumnValue(string tableName, int superCol, int subCol);
        bool HasSubColumns(string tableName, string superColumnName);
        Type ColumnType(string tableName, string columnName);
    } 
}
