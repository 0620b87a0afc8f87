/*
 * Extends ITableInformation with a read of one SNP-table cell by SNP index and column name.
 */
using System;
using Ralnedex.Common;

namespace Ralnedex.BeadStudio.Reports
{
    [ExcludeFromObfuscation]
    public interface ISNPTable : ITableInformation 
    {
        Object GetSNPData(int snpIndex, string columnName);
    }
}
