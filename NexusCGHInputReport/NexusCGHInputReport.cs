/*
 * Exports a genotyping run as text files for an external copy-number program and can start that
 * program on them. The host calls GenerateReport, which stores the run's IReportInformation in a
 * field and then writes several files. First a settings summary replaces the report's own file.
 * Next come one tab-separated data file per sample, then a descriptor listing each sample with its
 * data file and factor values, and, if enabled, a probe file of SNP names and positions. The
 * per-sample paths gathered in nexusInputFiles carry over to the descriptor step, so those two
 * steps must run in that order. All settings come from one static NexusCGHInputReportProperties
 * instance that every plugin object shares, and most output paths are the report path with its
 * text after the last dot replaced by a configured suffix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Ralnedex.BeadStudio.Reports;

namespace NexusCGHInputReport
{
    /// <summary>
    /// Per-run state lives in the instance fields reportData and nexusInputFiles, and each
    /// GenerateReport call overwrites both.
    /// </summary>
    public class NexusCGHInputReport : ReportPlugin
    {
        //---
        // CONSTRUCTOR
        //---
        public NexusCGHInputReport()
        {
            // Holds one file path per sample, indexed by sample index. GenerateNexusInputFiles
            // empties it first, so it lists only the current run's files.
            nexusInputFiles = new ArrayList();
        }

        //-- PROPERTIES - all plugins have to override the defaults -------------------
        //
        // plugin properties from the property grid in genome studio
        private static NexusCGHInputReportProperties properties
            = new NexusCGHInputReportProperties();

        /// <summary>
        /// The getter returns the single static settings object, so edits made through a property
        /// grid change it for every instance for the rest of the process; the setter ignores its
        /// value. That object is built by a static field initializer, so if its constructor throws
        /// because the plugin DLL is missing, the error surfaces as a TypeInitializationException
        /// the first time this type is used.
        /// </summary>
        public override Object ReportProperties
        {
            get
            {
                return properties;
            }
            set
            {
            }
        }

        [Browsable(false)]
        public override string ToString()
        {
            return "I am an object of Type: " + GetType().FullName;
        }

        //--PROPERTIES - all plugins have to implement these -----------------
        //
        // Report Name (Displayed as title)
        public override string Name { get { return "Nexus Copy Number Input Report"; } }

        // Report Filename Suffix (ex. Report filename: Sample_Name.csv)
        [Browsable(false)]
        public string FilenameSuffixSampleInfo { get { return "Nexus_Copy_Number_Input_Report.txt"; } }

        // Report Author (Displayed in the report exporter)
        [Browsable(false)]
        public override string Author { get { return ""; } }

        // Report Company (Displayed in the report exporter)
        [Browsable(false)]
        public override string Company { get { return "EvmeNia, Inc."; } }

        // Report Version (Displayed in the report exporter)

        [Browsable(false)]
        public override string Version { get { return "1.3.0"; } }

        // Report Date (Displayed in the report exporter)
        [Browsable(false)]
        public override string CreateDate { get { return "21 Jan 2009"; } }

        //---
        // PLUGIN
        //---
        //-- fields ---------------------------------------------
        IReportInformation reportData;

        ArrayList nexusInputFiles;

        /// <summary>
        /// Only GenerateFinalReport assigns this, to the path it writes.
        /// </summary>
        string finalReportFilename;

        //-- methods ---------------------------------------------
        // Report method is called from GenomeStudio

        /// <summary>
        /// Generates the Nexus CGH input report.
        /// </summary>
        public override void GenerateReport(IReportInformation reportData)
        {
            log("===============================");
            log("Starting Nexus Plugin Report...");

            // Stored before anything else because getManifestName, GetArrayId,
            // GetNexusDescriptorFilePath and GetReportName all read this field instead of taking a
            // parameter.
            this.reportData = reportData;

            log("Generating summary report...");
            // The cover page is written to reportData.Filename itself, so the file the host asked
            // for ends up holding a text summary of the settings.
            GenerateCoverPage(reportData);

            log("Generating Nexus data files...");
            // Must run before the descriptor step: GenerateSampleDescriptorFile reads
            // nexusInputFiles by sample index and fails if this list has fewer entries than there
            // are samples.
            GenerateNexusInputFiles(reportData);

            log("Generating sample descriptor file...");
            GenerateSampleDescriptorFile(reportData);

            // CreateProbeFile is read from the shared settings at this point, so a change made in
            // the property grid before the run takes effect.
            if (properties.CreateProbeFile)
            {
                log("Generating probe file...");
                GenerateProbeFile(reportData);
            }

            // Launching needs both the flag and an existing file at NexusExePath; with the flag
            // off, neither branch runs and nothing is shown.
            if (properties.LaunchNexus && File.Exists(properties.NexusExePath))
            {
                log("Begin Nexus launch...");
                ProcessStartInfo info = new ProcessStartInfo();
                info.RedirectStandardOutput = false;
                info.WindowStyle = ProcessWindowStyle.Hidden;
                // Shell execution lets the path be a batch file or any file with a registered
                // handler, and it requires RedirectStandardOutput to stay false.
                info.UseShellExecute = true;

                log("--Nexus Home Dir: " + properties.NexusHomeDirectory);
                info.WorkingDirectory = properties.NexusHomeDirectory;
                log("--Nexus Filename: " + properties.NexusExePath);
                info.FileName = properties.NexusExePath;
                // The project path is the project directory, the report file name without
                // extension and the name suffix, joined by a backslash. For example
                // "C:\NexusUserData", report "Run1.csv" and "_nexus_ralnedex_projects" give
                // "C:\NexusUserData\Run1_nexus_ralnedex_projects". Values are wrapped in double
                // quotes, so a value that itself contains a quote would split the argument.
                string args = "--newproject=\""
                    + properties.NexusProjectDirectory + "\\" + GetReportName()  + properties.NexusProjectNameSuffix
                    + "\" --organism=\"" + properties.NexusProjectOrganism + "\" --build=\""
                    + properties.NexusProjectBuild + "\" --samples=\"" + GetNexusDescriptorFilePath() + "\"";

                log("--Nexus Args: " + args);
                info.Arguments = args;

                log("--Perform Nexus launch...");
                using (Process.Start(info))
                {
                    // The program runs on; only this process's handle is released.
                }
            }
            else if (properties.LaunchNexus && File.Exists(properties.NexusExePath) == false)
            {
                // MessageBox.Show is modal, so GenerateReport does not return, and the closing log
                // line is not written, until the user closes the box.
                MessageBox.Show("Please verify the path to Nexus Copy Number is correct. You can\n"
                    + "update the location in NexusCGHInputReport.dll.config.\n"
                    + "Pleae refer the to Nexus Copy Number Plugin Report documentation\n"
                    + "for details.", "Unable to launch Nexus Copy Number",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            log("End Nexus Plugin Report");
        }

        /// <summary>
        /// Generates the cover page.
        /// </summary>
        public void GenerateCoverPage(IReportInformation reportData)
        {
            // Opened with append set to false, so any earlier content of the report file is
            // replaced; the writer is flushed and closed when the using block ends.
            using (TextWriter writer = new StreamWriter(reportData.Filename, false))
            {
                // The file name must contain a dot: with none, LastIndexOf returns -1 and
                // Substring(0, -1) throws ArgumentOutOfRangeException. The last dot anywhere in
                // the path counts, so for C:\data\Run1.csv the base is C:\data\Run1.
                int endIndex = reportData.Filename.LastIndexOf(".");
                StringBuilder finalReport = new StringBuilder();

                finalReport.Append("===============================================================\n");
                finalReport.Append(" OVERVIEW\n");
                finalReport.Append("===============================================================\n");
                finalReport.Append(
                    "The Nexus Copy Number Input Report (descriptor, input and probe files) has\nbeen created in the BeadStudio project directory.  Additional \nreport settings are included below.  If you chose to create a \nprobe file, you need to update the Nexus Copy Number probemappings.txt file. \nPlease consult the Nexus Copy Number documentation for additional information.\n\n");
                
                finalReport.Append("===============================================================\n");
                finalReport.Append(" REPORT SETTINGS\n");
                finalReport.Append("===============================================================\n");
                // Prints the report path with its extension removed, which is also the common
                // prefix of the per-sample, descriptor and final report file names.
                finalReport.Append(
                    "Nexus Copy Number Source Data Directory:\n"
                    + reportData.Filename.Substring(0, endIndex));
                finalReport.Append(
                    "\nNexus Copy Number Project Directory:\n"
                    + properties.NexusProjectDirectory);
                finalReport.Append(
                    "\nNexus Copy Number Descriptor File Suffix:\n"
                    + properties.NexusDescriptorFileSuffix);
                finalReport.Append(
                    "\nNexus Copy Number Probe File Suffix:\n"
                    + properties.NexusProbeFileSuffix);
                finalReport.Append(
                    "\nNexus Copy Number Project File Suffix:\n"
                    + properties.NexusProjectNameSuffix);
                finalReport.Append(
                    "\nNexus Copy Number Project Organism:\n"
                    + properties.NexusProjectOrganism);
                finalReport.Append(
                    "\nNexus Copy Number Project Organism's Build:\n"
                    + properties.NexusProjectBuild);
                finalReport.Append(
                    "\nFactor Columns:\n"
                    + properties.FactorColumns);
                // Concatenating the bool writes "True" or "False".
                finalReport.Append(
                    "\nProbe File Creation:\n"
                    + properties.CreateProbeFile);
                finalReport.Append(
                    "\n\n");
                
                finalReport.Append("===============================================================\n");
                finalReport.Append(" OTHER INFORMATION\n");
                finalReport.Append("===============================================================\n");
                // DateTime.Now is turned into text with the current culture's general date and
                // time format.
                finalReport.Append(
                    "Date Created: " + Convert.ToString(DateTime.Now));
                finalReport.Append("\n\n");

                // The text uses \n line breaks, and WriteLine adds one more line terminator at the
                // end.
                writer.WriteLine(finalReport.ToString());
            }
        }

        /// <summary>
        /// Generates the nexus input files.
        /// </summary>
        public void GenerateNexusInputFiles(IReportInformation reportData)
        {
            nexusInputFiles.Clear();
            for (int sampleIndex = 0; sampleIndex < reportData.NumberOfSamples; sampleIndex++)
            {
                float[] bAlleleFreq = null;
                float[] logRRatio = null;

                reportData.UpdateProgressMessage(
                    "Writing sample file: " + (sampleIndex + 1) + " of " + reportData.NumberOfSamples);
                // Integer division: with 4 samples the percent steps through 0, 25, 50 and 75, and
                // this loop never reports 100.
                reportData.UpdateProgressPercent(
                    sampleIndex * 100 / reportData.NumberOfSamples);

                int startIndex = reportData.Filename.LastIndexOf(".");

                // With the defaults, report C:\data\Run1.csv, sample index 0 and Sentrix ID "123"
                // give C:\data\Run1_nexus_input_0_123.txt; the index keeps names distinct when two
                // samples share a Sentrix ID.
                string sampleFilename =
                    reportData.Filename.Substring(0, startIndex) +
                    properties.FinalReportFileSuffix + "_" +
                    sampleIndex + "_" +
                    GetArrayId(sampleIndex) + ".txt";
                // Paths are added in loop order, one per sample, so position i holds sample i's
                // path, which GenerateSampleDescriptorFile reads by the same index.
                nexusInputFiles.Add(sampleFilename);

                IBeadStudioTable tableInfo = reportData.GetTableInformation();
                string table = "Full Data Table";

                // A result of -1 is treated as the column being absent: the array stays null and
                // the column is left out of both the header and every line.
                int logRRatioIndex = tableInfo.SubColIndex(table, "Log R Ratio");
                if (logRRatioIndex != -1)
                {
                    // Sample columns are addressed relative to the first super-column: sample i
                    // sits at that column's index plus i, so if the first super-column is at index
                    // 2, sample 0 is read from column 2.
                    int firstSampleColumnIndex = tableInfo.SuperColumnIndex(table, tableInfo.SuperColumnNames(table)[0]);
                    // The cast needs the returned object to be a float array, holding one value
                    // per SNP and indexed by snpIndex.
                    logRRatio
                        = (float[])tableInfo.SubColumnValue(table, sampleIndex + firstSampleColumnIndex, logRRatioIndex);
                }

                int bAlleleFreqIndex = tableInfo.SubColIndex(table, "B Allele Freq");
                if (bAlleleFreqIndex != -1)
                {
                    int firstSampleColumnIndex = tableInfo.SuperColumnIndex(table, tableInfo.SuperColumnNames(table)[0]);
                    bAlleleFreq
                        = (float[])tableInfo.SubColumnValue(
                        table, sampleIndex + firstSampleColumnIndex, bAlleleFreqIndex);
                }

                using (TextWriter writer = new StreamWriter(sampleFilename, false))
                {
                    //start with the sample header but remove the confidence column since
                    //too many projects don't have this available
                    string header = "[Header]\n";
                    header += "BSGT Version" + '\t' + "Unknown" + '\n';
                    // DateTime.Today has a zero time part, so the time in this field always shows
                    // midnight, such as 12:00 AM.
                    header += "Processing Date" + '\t'
                        + DateTime.Today.ToString("MM-dd-yyyy h:mm tt") + '\n';
                    header += "Content" + '\t' + getManifestName() + '\n';
                    // Num and Total repeat the same counts, and the sample counts describe the
                    // whole run even though this file holds one sample.
                    header += "Num SNPs" + '\t' + reportData.NumberOfSNPs + '\n';
                    header += "Total SNPs" + '\t' + reportData.NumberOfSNPs + '\n';
                    header += "Num Samples" + '\t' + reportData.NumberOfSamples + '\n';
                    header += "Total Samples" + '\t' + reportData.NumberOfSamples;
                    writer.WriteLine(header);

                    // add the sample data
                    writer.WriteLine("[Data]");
                    // The header grows only with the columns found above, so the header and each
                    // data line hold the same optional columns.
                    string sampleData = "Sample Name" + '\t' + "Chr" + '\t'
                        + "Position";
                    if (logRRatio != null)
                    {
                        sampleData += '\t' + "Log R Ratio";
                    }
                    if (bAlleleFreq != null)
                    {
                        sampleData += '\t' + "B Allele Freq";
                    }
                    writer.WriteLine(sampleData);

                    // for each snp
                    for (int snpIndex = 0; snpIndex < reportData.NumberOfSNPs; snpIndex++)
                    {
                        // Each line repeats the sample's SampleID, then the SNP's chromosome and
                        // position.
                        string sampleName = reportData.GetSampleData(sampleIndex).SampleID;
                        string chr = reportData.GetSNPData(snpIndex).Chromosome;
                        int position = reportData.GetSNPData(snpIndex).ChromosomePosition;
                        // A tab always follows Position and also follows the Log R Ratio value;
                        // with neither array present, a line is name, chromosome, position and a
                        // trailing tab.
                        string line
                            = sampleName + '\t' + chr + '\t' + position + '\t';
                        if (logRRatio != null)
                        {
                            // Concatenating a float uses the current culture's number format, so
                            // the decimal separator follows the machine's settings.
                            line += logRRatio[snpIndex] + "\t";
                        }
                        if (bAlleleFreq != null)
                        {
                            line += bAlleleFreq[snpIndex];
                        }
                        writer.WriteLine(line);
                    }
                }
            }
        }

        /// <summary>
        /// Generates the final report.
        /// </summary>
        public void GenerateFinalReport(IReportInformation reportData)
        {
            // Builds the same path as GetNexusDescriptorFilePath, so this file and the sample
            // descriptor file overwrite each other, and the one written last remains.
            int startIndex = reportData.Filename.LastIndexOf(".");
            finalReportFilename
                = reportData.Filename.Substring(0, startIndex)
                + properties.NexusDescriptorFileSuffix + ".txt";

            reportData.UpdateProgressMessage("Writing output to " + finalReportFilename);
            IFullDataTable fullDataTable = reportData.GetFullDataTableInformation();

            using (TextWriter writer = new StreamWriter(finalReportFilename, false))
            {
                string sampleHeader = "[Header]\n";
                sampleHeader += "BSGT Version" + '\t' + "Unknown" + '\n';
                sampleHeader += "Processing Date" + '\t'
                    + DateTime.Today.ToString("MM-dd-yyyy h:mm tt") + '\n';
                sampleHeader += "Content" + '\t' + getManifestName() + '\n';
                sampleHeader += "Num SNPs" + '\t' + reportData.NumberOfSNPs + '\n';
                sampleHeader += "Total SNPs" + '\t' + reportData.NumberOfSNPs + '\n';
                sampleHeader += "Num Samples" + '\t' + reportData.NumberOfSamples + '\n';
                sampleHeader += "Total Samples" + '\t' + reportData.NumberOfSamples;
                writer.WriteLine(sampleHeader);

                // add the sample data
                writer.WriteLine("[Data]");
                // Unlike the per-sample files, this file always has a Log R Ratio column and no B
                // Allele Freq column, and it holds every sample one after another.
                writer.WriteLine("Sample Name" + '\t' + "Chr" + '\t'
                    + "Position" + '\t' + "Log R Ratio");

                // for each sample
                for (int sampleIndex = 0; sampleIndex < reportData.NumberOfSamples; sampleIndex++)
                {
                    // for each snp
                    for (int snpIndex = 0; snpIndex < reportData.NumberOfSNPs; snpIndex++)
                    {
                        // speed up time by updating display every 200 snps instead of each
                        if (snpIndex % 200 == 0)
                        {
                            // The percent counts SNPs within the current sample, so it restarts at
                            // 0 for each sample.
                            reportData.UpdateProgressMessage(
                                "Writing SNP number: " + (snpIndex + 1) + " of "
                                + reportData.NumberOfSNPs);
                            reportData.UpdateProgressPercent(snpIndex * 100 / reportData.NumberOfSNPs);
                        }

                        string sampleName = reportData.GetSampleData(sampleIndex).SampleID;
                        string chr = reportData.GetSNPData(snpIndex).Chromosome;
                        int position = reportData.GetSNPData(snpIndex).ChromosomePosition;
                        // Casting the returned object to float is an unboxing, which throws
                        // InvalidCastException unless the stored value is a float; the table is
                        // read by SNP index, sample index and sub-column name.
                        float logRRatio
                            = (float)fullDataTable.GetFullDataTableData(
                            snpIndex, sampleIndex, "Log R Ratio");
                        string line
                            = sampleName + '\t' + chr + '\t'
                            + position + '\t' + logRRatio;
                        writer.WriteLine(line);
                    }
                }
            }
        }

        /// <summary>
        /// Generates a Nexus CGH Sample Descriptor File.
        /// </summary>
        public void GenerateSampleDescriptorFile(IReportInformation reportData)
        {
            // This is the same path GenerateReport passes to the external program in its --samples
            // argument.
            string sampleDescriptorFile = GetNexusDescriptorFilePath();
            reportData.UpdateProgressMessage(
                "Writing output to " + sampleDescriptorFile);

            using (TextWriter writer = new StreamWriter(sampleDescriptorFile, false))
            {
                // The first line names the file type and the second is the column header; each
                // following row holds the sample name, the data file path and the name used inside
                // that file.
                string header = "File Type:\t" + "Ralnedex" + '\n';
                header += "Sample Name" + '\t' + "File" + '\t' + "File Sample Name";

                // With the default " Gender,Genotype" this yields Gender and Genotype, which
                // become the header columns Factor:Gender and Factor:Genotype.
                string[] selectedColumns
                    = GetValidFactors(properties.FactorColumns);

                for (int index = 0; index < selectedColumns.Length; index++)
                {
                    header = header + '\t'
                        + "Factor:" + selectedColumns[index];
                }

                writer.WriteLine(header);
                // add the sample data
                for (int sampleIndex = 0; sampleIndex < reportData.NumberOfSamples; sampleIndex++)
                {
                    // SampleID serves as both the row's sample name and the name to look for
                    // inside the data file, matching the Sample Name column that
                    // GenerateNexusInputFiles writes.
                    string arrayId = reportData.GetSampleData(sampleIndex).SampleID;
                    string line = arrayId + '\t'
                        + nexusInputFiles[sampleIndex] + '\t' + arrayId;

                    for (int index = 0; index < selectedColumns.Length; index++)
                    {
                        // Values are looked up in the sample table by column name; a null value
                        // adds nothing between the tabs, since string concatenation treats null as
                        // empty.
                        line = line + '\t' + reportData.GetSampleTableInformation().GetSampleData(
                            sampleIndex, selectedColumns[index]);
                    }
                    writer.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// Generates the probe file.
        /// </summary>
        public void GenerateProbeFile(IReportInformation reportData)
        {
            string manifest = getManifestName();
            log(" --Manifest name: " + manifest);
            // Directory.GetParent gives the folder that holds the report file.
            String baseDirectory = Directory.GetParent(reportData.Filename).FullName;
            log(" --Base directory: " + baseDirectory);
            // Drops the last four characters of the manifest name, so "Chip1.abc" gives
            // Chip1_nexus_probe.txt in the report's folder, and a name shorter than four
            // characters throws. If the name is the fallback descriptor path, Path.Combine returns
            // that rooted path unchanged, so C:\data\Run1.csv gives
            // C:\data\Run1_nexus_descriptor_nexus_probe.txt.
            string probeFilename =
                Path.Combine(baseDirectory,
                manifest.Substring(0, manifest.Length - 4) + properties.NexusProbeFileSuffix + ".txt");
            log(" --Probe file name: " + probeFilename);

            reportData.UpdateProgressMessage("Writing output to " + probeFilename);

            using (TextWriter writer = new StreamWriter(probeFilename, false))
            {
                string columnHeaders = "Name" + '\t' + "Chr" + '\t' + "Position";
                writer.WriteLine(columnHeaders);

                // for each snp
                for (int snpIndex = 0; snpIndex < reportData.NumberOfSNPs; snpIndex++)
                {
                    // speed up time by updating display every 200 snps instead of each
                    if (snpIndex % 200 == 0)
                    {
                        reportData.UpdateProgressMessage(
                            "Writing SNP number: " + (snpIndex + 1) + " of "
                            + reportData.NumberOfSNPs);
                        // Integer division: with 1000 SNPs, index 200 reports 20.
                        reportData.UpdateProgressPercent(snpIndex * 100 / reportData.NumberOfSNPs);
                    }

                    // Each row holds the SNP name, the chromosome prefixed with "chr" ("1" becomes
                    // "chr1") and the position, with a tab left after the position.
                    string line = "";
                    line += reportData.GetSNPData(snpIndex).Name + '\t';
                    line += "chr" + reportData.GetSNPData(snpIndex).Chromosome + '\t';
                    line += reportData.GetSNPData(snpIndex).ChromosomePosition + "\t";

                    writer.WriteLine(line);

                }
            }
        }

        /// <summary>
        /// Reads the first row's Manifest value from the first super-column of the SNP table. Only
        /// a NullReferenceException triggers the fallback, which returns the descriptor file path;
        /// any other exception propagates to the caller.
        /// </summary>
        private string getManifestName()
        {
            string manifest = "";
            try
            {
                IBeadStudioTable tableInfo = reportData.GetTableInformation();
                string table = "SNP Table";
                int columnIndex = tableInfo.SubColIndex(table, "Manifest");
                string superColumnName = tableInfo.SuperColumnNames(table)[0];
                int superColumnIndex = tableInfo.SuperColumnIndex(table, superColumnName);
                manifest
                    = tableInfo.SubColumnValue(table, 0,
                    superColumnIndex, columnIndex).ToString();
            }
            catch (System.NullReferenceException e1)
            {
                log("Unable to use SNP Manifest for naming: " + e1.Message);
                log("Stack Trace:" + e1.ToString());
                int startIndex = reportData.Filename.LastIndexOf(".");
                manifest = reportData.Filename.Substring(0, startIndex)
                    + properties.NexusDescriptorFileSuffix + ".txt";
            }
            return manifest;
        }

        /// <summary>
        /// Reads one sample's "Sentrix ID" value from the sample table's first super-column; the
        /// cast throws InvalidCastException if that value is not a string, while null passes
        /// through and adds nothing to file names.
        /// </summary>
        private string GetArrayId(int sampleIndex)
        {
            ISampleTable sampleTable = reportData.GetSampleTableInformation();
            string[] superColumns = sampleTable.SuperColumnNames();
            return (String)sampleTable.GetSampleData(sampleIndex, superColumns[0], "Sentrix ID");
        }

        private string[] GetValidFactors(String factorString)
        {
            string[] splitter = { "," };

            // Surrounding spaces, as in the default " Gender,Genotype", are trimmed, and names left
            // empty, as from "A,,B" or a trailing comma, are dropped.
            string[] factors = factorString.Split(splitter, StringSplitOptions.None);

            for (int index = 0; index < factors.Length; index++)
            {
                factors[index] = factors[index].Trim();
            }

            // Array.FindAll keeps the original order and keeps duplicates, so "A,A" yields two
            // Factor:A columns.
            return Array.FindAll(factors, factor => factor.Length > 0);
        }

        /// <summary>
        /// With the defaults, "Run1.csv" gives "Run1_nexus_descriptor.txt".
        /// </summary>
        private string GetNexusDescriptorFilePath()
        {
            // Uses the same last-dot rule as the cover page and throws the same way when the path
            // has no dot.
            int startIndex = reportData.Filename.LastIndexOf(".");
            return reportData.Filename.Substring(0, startIndex)
                + properties.NexusDescriptorFileSuffix + ".txt";
        }

        private string GetReportName()
        {
            // Returns only the file name, without directory or extension: C:\data\Run1.csv gives
            // "Run1", which GenerateReport puts into the project path.
            return Path.GetFileNameWithoutExtension(reportData.Filename);
        }

        /// <summary>
        /// Log the specified msg.
        /// </summary>
        /// <param name="msg">Message.</param>
        private static void log(string msg)
        {
            // The flag is checked on every call, so turning LoggingEnabled off stops logging at
            // once.
            if (!properties.LoggingEnabled)
            {
                return;
            }

            // The log path is fixed under the application's startup folder, with a backslash added
            // if missing; File.AppendText creates the file but not its folders, so a missing
            // folder throws DirectoryNotFoundException.
            string directory = Application.StartupPath;
            if (!directory.EndsWith("\\"))
            {
                directory += "\\";
            }
            // The file is opened and closed on each call, and the finally block closes it even
            // when the write fails.
            StreamWriter writer
                = File.AppendText(directory + @"Modules\BSGT\ReportPlugins\EvmeNiaReportLibrary\plugin_log.txt");
            try
            {
                // {0:G} formats the current time with the culture's short date and long time
                // pattern.
                string logLine =
                    String.Format("{0:G}: {1}", System.DateTime.Now, msg);
                writer.WriteLine(logLine);
            }
            finally
            {
                writer.Close();
            }
        }
    }
}
