/*
 * Holds one sample's ID, name, well, plate and group, each defaulting to an empty string, as
 * returned by IReportInformation.GetSampleData.
 */
using System;
using Ralnedex.Common;

namespace Ralnedex.BeadStudio.Reports
{
    [ExcludeFromObfuscation]
    public class SampleReportData : MarshalByRefObject
    {
        public string SampleID = "";
        public string SampleName = "";
        public string SampleWell = "";
        public string SamplePlate = "";
        public string SampleGroup = "";
    }
}
