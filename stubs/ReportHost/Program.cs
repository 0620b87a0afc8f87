// Stand-in for the genotyping host program: loads the report plug-in from its plug-in folder,
// shows what the host shows of it, sets its properties as the host's property grid does and runs
// its report on a project read from tab-separated files.
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Ralnedex.BeadStudio.Reports;

namespace ReportHost
{
    internal static class Program
    {
        private const string PluginFolder = "Modules/BSGT/ReportPlugins/EvmeNiaReportLibrary";

        private static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine(
                    "Usage: ReportHost.exe REPORT_FILE[" + Path.PathSeparator + "REPORT_FILE...] SAMPLE_SHEET DATA_FILE [MANIFEST] [Property=Value ...]");
                return 2;
            }

            ReportPlugin plugin = LoadPlugin();
            Console.WriteLine("Report: " + plugin.Name);
            Console.WriteLine("Company: " + plugin.Company);
            Console.WriteLine("Version: " + plugin.Version);
            Console.WriteLine("Created: " + plugin.CreateDate);

            string manifest = null;
            int settingsStart = 3;
            if (args.Length > 3 && !args[3].Contains("="))
            {
                manifest = args[3];
                settingsStart = 4;
            }
            for (int i = settingsStart; i < args.Length; i++)
            {
                SetProperty(plugin.ReportProperties, args[i]);
            }

            // Several report files run one after another on the same plug-in, as repeated exports
            // in one session of the host do.
            foreach (string reportFile in args[0].Split(Path.PathSeparator))
            {
                plugin.GenerateReport(new Project(Path.GetFullPath(reportFile), args[1], args[2], manifest));
            }
            return 0;
        }

        private static ReportPlugin LoadPlugin()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PluginFolder);
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(file).GetTypes())
                {
                    if (type.IsSubclassOf(typeof(ReportPlugin)) && !type.IsAbstract)
                    {
                        return (ReportPlugin)Activator.CreateInstance(type);
                    }
                }
            }
            throw new InvalidOperationException("No report plug-in in " + folder);
        }

        /// <summary>
        /// Sets one "Property=Value" the way the property grid does: only browsable properties,
        /// the value converted by the property's own type converter.
        /// </summary>
        private static void SetProperty(object properties, string setting)
        {
            int split = setting.IndexOf('=');
            string name = split < 0 ? setting : setting.Substring(0, split);
            PropertyDescriptor property = TypeDescriptor.GetProperties(
                properties, new Attribute[] { BrowsableAttribute.Yes })[name];
            if (split < 0 || property == null)
            {
                throw new ArgumentException("Not a setting of the report's property grid: " + setting);
            }
            property.SetValue(properties, property.Converter.ConvertFromInvariantString(setting.Substring(split + 1)));
        }
    }
}
