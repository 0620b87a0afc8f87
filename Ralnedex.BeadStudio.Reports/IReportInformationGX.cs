/*
 * Defines what an expression report plugin is handed. It gives project, group set, analysis,
 * manifest and normalization descriptors as strings, plus sample, group and table counts, one
 * table accessor and progress callbacks. ReportPluginGX.GenerateReport receives it.
 */
using Ralnedex.Common;

namespace Ralnedex.BeadStudio.Reports
{
    [ExcludeFromObfuscation]
    public interface IReportInformationGX
    {

        string Filename { get; }
        int NumberOfSamples { get; }
        int NumberOfGroups { get; }
        int NumberOfTables { get; }
        string ProjectName { get; }
        string GroupsetName { get; }
        string AnalysisName { get; }
        string AssayType { get; }
        string AnalysisType { get; }
        string Manifest { get; }
        string Normalization { get; }
        string ErrorModel { get; }
        
        string ReferenceGroup { get; }
        bool ComputedFDR { get; }        
        IBeadStudioTable GetTableInformation();
        void UpdateProgressPercent(int progressPercent);
        void UpdateProgressMessage(string progressMessage);        

    }
    
}
