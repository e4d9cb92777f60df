/*
 * Loads a Crystal Reports file and checks the formula field names of the main report and of each
 * subreport, flagging every name that starts with "@". All findings are joined with newlines into
 * one message, and null means none were found.
 */
using System.Collections.Generic;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;

namespace GardaLin.Core
{
    public class ReportTools
    {
        public string CheckReport(string fileName)
        {
            using (var report = new ReportDocument())
            {
                var reportDocumentName = System.IO.Path.GetFileNameWithoutExtension(fileName);
                report.Load(fileName);
                var errors = new List<string>();
                errors.AddRange(AnalyzeFormulas(reportDocumentName, report));

                foreach (ReportDocument sub in report.Subreports)
                {
                    // Subreport findings carry the file name with the subreport name in brackets,
                    // so "Sales" with subreport "Lines" reads "Sales[Lines]".
                    errors.AddRange(AnalyzeFormulas(reportDocumentName + "[" + sub.Name + "]", sub));
                }

                if (errors.Count > 0)
                {
                    return string.Join("\n", errors);
                }
            }

            return null;
        }

        private List<string> AnalyzeFormulas(string reportName, ReportDocument rpt)
        {
            var errors = new List<string>();

            foreach (FormulaFieldDefinition f in rpt.DataDefinition.FormulaFields)
            {
                var name = f.Name;
                // The null check keeps a formula without a name from throwing on StartsWith.
                if (name != null && name.StartsWith("@"))
                {
                    errors.Add("Nom de formule invalide : " + reportName + "." + name);
                }
            }

            return errors;
        }
    }
}
