// Stand-in for the host's tables: each table is a grid of super-columns by sub-columns whose
// cells hold one value a row, served through the report API's table interfaces.
using System;
using System.Collections.Generic;
using Ralnedex.BeadStudio.Reports;

namespace ReportHost
{
    internal class Table : ISampleTable, IFullDataTable
    {
        private readonly string[] superColumns;
        private readonly string[] subColumns;
        private readonly Array[,] cells;

        /// <summary>
        /// cells[superColumn, subColumn] holds that column's values in row order.
        /// </summary>
        public Table(string[] superColumns, string[] subColumns, Array[,] cells)
        {
            this.superColumns = superColumns;
            this.subColumns = subColumns;
            this.cells = cells;
        }

        public string[] SuperColumnNames() { return superColumns; }
        public int SubColIndex(string subColName) { return Array.IndexOf(subColumns, subColName); }
        public int SuperColumnIndex(string superColumnName) { return Array.IndexOf(superColumns, superColumnName); }

        /// <summary>
        /// The whole column of one sub-column in one super-column.
        /// </summary>
        public Array Column(int superCol, int subCol)
        {
            return cells[superCol, subCol];
        }

        private Array Column(int superCol, string subColumnName)
        {
            int subCol = SubColIndex(subColumnName);
            if (subCol == -1)
            {
                throw new ArgumentException("No column \"" + subColumnName + "\" in this table");
            }
            return Column(superCol, subCol);
        }

        public Object GetSampleData(int sampleIndex, string columnName)
        {
            return Column(0, columnName).GetValue(sampleIndex);
        }

        public Object GetSampleData(int sampleIndex, string columnName, string subColumnName)
        {
            return Column(SuperColumnIndex(columnName), subColumnName).GetValue(sampleIndex);
        }

        public Object GetFullDataTableData(int snpIndex, int sampleIndex, string subColumnName)
        {
            return Column(sampleIndex, subColumnName).GetValue(snpIndex);
        }

        public Object GetFullDataTableData(int snpIndex, string columnName) { throw new NotSupportedException(); }
        public string[] AllColumnNames() { throw new NotSupportedException(); }
        public string[] IndependentColumnNames() { throw new NotSupportedException(); }
        public string[] SubColumnNames() { throw new NotSupportedException(); }
        public int ColumnIndex(string columnName) { throw new NotSupportedException(); }
        public int IndependentColumnIndex(string columnName) { throw new NotSupportedException(); }
        public int NumberOfRows() { throw new NotSupportedException(); }
        public int NumberOfColumns() { throw new NotSupportedException(); }
        public int NumberOfIndependentColumns() { throw new NotSupportedException(); }
        public int NumberOfSubColumns() { throw new NotSupportedException(); }
        public int NumberOfSuperColumns() { throw new NotSupportedException(); }
        public bool HasSubColumns(string superColumnName) { throw new NotSupportedException(); }
        public Type ColumnType(string columnName) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// The tables by name: "Full Data Table" and "SNP Table".
    /// </summary>
    internal class ProjectTables : IBeadStudioTable
    {
        private readonly Dictionary<string, Table> tables = new Dictionary<string, Table>();

        public ProjectTables(Table fullDataTable, Table snpTable)
        {
            tables.Add("Full Data Table", fullDataTable);
            tables.Add("SNP Table", snpTable);
        }

        private Table Get(string tableName)
        {
            Table table;
            if (!tables.TryGetValue(tableName, out table))
            {
                throw new ArgumentException("No table \"" + tableName + "\"");
            }
            return table;
        }

        public string[] TableNames() { throw new NotSupportedException(); }
        public string[] SuperColumnNames(string tableName) { return Get(tableName).SuperColumnNames(); }
        public int SubColIndex(string tableName, string subColName) { return Get(tableName).SubColIndex(subColName); }

        public int SuperColumnIndex(string tableName, string superColumnName)
        {
            return Get(tableName).SuperColumnIndex(superColumnName);
        }

        public Object SubColumnValue(string tableName, int row, int superCol, int subCol)
        {
            return Get(tableName).Column(superCol, subCol).GetValue(row);
        }

        public Object SubColumnValue(string tableName, int superCol, int subCol)
        {
            return Get(tableName).Column(superCol, subCol);
        }

        public string[] AllColumnNames(string tableName) { throw new NotSupportedException(); }
        public string[] IndependentColumnNames(string tableName) { throw new NotSupportedException(); }
        public string[] SubColumnNames(string tableName) { throw new NotSupportedException(); }
        public int ColumnIndex(string tableName, string columnName) { throw new NotSupportedException(); }
        public int IndependentColumnIndex(string tableName, string columnName) { throw new NotSupportedException(); }
        public int NumberOfRows(string tableName) { throw new NotSupportedException(); }
        public int NumberOfColumns(string tableName) { throw new NotSupportedException(); }
        public int NumberOfIndependentColumns(string tableName) { throw new NotSupportedException(); }
        public int NumberOfSubColumns(string tableName) { throw new NotSupportedException(); }
        public int NumberOfSuperColumns(string tableName) { throw new NotSupportedException(); }
        public Object ColumnValue(string tableName, int row, int superCol, int subCol) { throw new NotSupportedException(); }
        public Object IndependentColumnValue(string tableName, int row, int col) { throw new NotSupportedException(); }
        public Object ColumnValue(string tableName, int col) { throw new NotSupportedException(); }
        public bool HasSubColumns(string tableName, string superColumnName) { throw new NotSupportedException(); }
        public Type ColumnType(string tableName, string columnName) { throw new NotSupportedException(); }
    }
}
