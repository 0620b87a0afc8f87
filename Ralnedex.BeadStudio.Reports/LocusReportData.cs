/*
 * Holds one locus's identity, allele bases, strand flags, call counts and position, and turns an
 * AB-coded genotype into base letters for a chosen strand. GetGenotypeForStrand maps each A or B
 * to ABase or BBase, then complements both letters when the chosen strand's flag is set.
 */
using System;
using Ralnedex.Common;

namespace Ralnedex.BeadStudio.Reports
{
    [ExcludeFromObfuscation]
    public class LocusReportData : MarshalByRefObject
    {
        public string IlmnID = "";
        public string Name = "";
        /// <summary>
        /// An unknown allele stays '?' in every output, because complement also maps '?' to '?'.
        /// </summary>
        public char ABase = '?';
        public char BBase = '?';
        public byte ManifestLookup;
        public byte NormalizationTransformationID; // The normalization that was used for this manifest lookup
        public int AuxValue;
        /// <summary>
        /// Only Forward and Top can trigger complementing; Design always returns the bases as
        /// stored.
        /// </summary>
        public enum Strand : byte { Forward, Design, Top };
        public bool ComplementForTop = false;
        public bool ComplementForForward = false;

        public string Chromosome = "";
        public int NumCalledAA=0;
        public int NumCalledAB=0;
        public int NumCalledBB=0;
        public int NumCalledNC=0;
        public int NumRepErrors=0;
        public int NumParentChildErrors=0; 
        public int NumParentParentChildErrors = 0;

        public int BeadType;
        public int BeadType2;
        public byte AssayType;


        public int ChromosomePosition;

        public const char NoCallSymbol = '-';
        public const string AltNoCallPair = "NC";
        /// <summary>
        /// Swaps A with T and C with G; any other character, B included, becomes '?'.
        /// </summary>
        private static Char complement(Char callin) {
            switch (callin) {
                case 'A': return 'T';
                case 'T': return 'A';
                case 'C': return 'G';
                case 'G': return 'C';
                case 'B':
                default:
                    return '?';
            }
        }

        public String GetGenotypeForStrand(String ABGenotype, Strand strand) {
            // The two-character no-call "NC" is turned into "--" before any indexing happens.
            if (ABGenotype == AltNoCallPair)
                return NoCallSymbol.ToString() + NoCallSymbol.ToString();
            Char topABase, botABase;
            // Reads only the first two characters, and any character other than 'A' selects BBase.
            // A string shorter than two throws IndexOutOfRangeException.
            topABase = (ABGenotype[0] == 'A') ? ABase : BBase;
            botABase = (ABGenotype[1] == 'A') ? ABase : BBase;
            
            // Example: with ABase 'A' and BBase 'G', "AB" on Top with ComplementForTop set gives
            // "TC".
            if ((strand == Strand.Forward && ComplementForForward) ||
                (strand == Strand.Top && ComplementForTop)) {
                topABase = complement(topABase);
                botABase = complement(botABase);
            }

            return topABase.ToString() + botABase.ToString();
        }
    }
}
