/*
 * Carries one genotype call: the genotype text, its score, and Theta and R values alongside their
 * _Raw counterparts, shared by reference across application domains.
 */
using System;
using Ralnedex.Common;

namespace Ralnedex.BeadStudio.Reports
{
    [ExcludeFromObfuscation]
    public class GCReportElement : MarshalByRefObject
    {
        public string Genotype;
        public float Score;
        public float Theta;
        public float R;
        public float Theta_Raw;
        public float R_Raw;
    }
}
