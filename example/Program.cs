/*
 * Builds two in-memory tables of sample orders and order lines and hands them, under the names
 * Commandes and Lignes, to a report opened from the first argument. It then calls CreatePdf with
 * the second argument and echoes that path, or opens the report's dialog when only one argument is
 * given. Leaving the using block disposes the report either way.
 */
using System;
using System.Data;
using System.IO;
using GardaLin.Core;

namespace GardaLin.Example
{
    /// <summary>
    /// Opens a report, binds its tables, then writes a PDF (second argument) or shows the preview.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms dialogs, such as the one ShowDialog opens, need the main thread to be a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 1 || !File.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: Example.exe report.rpt [out.pdf]");
                return 1;
            }
            using (Report report = new Report())
            {
                report.Open(args[0]);
                report.AddData(Orders(), "Commandes");
                report.AddData(Lines(), "Lignes");
                if (args.Length > 1)
                {
                    report.CreatePdf(args[1]);
                    Console.WriteLine(args[1]);
                }
                else
                {
                    report.ShowDialog();
                }
            }
            return 0;
        }

        private static DataTable Orders()
        {
            DataTable t = new DataTable("Commandes");
            t.Columns.Add("Numero", typeof(int));
            t.Columns.Add("Client", typeof(string));
            t.Columns.Add("Montant", typeof(decimal));
            for (int i = 1; i <= 80; i++)
            {
                t.Rows.Add(1000 + i, "Client " + i, i * 12.5m);
            }
            return t;
        }

        private static DataTable Lines()
        {
            DataTable t = new DataTable("Lignes");
            t.Columns.Add("Commande", typeof(int));
            t.Columns.Add("Article", typeof(string));
            t.Columns.Add("Quantite", typeof(int));
            for (int i = 1; i <= 100; i++)
            {
                // Each order number gets two lines: i = 1 and 2 give 1001, i = 3 and 4 give 1002,
                // up to i = 100 giving 1050, so orders 1051 to 1080 have no lines.
                t.Rows.Add(1000 + (i + 1) / 2, "Article " + i, i % 7 + 1);
            }
            return t;
        }
    }
}
