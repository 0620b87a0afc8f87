/*
 * Base class for expression report plugins, mirroring ReportPlugin except that GenerateReport
 * receives an IReportInformationGX. A subclass overrides it along with the descriptive properties,
 * whose defaults are empty strings except Description. Deriving from MarshalByRefObject lets the
 * host call a plugin by reference across domains.
 */
using System;
using Ralnedex.Common;

namespace Ralnedex.BeadStudio.Reports {
    [ExcludeFromObfuscation]
    public class ReportPluginGX:MarshalByRefObject {

        public ReportPluginGX() {
        }
        
        public virtual void GenerateReport(IReportInformationGX reportData) { }
        
        public virtual string Name {
            get { return ""; }
        }

        public virtual string Author {
            get { return ""; }
        }
        
        public virtual string Version {
            get {return ""; }
        }
        
        public virtual string Company {
            get {return ""; }
        }
        
        public virtual string Url {
            get { return ""; }
        }
        
        public virtual string Description {
            get { return "No description provided"; }
        }
        public virtual string CreateDate
        {
            get { return ""; }
        }
        /// <summary>
        /// The setter discards its value and the getter returns null, so a plugin that needs stored
        /// settings must override both accessors.
        /// </summary>
        public virtual Object ReportProperties
        {
            set { ; }
            get { return null; }
        }
    }
}
