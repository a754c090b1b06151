/*
 * Drives the ratings window through its named controls. The tests write a temp.wotreplay file
 * holding a JSON header and let a local TestServer answer the team-ratings request. Refresh and
 * PumpUntil click a button and pump window messages until the view settles. The checks cover the
 * posted body, row colours, the user's bold row, the error status, the auto refresh toggle and the
 * settings that survive a restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Xunit;

namespace Wotsupdc.Tests {
    public class RatingsViewTests : InTempFolder {
        /// <summary>
        /// The vehicle names and team numbers inside the replay header are what the view sends to
        /// the server.
        /// </summary>
        private const String Header = "{\"vehicles\": {\"1\": {\"name\": \"alpha\", \"team\": 1}, \"2\": {\"name\": \"charlie\", \"team\": 2}}}";
        /// <summary>
        /// In the expected rows, alpha (2100, deviation 50) is green, bravo (1500/100) is yellow,
        /// charlie (0/0) is white, and delta (2100/300) is light gray despite the high rating.
        /// </summary>
        private const String TwoTeams = "[{\"Designation\": \"1\", \"ParticipationList\": ["
            + "{\"UserName\": \"alpha\", \"WgUserId\": \"501\", \"rating\": 2100, \"ratingsDeviation\": 50},"
            + "{\"UserName\": \"bravo\", \"rating\": 1500, \"ratingsDeviation\": 100}]},"
            + "{\"Designation\": \"2\", \"ParticipationList\": ["
            + "{\"UserName\": \"charlie\", \"rating\": 0, \"ratingsDeviation\": 0},"
            + "{\"UserName\": \"delta\", \"rating\": 2100, \"ratingsDeviation\": 300}]}]";

        private RatingsView OpenView() {
            // Work that the view posts back to its own thread then runs here whenever messages are
            // pumped.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var view = new RatingsView();
            view.Controls["replayDirTextBox"].Text = folder;
            // The name matches the first player in the reply, so that player's row should be bold.
            view.Controls["userNameTextBox"].Text = "alpha";
            view.Show();
            return view;
        }

        private void WriteTempReplay() {
            var header = Encoding.UTF8.GetBytes(Header);
            using (var writer = new BinaryWriter(File.Create(Path.Combine(folder, "temp.wotreplay")))) {
                // The replay layout is an 8-byte leading field, a 4-byte header length, the
                // header, then trailing bytes that must not be sent.
                writer.Write(0L);
                writer.Write(header.Length);
                writer.Write(header);
                writer.Write(new byte[] { 1, 2, 3 });
            }
        }

        /// <summary>
        /// Clicks Refresh and pumps the window's messages until the reply has been handled.
        /// </summary>
        private static String Refresh(RatingsView view) {
            ((Button)view.Controls["refreshButton"]).PerformClick();
            var status = view.Controls["statusLabel"];
            // The request has been handled once the status no longer starts with "Fetching".
            PumpUntil(() => !status.Text.StartsWith("Fetching"));
            return status.Text;
        }

        private static void PumpUntil(Func<bool> done) {
            // A 20-second limit stops a stuck view from hanging the run; on timeout the caller's
            // assertion fails.
            for (var until = DateTime.Now.AddSeconds(20); !done() && DateTime.Now < until; ) {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static String[] Rows(RatingsView view, String listName) {
            // Each row is flattened to its cell texts, its background colour name and an optional
            // " bold", for example "alpha 2100 50 Green bold".
            return ((ListView)view.Controls[listName]).Items.Cast<ListViewItem>()
                .Select(item => String.Join(" ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text))
                    + " " + item.BackColor.Name + (item.Font.Bold ? " bold" : ""))
                .ToArray();
        }

        [Fact]
        public void RefreshFillsBothTeamsByBandWithTheUserInBold() {
            WriteTempReplay();
            using (var server = new TestServer())
            using (var view = OpenView()) {
                server.Reply = TwoTeams;

                Assert.Equal("Idle", Refresh(view));

                // Only the header is posted, URL-encoded as data1, with user_id=none and
                // server=EU.
                Assert.Equal("data1=" + HttpUtility.UrlEncode(Header) + "&user_id=none&server=EU", server.Bodies.Single());
                Assert.EndsWith("/teamRatings.php", server.Paths.Single());
                Assert.Equal(new[] { "alpha 2100 50 Green bold", "bravo 1500 100 Yellow" }, Rows(view, "team1ListView"));
                Assert.Equal(new[] { "charlie 0 0 White", "delta 2100 300 LightGray" }, Rows(view, "team2ListView"));
            }
        }

        [Fact]
        public void RefreshAsksNothingWithoutTempReplayAndReportsAFailedRequest() {
            using (var server = new TestServer())
            using (var view = OpenView()) {
                // With no replay written yet, refreshing returns to Idle without any request, so
                // the 500 status goes unused.
                server.Status = 500;
                Assert.Equal("Idle", Refresh(view));
                Assert.Empty(server.Bodies);

                WriteTempReplay();
                // Once a replay exists, the 500 status reaches the view and is shown as a
                // communication error.
                Assert.Equal("Error communicating with server", Refresh(view));
                Assert.Single(server.Bodies);
            }
        }

        [Fact]
        public void AutoRefreshFetchesAtOnceAndItsButtonTogglesStartAndStop() {
            WriteTempReplay();
            using (var server = new TestServer())
            using (var view = OpenView()) {
                server.Reply = TwoTeams;
                var button = (Button)view.Controls["autoRefreshButton"];

                button.PerformClick();
                Assert.Equal("Stop auto refresh", button.Text);
                // The wait also requires rows, because the status may read Idle before the first
                // fetch starts.
                PumpUntil(() => view.Controls["statusLabel"].Text == "Idle" && ((ListView)view.Controls["team2ListView"]).Items.Count > 0);
                // One request shows that starting auto refresh fetches at once instead of waiting
                // for the timer.
                Assert.Single(server.Bodies);
                Assert.Equal(2, Rows(view, "team1ListView").Length);
                Assert.Equal(2, Rows(view, "team2ListView").Length);

                button.PerformClick();
                Assert.Equal("Start auto refresh", button.Text);
            }
        }

        [Fact]
        public void DismissKeepsUserNameAndReplayDirectoryForTheNextStart() {
            using (var view = OpenView()) {
                ((Button)view.Controls["dismissButton"]).PerformClick();
                Assert.False(view.Visible);
            }

            // Reloading discards the in-memory values, so the new view proves the values were
            // saved rather than cached.
            Properties.Settings.Default.Reload();
            using (var view = new RatingsView()) {
                Assert.Equal(folder, view.Controls["replayDirTextBox"].Text);
                Assert.Equal("alpha", view.Controls["userNameTextBox"].Text);
            }
        }
    }
}
