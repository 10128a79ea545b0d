// Stand-in for the Stimulsoft Reports library (StiReport, StiOptions, StiLicense, the database and export
// classes, the chart axis classes): only the members that 001_FendevikReports/src/Report.cs calls.
// It does not read or render .mrt templates (none are shipped). Show/Design open a plain window and
// Render/ExportDocument write a file; each lists the report name, the template path and the values the
// report was handed (business objects with their public properties, databases, variables).
// The option setters and Localization.Load do nothing; the licence key is only kept, never checked.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Export;

namespace Stimulsoft.Base
{
    public static class StiLicense
    {
        public static string Key { get; set; }
    }
}

namespace Stimulsoft.Report
{
    public static class StiOptions
    {
        public static class Appearance
        {
            public static bool ShowFormsHelp { get; set; }
        }

        public static class Configuration
        {
            public static string DirectoryLocalization { get; set; }
            public static bool SearchLocalizationFromRegistry { get; set; }
        }

        public static class Localization
        {
            /// <summary>No-op: the stand-in has no texts of its own to localize.</summary>
            public static void Load(string file) { }
        }
    }

    public enum StiExportFormat { Pdf }

    public class StiReport
    {
        private readonly List<KeyValuePair<string, object>> _businessObjects = new List<KeyValuePair<string, object>>();
        private string _rendered;

        public string ReportName { get; set; }
        /// <summary>Path handed to Load.</summary>
        public string ReportFile { get; private set; }
        public StiDictionary Dictionary { get; } = new StiDictionary();
        public StiReport CompiledReport { get; private set; }

        /// <summary>Keeps the template path; the template itself is not read.</summary>
        public void Load(string path)
        {
            ReportFile = path;
        }

        public void RegBusinessObject(string name, object value)
        {
            _businessObjects.Add(new KeyValuePair<string, object>(name, value));
        }

        public void Compile()
        {
            CompiledReport = this;
        }

        /// <summary>No template is read, so the report has no components.</summary>
        public StiComponent GetComponentByName(string name)
        {
            return null;
        }

        /// <summary>Builds the listing of what the report was handed.</summary>
        public void Render()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Report: " + ReportName);
            sb.AppendLine("Template: " + ReportFile + (File.Exists(ReportFile) ? "" : " (not found)"));
            foreach (var db in Dictionary.Databases)
                sb.AppendLine("Database: " + db.Name + " (" + db.GetType().Name + ")");
            foreach (var v in Dictionary.Variables)
                sb.AppendLine("Variable " + v.Key + " = " + v.Value);
            foreach (var bo in _businessObjects)
            {
                sb.AppendLine("Business object: " + bo.Key);
                if (bo.Value == null) continue;
                foreach (var p in bo.Value.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0).OrderBy(p => p.Name))
                {
                    object val;
                    try { val = p.GetValue(bo.Value); } catch (Exception e) { val = e.GetBaseException().Message; }
                    if (val is System.Collections.IEnumerable list && !(val is string))
                        val = string.Join(",", list.Cast<object>());
                    sb.AppendLine("  " + p.Name + " = " + val);
                }
            }
            _rendered = sb.ToString();
        }

        /// <summary>Writes the listing to the file (rendering it first if Render was not called).</summary>
        public void ExportDocument(StiExportFormat format, string file, StiPdfExportSettings settings)
        {
            if (_rendered == null) Render();
            File.WriteAllText(file, _rendered, Encoding.UTF8);
        }

        public void Show()
        {
            ShowListing("Просмотр отчета");
        }

        public void Design()
        {
            ShowListing("Дизайнер отчета");
        }

        private void ShowListing(string caption)
        {
            Render();
            using (var form = new Form { Text = caption + " - " + ReportName, Size = new Size(700, 500), StartPosition = FormStartPosition.CenterScreen })
            {
                form.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Lines = _rendered.Split(new[] { Environment.NewLine }, StringSplitOptions.None) });
                form.ShowDialog();
            }
        }
    }
}

namespace Stimulsoft.Report.Components
{
    public class StiComponent
    {
        public string Name { get; set; }
        public event EventHandler BeforePrint;
    }
}

namespace Stimulsoft.Report.Dictionary
{
    public class StiDictionary
    {
        public List<StiDatabase> Databases { get; } = new List<StiDatabase>();
        public StiVariablesCollection Variables { get; } = new StiVariablesCollection();
    }

    public class StiVariablesCollection : List<KeyValuePair<string, object>>
    {
        public void Add(string name, object value)
        {
            Add(new KeyValuePair<string, object>(name, value));
        }
    }

    public abstract class StiDatabase
    {
        protected StiDatabase(string name, string connectionString)
        {
            Name = name;
            ConnectionString = connectionString;
        }

        public string Name { get; }
        public string ConnectionString { get; }
    }

    public class StiPostgreSQLDatabase : StiDatabase
    {
        public StiPostgreSQLDatabase(string name, string connectionString) : base(name, connectionString) { }
    }

    public class StiSQLiteDatabase : StiDatabase
    {
        public StiSQLiteDatabase(string name, string connectionString) : base(name, connectionString) { }
    }
}

namespace Stimulsoft.Report.Export
{
    public class StiPdfExportService { }

    public class StiPdfExportSettings
    {
        public float ImageQuality { get; set; }
        public float ImageResolution { get; set; }
        public bool EmbeddedFonts { get; set; }
        public bool UseUnicode { get; set; }
        public bool StandardPdfFonts { get; set; }
    }
}

namespace Stimulsoft.Report.Chart
{
    public interface IStiAxis
    {
        float Step { get; set; }
    }

    public class StiAxisTicks
    {
        public float Step { get; set; }
    }

    public class StiAxis : IStiAxis
    {
        public float Step { get; set; }
        public StiAxisTicks Ticks { get; } = new StiAxisTicks();
    }

    public class StiAxisArea
    {
        public StiAxis XAxis { get; } = new StiAxis();
    }

    public class StiChart : StiComponent
    {
        public object Area { get; } = new StiAxisArea();
    }
}
