/*
 * Extends ITableInformation with reads of full-data-table cells, either by SNP index and column
 * name or by SNP, sample and sub column name.
 */
using System;
using Ralnedex.Common;

namespace Ralnedex.BeadStudio.Reports
{
    [ExcludeFromObfuscation]
    public interface IFullDataTable : ITableInformation {
        Object  GetFullDataTableData(int snpIndex, string columnName);
        Object  GetFullDataTableData(int snpIndex, int sampleIndex, string subColumnName);
    }
}
