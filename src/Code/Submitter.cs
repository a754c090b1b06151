/*
 * Sends the form bodies queued by Collector to a remote HTTP endpoint and marks each sent row in
 * the shared SQLite table. SubmitPendingData opens the connection, LocateData loads every row with
 * a null submittedAt into memory, and SubmitData posts each body. Only a successful post leads
 * RecordSuccess to stamp the row. Rows that fail stay unstamped and are sent again on the next
 * call.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Text;

namespace Wotsupdc.Code {
    class Submitter {
        public delegate void StatusCallback(int matchCount, String status);
        private SQLiteConnection conn = new SQLiteConnection(@"Data Source=wotsupdc.db;Version=3;");
        private List<StatusCallback> statusListeners = new List<StatusCallback>();

        public void SubmitPendingData() {
            conn.Open();
            try {
                // All pending rows are copied into a dictionary and the reader is closed before
                // any post, so the loop updates rows with no reader open on the same connection.
                var dataToSend = LocateData();
                int queueSize = dataToSend.Count;
                NotifyListeners(queueSize, null);

                NotifyListeners("Sending data");
                foreach (long replayfileId in dataToSend.Keys) {
                    bool successfulPost = SubmitData(dataToSend[replayfileId]);
                    if (successfulPost) {
                        RecordSuccess(replayfileId);
                        // The count falls only on success: with 5 pending and 2 failures,
                        // listeners see 5, then three decrements down to 2, and those 2 rows stay
                        // pending.
                        queueSize--;
                        NotifyListeners(queueSize, null);
                    }
                }

                NotifyListeners("Data sent");
            } finally {
                conn.Close();
            }
        }

        private IDictionary<long, String> LocateData() {
            SQLiteCommand command = new SQLiteCommand(conn);
            command.CommandText = "select id, data from replayfile where submittedAt isnull";
            SQLiteDataReader reader = command.ExecuteReader();
            Dictionary<long, String> toReturn = new Dictionary<long, string>();
            while (reader.Read()) {
                // The casts expect id as a 64-bit integer and data as text; a null data value
                // makes the cast throw.
                long id = (long)reader["id"];
                String data = (String)reader["data"];
                toReturn.Add(id, data);
            }
            reader.Close();
            return toReturn;
        }

        private bool SubmitData(String data) {
            try {
                var dataToPost = UTF8Encoding.UTF8.GetBytes(data);
                var request = (HttpWebRequest)WebRequest.Create("http://www.wotsup-service.example/wotsup/public/client-interface/battleResultFileSubmission.php");
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = dataToPost.Length;

                var requestStream = request.GetRequestStream();
                requestStream.Write(dataToPost, 0, dataToPost.Length);
                requestStream.Close();

                // Closing the response frees its connection; unclosed, the third post waits for one.
                using (var httpResponse = (HttpWebResponse)request.GetResponse()) {
                    // HttpWebRequest throws WebException for error statuses, and the catch turns
                    // these into a failure message. This branch sees only other codes, such as
                    // 204.
                    if (HttpStatusCode.OK == httpResponse.StatusCode
                        || HttpStatusCode.Created == httpResponse.StatusCode
                        || HttpStatusCode.Accepted == httpResponse.StatusCode) {
                        return true;
                    } else {
                        NotifyListeners("Sending data failed: " + httpResponse.StatusCode);
                        return false;
                    }
                }
            } catch (WebException e) {
                // Only WebException is caught. Any other exception leaves SubmitPendingData, whose
                // finally still closes the connection.
                NotifyListeners("Error sending data: " + e.Message);
                return false;
            }
        }

        private void RecordSuccess(long replayfileId) {
            SQLiteCommand command = new SQLiteCommand(conn);
            // Stamps today's UTC date on the row, which takes it out of LocateData's results.
            command.CommandText = "update replayfile set submittedAt = date('now') where id = " + replayfileId;
            command.ExecuteNonQuery();
        }

        public void RegisterListener(StatusCallback listener) {
            statusListeners.Add(listener);
        }

        private void NotifyListeners(String status) {
            foreach (var listener in statusListeners) {
                listener(0, status);
            }
        }

        private void NotifyListeners(int matchCount, String status) {
            foreach (var listener in statusListeners) {
                listener(matchCount, status);
            }
        }
    }
}
