using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace Wotsupdc.Code {
    /// <summary>
    /// Reads the header of the replay the game writes during a battle and asks the service for the
    /// ratings of both teams; the reply goes back to the view on its own thread.
    /// </summary>
    class RatingsFetcher {
        private RatingsView view;

        public RatingsFetcher(RatingsView view) {
            this.view = view;
        }

        /// <summary>
        /// Same layout as Collector.ParseReplayFile reads: an 8-byte value that is skipped, then a
        /// length-prefixed header, returned as text. The game is still writing the file, hence the
        /// shared read.
        /// </summary>
        public String GetTempReplayData(String replayDir) {
            String filePath = Path.Combine(replayDir, "temp.wotreplay");
            if (!File.Exists(filePath)) {
                return null;
            }

            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                BinaryReader reader = new BinaryReader(fs);
                reader.ReadInt64();

                Int32 headerLength = reader.ReadInt32();
                var headerBuffer = reader.ReadBytes(headerLength);
                return Encoding.Default.GetString(headerBuffer);
            }
        }

        public String GetRequestString(String userId, String server, String tempFileContents) {
            String toReturn = "data1=" + HttpUtility.UrlEncode(tempFileContents);
            toReturn += "&user_id=" + HttpUtility.UrlEncode(userId);
            toReturn += "&server=" + HttpUtility.UrlEncode(server);
            return toReturn;
        }

        /// <summary>
        /// Called from the window's thread, so the completion is raised there too; a failed request
        /// hands on null.
        /// </summary>
        public void RequestRatings(String formData) {
            var client = new WebClient();
            client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            client.UploadStringCompleted += (sender, e) => view.processServerResponse(e.Error == null ? e.Result : null);
            client.UploadStringAsync(new Uri("http://www.wotsup-service.example/wotsup/public/client-interface/teamRatings.php"), formData);
        }
    }
}
