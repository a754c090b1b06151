/*
 * Starts the program by preparing the SQLite table that collection and submission share, then
 * running one collection pass and one submission pass that both report progress to the console.
 * After that it hands the thread to the ratings window's message loop, and the process ends when
 * that loop does.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using Wotsupdc.Code;

namespace Wotsupdc {
    static class Program {
        /// <summary>
        /// Collects the new battle results, submits the pending ones, then shows the ratings window.
        /// A missing battle_results folder is reported and the rest still runs.
        /// </summary>
        [STAThread]
        static void Main() {
            // The replayfile table must exist before the collector or the submitter reads or
            // writes it.
            CreateTable();

            var collector = new Collector();
            // Both workers report through the same callback, so their progress lines appear
            // interleaved in one console.
            collector.RegisterListener(PrintStatus);
            var submitter = new Submitter();
            submitter.RegisterListener(PrintStatus);

            // Only a missing folder is caught here, so pending rows are still submitted even when
            // nothing new can be collected.
            try {
                collector.CollectData();
            } catch (DirectoryNotFoundException e) {
                Console.WriteLine(e.Message);
            }
            submitter.SubmitPendingData();

            Application.EnableVisualStyles();
            Application.Run(new RatingsView());
        }

        internal static void CreateTable() {
            // The data source is a relative path, so the database file lives in the current
            // working directory.
            var conn = new SQLiteConnection(@"Data Source=wotsupdc.db;Version=3;");
            conn.Open();
            var command = new SQLiteCommand(conn);
            // Because of "if not exists", this can run on every start and in every test setup, and
            // existing rows are kept.
            command.CommandText = "create table if not exists replayfile (id integer primary key, filename text, data text, collectedAt date, submittedAt date)";
            command.ExecuteNonQuery();
            conn.Close();
        }

        private static void PrintStatus(int matchCount, String status) {
            // A null status means the call is a count update, so (100, null) prints "100".
            Console.WriteLine(status ?? matchCount.ToString());
        }
    }
}
