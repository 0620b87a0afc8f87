/*
 * Extends ITableInformation with sample-table reads by sample index and column name, optionally
 * narrowed to a sub column name.
 */
using System;
using Ralnedex.Common;

namespace Ralnedex.BeadStudio.Reports
{
    [ExcludeFromObfuscation]
    public interface ISampleTable : ITableInformation 
    {
        Object GetSampleData(int sampleIndex, string columnName);
        Object GetSampleData(int sampleIndex, string columnName, string subColumnName);
    } 
}
