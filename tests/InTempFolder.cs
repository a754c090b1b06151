/*
 * Gives each test a fresh, randomly named temporary folder as the working directory, with the
 * program's table already created there, and a helper that counts rows. Parallel runs are disabled
 * because the working directory, environment variables and the default web proxy are shared by the
 * whole process.
 */
using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Wotsupdc.Tests {
    /// <summary>
    /// Each test runs in a folder of its own, holding wotsupdc.db with the program's table.
    /// </summary>
    public abstract class InTempFolder : IDisposable {
        /// <summary>
        /// The random name keeps one run from seeing another run's database.
        /// </summary>
        protected readonly String folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// This is captured before the constructor changes directories, so Dispose can restore it.
        /// </summary>
        private readonly String previous = Environment.CurrentDirectory;

        protected InTempFolder() {
            Directory.CreateDirectory(folder);
            // This must come before CreateTable, because the database path is relative.
            Environment.CurrentDirectory = folder;
            Program.CreateTable();
        }

        protected long Count(String condition, String value = null) {
            var conn = new SQLiteConnection(@"Data Source=wotsupdc.db;Version=3;");
            conn.Open();
            // The condition is pasted into the SQL text, while any value is bound as @value.
            var command = new SQLiteCommand("select count(*) from replayfile where " + condition, conn);
            command.Parameters.AddWithValue("@value", value);
            long count = (long)command.ExecuteScalar();
            conn.Close();
            return count;
        }

        public void Dispose() {
            // The old directory is restored first, so the folder is no longer the working
            // directory when it is deleted together with its database.
            Environment.CurrentDirectory = previous;
            Directory.Delete(folder, true);
        }
    }
}
