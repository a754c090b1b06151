/*
 * Scans .dat files under the battle_results folder in the roaming application data directory. Each
 * new file becomes a URL-encoded form body, stored as a row of the SQLite table replayfile for
 * Submitter to send. CollectData opens the connection that IsFilePresent and RecordData use, so
 * those two only work while it runs. Listeners get phase messages with a count of 0, and after
 * each stored file they get the running count with a null status.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Web;

namespace Wotsupdc.Code {
    class Collector {
        public delegate void StatusCallback(int matchCount, String status);
        /// <summary>
        /// Not read anywhere.
        /// </summary>
        private DateTime lastCollection = DateTime.MinValue;

        private SQLiteConnection conn = new SQLiteConnection(@"Data Source=wotsupdc.db;Version=3;");

        private List<StatusCallback> statusListeners = new List<StatusCallback>();

        /// <summary>
        /// Each .dat below this folder, at any depth, is a candidate. GetInfoFromFilePath reads the
        /// user and server from the name of the folder that directly holds the file.
        /// </summary>
        private String dirStr = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Wargaming.net\\WorldOfTanks\\battle_results";
        /// <summary>
        /// Full paths known to be stored. The list lasts as long as the instance, so repeated runs
        /// skip the query for them. Only hits are cached.
        /// </summary>
        private List<String> fileNameCache = new List<string>();

        public void CollectData() {
            conn.Open();
            try {
                NotifyListeners("Locating files");
                var foundFiles = FindFiles();

                NotifyListeners("Parsing files");

                int processedCount = 0;
                foreach (var foundFile in foundFiles) {
                    // Stored files are skipped, so a run stopped by the 100-file limit resumes on
                    // the next run: with 150 new files, one run stores 100 and the next stores the
                    // other 50.
                    if (!IsFilePresent(foundFile)) {
                        String contents = ParseBattleResultFile(foundFile);

                        // Null means the folder name had no server part. Such files, like failed
                        // inserts, never count toward the limit.
                        if (contents != null && contents.Length > 0) {
                            bool result = RecordData(foundFile, contents, conn);

                            if (result) {
                                processedCount++;
                                NotifyListeners(processedCount, null);
                            }

                            // stop processing if we hit this limit, planned submission endpoint has this limit
                            if (processedCount >= 100) {
                                break;
                            }
                        }
                    }
                }
                NotifyListeners("Files parsed");
            } finally {
                // The finally closes the connection even when a file read or an insert throws, and
                // the exception still reaches the caller.
                conn.Close();
            }
        }

        private IEnumerable<String> FindFiles() {
            return Directory.EnumerateFiles(dirStr, "*.dat", SearchOption.AllDirectories);
        }

        private String ParseBattleResultFile(String filePath) {
            byte[] fileContents = File.ReadAllBytes(filePath);
            String base64Contents = Convert.ToBase64String(fileContents);

            String[] fileSpecificInfo = GetInfoFromFilePath(filePath);
            if (fileSpecificInfo.Length < 2) return null; // not a userId;server folder, skip this file

            // Base64 text can contain '+', '/' and '=', which a form body would misread, hence the
            // URL encoding. Any fields after the second ';'-separated one are dropped.
            String toReturn = ("file_contents=" + HttpUtility.UrlEncode(base64Contents));
            toReturn += ("&user_id=" + HttpUtility.UrlEncode(fileSpecificInfo[0]));
            toReturn += ("&server=" + HttpUtility.UrlEncode(fileSpecificInfo[1]));
            return toReturn;
        }

        /// <summary>
        /// The folder holding each file is named with Base32Url text that decodes to
        /// "userId;server". Decoding uses the system default code page, and a name without a
        /// semicolon leaves the server index missing, and the caller skips that file.
        /// </summary>
        private String[] GetInfoFromFilePath(String filePath) {
            var playerDir = Path.GetDirectoryName(filePath);
            var parentDir = Path.GetDirectoryName(playerDir);

            // The folder name is the directory path minus its parent path and one separator: for
            // root\ABC\x.dat it is ABC.
            var idServerB32 = playerDir.Substring(parentDir.Length + 1);
            var decoder = new MhanoHarkness.Base32Url(true);
            var idServerData = decoder.Decode(idServerB32);
            var idServerStr = Encoding.Default.GetString(idServerData);

            return idServerStr.Split(';');
        }

        /// <summary>
        /// Reads a binary layout: eight skipped bytes, then a little-endian 32-bit length and that
        /// many header bytes, then a second length and that many gameplay bytes. Both blocks are
        /// decoded with the default code page and sent as data1 and data2.
        /// </summary>
        private String ParseReplayFile(String filePath) {
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fs);
            reader.ReadInt64();

            Int32 headerLength = reader.ReadInt32();
            var headerBuffer = reader.ReadBytes(headerLength);
            var headerText = Encoding.Default.GetString(headerBuffer);

            Int32 gameplayLength = reader.ReadInt32();
            if (gameplayLength <= 0 || gameplayLength > 1024 * 1024) return null; // something wrong here, dont attempt to process this
            var gameplayBuffer = reader.ReadBytes(gameplayLength);
            var gameplayText = Encoding.Default.GetString(gameplayBuffer);

            if (!gameplayText.StartsWith("[{")) return null; // something wrong here, dont attempt to process this

            String toReturn = "data1=" + HttpUtility.UrlEncode(headerText);
            toReturn += "&data2=" + HttpUtility.UrlEncode(gameplayText);
            toReturn += "&timestamp=" + DateTime.Now.ToString("u");
            return toReturn;
        }

        /// <summary>
        /// Inserts by position, so the values must follow the column order of replayfile, and
        /// date('now') stores today's UTC date. The path joins the cache only when a row was
        /// written, so IsFilePresent never skips a file that was not stored.
        /// </summary>
        private bool RecordData(String fileName, String data, SQLiteConnection conn) {
            var command = new SQLiteCommand(conn);
            command.CommandText = "insert into replayfile values(NULL, @fileName, @data,  date('now'), NULL)";
            command.Parameters.AddWithValue("@fileName", fileName);
            command.Parameters.AddWithValue("@data", data);
            int rows = command.ExecuteNonQuery();
            if (rows > 0) {
                fileNameCache.Add(fileName);
                return true;
            } else {
                return false;
            }
        }

        private bool IsFilePresent(String fileName) {
            if (fileNameCache.Contains(fileName)) {
                return true;
            }

            var command = new SQLiteCommand(conn);
            command.CommandText = "select filename from replayfile where filename = @fileName";
            command.Parameters.AddWithValue("@fileName", fileName);
            var reader = command.ExecuteReader();
            bool toReturn = false;
            if (reader.Read()) {
                toReturn = true;
                fileNameCache.Add(fileName);
            }
            reader.Close();
            return toReturn;
        }

        public void RegisterListener(StatusCallback listener) {
            // Listeners run synchronously, in registration order, on the thread that calls
            // CollectData.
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
