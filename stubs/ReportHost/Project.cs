// Stand-in for the host's genotyping project: reads a sample sheet and a data file, both
// tab-separated with a header row, and hands them to a report plug-in as IReportInformation.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Ralnedex.BeadStudio.Reports;

namespace ReportHost
{
    internal class Project : IReportInformation
    {
        private readonly string filename;
        private readonly SampleReportData[] samples;
        private readonly LocusReportData[] snps;
        private readonly Table sampleTable;
        private readonly Table fullDataTable;
        private readonly ProjectTables tables;

        /// <summary>
        /// The sample sheet has "Sample ID", "Sentrix ID" and factor columns, one row a sample. The
        /// data file has "Name", "Chr" and "Position", then "&lt;Sample ID&gt;.&lt;sub-column&gt;"
        /// per sample, such as "S1.Log R Ratio", one row a SNP. A null manifest leaves the SNP
        /// table's Manifest cells empty.
        /// </summary>
        public Project(string filename, string sampleSheet, string dataFile, string manifest)
        {
            this.filename = filename;

            string[][] sheet = ReadRows(sampleSheet);
            Array[,] sheetCells = new Array[1, sheet[0].Length];
            for (int column = 0; column < sheet[0].Length; column++)
            {
                sheetCells[0, column] = Values(sheet, column, s => s);
            }
            string[] sampleIds = (string[])sheetCells[0, Column(sheet, "Sample ID", sampleSheet)];
            samples = sampleIds.Select(id => new SampleReportData { SampleID = id }).ToArray();
            sampleTable = new Table(new[] { "Sample" }, sheet[0], sheetCells);

            string[][] data = ReadRows(dataFile);
            string[] names = Values(data, Column(data, "Name", dataFile), s => s);
            string[] chromosomes = Values(data, Column(data, "Chr", dataFile), s => s);
            int[] positions = Values(data, Column(data, "Position", dataFile), int.Parse);
            snps = new LocusReportData[names.Length];
            for (int snp = 0; snp < snps.Length; snp++)
            {
                snps[snp] = new LocusReportData
                {
                    Name = names[snp], Chromosome = chromosomes[snp], ChromosomePosition = positions[snp]
                };
            }

            // The sub-columns are those the first sample has; every sample must have them all.
            string prefix = sampleIds[0] + ".";
            string[] subColumns = data[0].Where(h => h.StartsWith(prefix))
                .Select(h => h.Substring(prefix.Length)).ToArray();
            Array[,] values = new Array[samples.Length, subColumns.Length];
            for (int sample = 0; sample < samples.Length; sample++)
            {
                for (int sub = 0; sub < subColumns.Length; sub++)
                {
                    int column = Column(data, sampleIds[sample] + "." + subColumns[sub], dataFile);
                    values[sample, sub] = Values(data, column, s => float.Parse(s, CultureInfo.InvariantCulture));
                }
            }
            fullDataTable = new Table(sampleIds, subColumns, values);

            string[] manifestCells = Enumerable.Repeat(manifest, snps.Length).ToArray();
            Table snpTable = new Table(new[] { "SNP" }, new[] { "Manifest" }, new Array[,] { { manifestCells } });
            tables = new ProjectTables(fullDataTable, snpTable);
        }

        private static string[][] ReadRows(string path)
        {
            return File.ReadAllLines(path).Where(line => line.Length > 0)
                .Select(line => line.Split('\t')).ToArray();
        }

        private static int Column(string[][] rows, string name, string path)
        {
            int column = Array.IndexOf(rows[0], name);
            if (column == -1)
            {
                throw new FormatException(path + " has no column \"" + name + "\"");
            }
            return column;
        }

        /// <summary>
        /// One column's values, header row left out.
        /// </summary>
        private static T[] Values<T>(string[][] rows, int column, Func<string, T> parse)
        {
            return rows.Skip(1).Select(row => parse(row[column])).ToArray();
        }

        public int NumberOfSNPs { get { return snps.Length; } }
        public int NumberOfSamples { get { return samples.Length; } }
        public string Filename { get { return filename; } }
        public float GenCallCutoff { get { throw new NotSupportedException(); } }

        public bool SampleIncluded(int sampleIndex) { throw new NotSupportedException(); }
        public bool SNPIncluded(int SNPIndex) { throw new NotSupportedException(); }
        public LocusReportData GetSNPData(int SNPIndex) { return snps[SNPIndex]; }
        public SampleReportData GetSampleData(int sampleIndex) { return samples[sampleIndex]; }
        public GCReportElement GetElementForSNPAndSample(int sampleIndex, int SNPIndex) { throw new NotSupportedException(); }

        public IBeadStudioTable GetTableInformation() { return tables; }
        public IFullDataTable GetFullDataTableInformation() { return fullDataTable; }
        public ISNPTable GetSNPTableInformation() { throw new NotSupportedException(); }
        public ISampleTable GetSampleTableInformation() { return sampleTable; }

        public void UpdateProgressPercent(int progressPercent)
        {
            Console.WriteLine(progressPercent + "%");
        }

        public void UpdateProgressMessage(string progressMessage)
        {
            Console.WriteLine(progressMessage);
        }
    }
}
