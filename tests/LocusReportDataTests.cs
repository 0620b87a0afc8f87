using Ralnedex.BeadStudio.Reports;
using Xunit;

namespace NexusCGHInputReport.Tests
{
    public class LocusReportDataTests
    {
        private static LocusReportData Locus(bool complementForForward, bool complementForTop)
        {
            return new LocusReportData
            {
                ABase = 'A',
                BBase = 'G',
                ComplementForForward = complementForForward,
                ComplementForTop = complementForTop
            };
        }

        [Fact]
        public void GetGenotypeForStrandTurnsTheABCallIntoBases()
        {
            LocusReportData locus = Locus(false, false);
            Assert.Equal("AG", locus.GetGenotypeForStrand("AB", LocusReportData.Strand.Forward));
            Assert.Equal("GA", locus.GetGenotypeForStrand("BA", LocusReportData.Strand.Top));
        }

        [Fact]
        public void NoCallGivesTwoNoCallSymbolsOnEveryStrand()
        {
            LocusReportData locus = Locus(true, true);
            Assert.Equal("--", locus.GetGenotypeForStrand("NC", LocusReportData.Strand.Forward));
            Assert.Equal("--", locus.GetGenotypeForStrand("NC", LocusReportData.Strand.Top));
            Assert.Equal("--", locus.GetGenotypeForStrand("NC", LocusReportData.Strand.Design));
        }

        [Theory]
        [InlineData(LocusReportData.Strand.Forward, true, false, "TC")]
        [InlineData(LocusReportData.Strand.Forward, false, true, "AG")]
        [InlineData(LocusReportData.Strand.Top, false, true, "TC")]
        [InlineData(LocusReportData.Strand.Top, true, false, "AG")]
        [InlineData(LocusReportData.Strand.Design, true, true, "AG")]
        public void EachStrandIsComplementedOnlyByItsOwnFlag(
            LocusReportData.Strand strand, bool complementForForward, bool complementForTop, string expected)
        {
            Assert.Equal(expected, Locus(complementForForward, complementForTop).GetGenotypeForStrand("AB", strand));
        }
    }
}
