/*
 * Holds the plugin's settings, starting from built-in defaults and then overriding them from the
 * appSettings of the plugin DLL's configuration file. The constructor finds the DLL under the
 * application's startup folder and opens its configuration with
 * ConfigurationManager.OpenExeConfiguration, which reads the file named by the DLL path plus
 * ".config". It then calls SetProperties, which replaces a default only when the configured value
 * is non-empty. The public properties expose these values, and their Browsable attributes decide
 * which ones a property grid shows: CreateProbeFile, FactorColumns, LaunchNexus,
 * NexusProjectOrganism and NexusProjectBuild.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

namespace NexusCGHInputReport
{
    /// <summary>
    /// The report plugin creates one instance through a static field and shares it, so values
    /// changed through setters persist for the process.
    /// </summary>
    internal class NexusCGHInputReportProperties
    {
        /// <summary>
        /// These defaults stay in force whenever the configuration leaves the matching key empty.
        /// </summary>
        protected bool createProbeFile = false;
        protected string nexusProjectDirectory = "C:\\NexusUserData";
        protected string nexusDescriptorFileSuffix = "_nexus_descriptor";
        protected string nexusProbeFileSuffix = "_nexus_probe";
        protected string finalReportFileSuffix = "_nexus_input";

        /// <summary>
        /// The leading space is removed later by the trimming in GetValidFactors.
        /// </summary>
        protected string factorColumns = " Gender,Genotype";
        /// <summary>
        /// The constructor joins this name to the plugin folder path to find the DLL whose .config
        /// file is read.
        /// </summary>
        protected string dllFileName = "NexusCGHInputReport.dll";

        protected bool launchNexus = true;
        /// <summary>
        /// The launch step uses this as the working directory and starts the file at nexusExePath
        /// only if that file exists.
        /// </summary>
        protected string nexusHomeDirectory = "C:\\Program Files\\EvmeNia\\Nexus 3.0";
        protected string nexusExePath = "C:\\Program Files\\EvmeNia\\Nexus 3.0\\run.bat";
        protected string nexusProjectNameSuffix = "_nexus_ralnedex_projects";
        protected string nexusProjectOrganism = "Human";
        protected string nexusProjectBuild = "NCBI Build 36.1";
        protected bool loggingEnabled = true;
        
        /// <summary>
        /// Settings section of the opened configuration; SetProperties reads every value from it.
        /// </summary>
        private KeyValueConfigurationCollection appSettings;
        private System.Configuration.Configuration config;
       
        public NexusCGHInputReportProperties()
        {
            // The path is fixed relative to Application.StartupPath and is the same folder the
            // report's log file is written to.
            string dll_file = Path.Combine(Application.StartupPath, "Modules\\BSGT\\ReportPlugins\\" +
                "EvmeNiaReportLibrary");
            dll_file = Path.Combine(dll_file, this.dllFileName);
            if (File.Exists(dll_file))
            {
                config
                    = System.Configuration.ConfigurationManager.OpenExeConfiguration(dll_file);
                this.appSettings = this.config.AppSettings.Settings;
                SetProperties();
            }
            else
            {
                // Throws when the DLL is not at the expected path, so no instance is ever created
                // from defaults alone.
                throw new Exception("Missing config file: " + dll_file);
            }
        }

        private void SetProperties()
        {
            // The indexer returns null for a key absent from the configuration, and reading .Value
            // on null throws NullReferenceException, so every key read here must be present, even
            // if its value is empty.
            if (!String.IsNullOrEmpty(appSettings["NexusProjectDirectory"].Value))
            {
                nexusProjectDirectory = appSettings["NexusProjectDirectory"].Value;
            }
            if (!String.IsNullOrEmpty(appSettings["NexusDescriptorFileSuffix"].Value))
            {
                nexusDescriptorFileSuffix = appSettings["NexusDescriptorFileSuffix"].Value;
            }
            // This suffix names the per-sample data files.
            if (!String.IsNullOrEmpty(appSettings["FinalReportFileSuffix"].Value))
            {
                finalReportFileSuffix = appSettings["FinalReportFileSuffix"].Value;
            }
            if (!String.IsNullOrEmpty(appSettings["NexusProbeFileSuffix"].Value))
            {
                nexusProbeFileSuffix = appSettings["NexusProbeFileSuffix"].Value;
            }
            if (!String.IsNullOrEmpty(appSettings["CreateProbeFile"].Value))
            {
                // Boolean.Parse accepts "true" or "false" in any letter case and throws
                // FormatException for other text such as "yes" or "1".
                createProbeFile = System.Boolean.Parse(appSettings["CreateProbeFile"].Value);
            }
            if (!String.IsNullOrEmpty(appSettings["FactorColumns"].Value))
            {
                // Kept as the raw comma-separated text; splitting and trimming happen where the
                // value is used.
                factorColumns = appSettings["FactorColumns"].Value;
            }
            if (!String.IsNullOrEmpty(appSettings["LaunchNexus"].Value))
            {
                launchNexus = Boolean.Parse(appSettings["LaunchNexus"].Value);
            }
            if (!String.IsNullOrEmpty(appSettings["NexusHomeDirectory"].Value))
            {
                nexusHomeDirectory = appSettings["NexusHomeDirectory"].Value;
            }
            if (!String.IsNullOrEmpty(appSettings["NexusExePath"].Value))
            {
                nexusExePath = appSettings["NexusExePath"].Value;
            }
            if (!String.IsNullOrEmpty(appSettings["NexusProjectNameSuffix"].Value))
            {
                nexusProjectNameSuffix = appSettings["NexusProjectNameSuffix"].Value;
            }
            if (!String.IsNullOrEmpty(appSettings["NexusProjectOrganism"].Value))
            {
                nexusProjectOrganism = appSettings["NexusProjectOrganism"].Value;
            }
            if (!String.IsNullOrEmpty(appSettings["NexusProjectBuild"].Value))
            {
                nexusProjectBuild = appSettings["NexusProjectBuild"].Value;
            }
            if (!String.IsNullOrEmpty(appSettings["LoggingEnabled"].Value))
            {
                loggingEnabled = Boolean.Parse(appSettings["LoggingEnabled"].Value);
            }
        }

        //-- properties ------------------------------

        [Browsable(false)]
        [Category("Report Settings")]
        [Description("The directory where Nexus CGH projects are created.")]
        public string NexusProjectDirectory
        {
            get { return nexusProjectDirectory; }
            set { nexusProjectDirectory = value; }
        }

        [Category("Report Settings")]
        [Description("The name for the descriptor file suffix.")]
        [Browsable(false)]
        public string NexusDescriptorFileSuffix
        {
            get { return nexusDescriptorFileSuffix; }
            set { nexusDescriptorFileSuffix = value; }
        }

        /// <summary>
        /// Despite its description, this value is the suffix of the per-sample data files, not of
        /// the summary.
        /// </summary>
        [Category("Report Settings")]
        [Description("The name for the summary report suffix.")]
        [Browsable(false)]
        public string FinalReportFileSuffix
        {
            get { return finalReportFileSuffix; }
            set { finalReportFileSuffix = value; }
        }

        [Browsable(true)]
        [Category("Report Settings")]
        [Description("Toggles whether the probe file will be created.")]
        public bool CreateProbeFile
        {
            get { return createProbeFile; }
            set { createProbeFile = value; }
        }

        [Browsable(false)]
        [Category("Report Settings")]
        [Description("The name for the probe file suffix.")]
        public string NexusProbeFileSuffix
        {
            get { return nexusProbeFileSuffix; }
            set { nexusProbeFileSuffix = value; }
        }

        /// <summary>
        /// Comma-separated sample table column names, each of which becomes a Factor: column in the
        /// descriptor file.
        /// </summary>
        [Browsable(true)]
        [Category("Report Settings")]
        [Description("A list of biological factor columns.")]
        public string FactorColumns
        {
            get { return factorColumns; }
            set { factorColumns = value; }
        }

        [Browsable(false)]
        [Category("Report Settings")]
        [Description("Toggles logging for plugin. Saves messages to file in plugin folder.")]
        public bool LoggingEnabled
        {
            get { return loggingEnabled; }
            set { loggingEnabled = value; }
        }

        [Browsable(true)]
        [Category("Report Settings")]
        [Description("Toggles whether Nexus CGH is launched upon report completion.")]
        public bool LaunchNexus
        {
            get { return launchNexus; }
            set { launchNexus = value; }
        }

        [Browsable(false)]
        [Category("Report Settings")]
        [Description("The filesystem path to the Nexus CGH executable.")]
        public string NexusExePath
        {
            get { return nexusExePath; }
            set { nexusExePath = value; }
        }

        [Browsable(false)]
        [Category("Report Settings")]
        [Description("The filesystem path to the Nexus CGH application directory.")]
        public string NexusHomeDirectory
        {
            get { return nexusHomeDirectory; }
            set { nexusHomeDirectory = value; }
        }

        [Browsable(true)]
        [Category("Report Settings")]
        [Description("The default organism for the Nexus CGH Project.")]
        public string NexusProjectOrganism
        {
            get { return nexusProjectOrganism; }
            set { nexusProjectOrganism = value; }
        }

        [Browsable(true)]
        [Category("Report Settings")]
        [Description("The default organism's build for the Nexus CGH Project.")]
        public string NexusProjectBuild
        {
            get { return nexusProjectBuild; }
            set { nexusProjectBuild = value; }
        }

        [Browsable(false)]
        [Category("Report Settings")]
        [Description("The name for the Nexus CGH project file suffix.")]
        public string NexusProjectNameSuffix
        {
            get { return nexusProjectNameSuffix; }
            set { nexusProjectNameSuffix = value; }
        }
    }
}
