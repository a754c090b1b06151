/*
 * Checks that submission posts every pending row's stored data unchanged to the submission
 * endpoint. It also checks that only accepted posts mark a row as submitted, so rejected rows are
 * sent again and accepted rows are never sent twice.
 */
using System;
using System.Data.SQLite;
using Wotsupdc.Code;
using Xunit;

namespace Wotsupdc.Tests {
    public class SubmitterTests : InTempFolder {
        [Fact]
        public void PostsPendingRowsAndStampsOnlyAcceptedOnes() {
            var conn = new SQLiteConnection(@"Data Source=wotsupdc.db;Version=3;");
            conn.Open();
            foreach (var data in new[] { "first=1", "second=2", "third=3" }) {
                // The filename and the data get the same text, and both dates start null, which
                // marks the rows pending.
                var command = new SQLiteCommand("insert into replayfile (filename, data) values (@data, @data)", conn);
                command.Parameters.AddWithValue("@data", data);
                command.ExecuteNonQuery();
            }
            conn.Close();

            using (var server = new TestServer()) {
                // The server records all three posts but rejects them, so no row is stamped.
                server.Status = 500;
                new Submitter().SubmitPendingData();
                Assert.Equal(3, Count("submittedAt isnull"));

                server.Status = 200;
                new Submitter().SubmitPendingData();
                // The third pass sends nothing, because the second pass stamped every row.
                new Submitter().SubmitPendingData();

                // The first three bodies come from the rejected pass and the last three from the
                // accepted one.
                Assert.Equal(new[] { "first=1", "second=2", "third=3", "first=1", "second=2", "third=3" }, server.Bodies);
                Assert.All(server.Paths, path => Assert.EndsWith("/battleResultFileSubmission.php", path));
                // Accepted rows are stamped with SQLite's current date.
                Assert.Equal(3, Count("submittedAt = date('now')"));
            }
        }
    }
}
