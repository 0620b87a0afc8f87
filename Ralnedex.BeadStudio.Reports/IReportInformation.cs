/*
 * Defines what a genotyping report plugin is handed. It gives SNP and sample counts, inclusion
 * checks, per-SNP, per-sample and per-call data, the four table views, and progress callbacks to
 * the host.
 */
using Ralnedex.Common;

namespace Ralnedex.BeadStudio.Reports
{
    [ExcludeFromObfuscation]
    public interface IReportInformation
    {
        int NumberOfSNPs { get; }
        int NumberOfSamples { get; }
        
        string Filename { get; }
        float GenCallCutoff { get; }
        
        bool SampleIncluded(int sampleIndex);
        bool SNPIncluded(int SNPIndex);
        LocusReportData GetSNPData(int SNPIndex);
        SampleReportData GetSampleData(int sampleIndex);        
        /// <summary>
        /// Takes the sample index first and the SNP index second, the reverse of the order in the
        /// method name.
        /// </summary>
        GCReportElement GetElementForSNPAndSample(int sampleIndex, int SNPIndex);
        
        IBeadStudioTable GetTableInformation();
        IFullDataTable GetFullDataTableInformation();
        ISNPTable GetSNPTableInformation();
        ISampleTable GetSampleTableInformation();

        void UpdateProgressPercent(int progressPercent);
        void UpdateProgressMessage(string progressMessage);        

    }
    
}
