/*
 * A Windows Forms window that lists the players of two teams with rating, deviation and a color
 * band, read from a JSON reply. A refresh, started by hand or every 30 seconds by a background
 * worker, passes the replay folder to fetcher.GetTempReplayData and sends a request built from
 * what it returns. processServerResponse parses the reply and fills both lists. A right-click on a
 * player opens a menu that starts an address built from that player's WgUserId. The replay folder
 * and user name are loaded from application settings on start and saved on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Wotsupdc.Code;

namespace Wotsupdc {
    public partial class RatingsView : Form {
        /// <summary>
        /// JavaScriptSerializer fills fields by name, so these names must match the keys of each
        /// player object in the reply. A rating and ratingsDeviation of 0 each show the player in
        /// white.
        /// </summary>
        [Serializable]
        private class UserInfo {
            public string UserName;
            public string WgUserId;
            public string WotsupUserId;
            public int rating;
            public int ratingsDeviation;
        }

        /// <summary>
        /// The reply is a JSON array of these, and only the first two entries are shown.
        /// </summary>
        [Serializable]
        private class TeamInfo {
            public string Designation;
            public List<UserInfo> ParticipationList;
        }

        /// <summary>
        /// Tracks whether the toggle button has started the worker loop.
        /// </summary>
        private bool autoUpdateEnabled;

        private RatingsFetcher fetcher;

        private Font bold;

        /// <summary>
        /// The last right-click menu, disposed when the next one is made.
        /// </summary>
        private ContextMenu userMenu;

        /// <summary>
        /// The settings values are cast to string, so replaydir and username must exist as string
        /// settings.
        /// </summary>
        public RatingsView() {
            InitializeComponent();
            this.replayDirTextBox.Text = (string)Properties.Settings.Default["replaydir"];
            this.userNameTextBox.Text = (string)Properties.Settings.Default["username"];
            fetcher = new RatingsFetcher(this);
        }

        private void dismissButton_Click(object sender, EventArgs e) {
            Close();
        }

        private void refreshButton_Click(object sender, EventArgs e) {
            refreshListViews();
        }

        /// <summary>
        /// Does nothing when no folder is set or the fetcher returns null, and the lists stay as
        /// they were. Otherwise it clears both lists and sends a request with the fixed user id
        /// none and server EU. The lists stay empty until processServerResponse fills them.
        /// </summary>
        private void refreshListViews() {
            if (replayDirTextBox.Text == null || replayDirTextBox.Text == "") {
                return;
            }

            string tempFileContents = fetcher.GetTempReplayData(replayDirTextBox.Text);
            if (tempFileContents == null) {
                return;
            }

            team1ListView.Items.Clear();
            team2ListView.Items.Clear();

            String userId = "none";
            String server = "EU";

            statusLabel.Text = "Fetching ratings from server...";
            var formData = fetcher.GetRequestString(userId, server, tempFileContents);
            fetcher.RequestRatings(formData);
        }

        /// <summary>
        /// A null reply means the exchange failed. The reply must hold at least two teams: the
        /// first fills the left list, the second the right, and any more are ignored.
        /// </summary>
        public void processServerResponse(string jsonResult) {
            if (jsonResult == null) {
                statusLabel.Text = "Error communicating with server";
                return;
            }

            statusLabel.Text = "Rendering ratings";
            List<TeamInfo> teams = GetTeams(jsonResult);
            fillTeamListView(team1ListView, teams[0].ParticipationList);
            fillTeamListView(team2ListView, teams[1].ParticipationList);

            statusLabel.Text = "Idle";
        }

        private void fillTeamListView(ListView toFill, List<UserInfo> userInfoList) {
            // A reply to an earlier, overlapping request may have filled the list already.
            toFill.Items.Clear();
            foreach (UserInfo user in userInfoList) {
                ListViewItem item = new ListViewItem(user.UserName);
                item.SubItems.Add(user.rating.ToString());
                item.SubItems.Add(user.ratingsDeviation.ToString());
                item.BackColor = GetProficiencyColor(user.rating, user.ratingsDeviation);
                if (userNameTextBox.Text == user.UserName) {
                    // One bold font serves every refresh rather than a new GDI font each time.
                    if (bold == null) bold = new Font(item.Font, FontStyle.Bold);
                    item.Font = bold;
                }
                item.Tag = user;
                toFill.Items.Add(item);
            }
        }

        /// <summary>
        /// Deviation is tested before rating, so an uncertain rating shows gray whatever its value:
        /// rating 2100 gives LightGray with deviation 300 and Green with deviation 100. The bands
        /// are 2000 and up, 1700-1999, 1300-1699, 1000-1299 and below 1000.
        /// </summary>
        private Color GetProficiencyColor(int rating, int deviation) {
            if (rating == 0 && deviation == 0) {
                return Color.White;
            } else if (deviation > 250) {
                return Color.LightGray;
            } else if (2000 <= rating) {
                return Color.Green;
            } else if (1700 <= rating && rating < 2000) {
                return Color.LightGreen;
            } else if (1300 <= rating && rating < 1700) {
                return Color.Yellow;
            } else if (1000 <= rating && rating < 1300) {
                return Color.Orange;
            } else if (rating < 1000) {
                return Color.Red;
            } else {
                return Color.White;
            }
        }

        private List<TeamInfo> GetTeams(string jsonResult) {
            JavaScriptSerializer ser = new JavaScriptSerializer();
            List<TeamInfo> toReturn = ser.Deserialize<List<TeamInfo>>(jsonResult);
            return toReturn;
        }

        private void changeReplayDirButton_Click(object sender, EventArgs e) {
            DialogResult result = replayFolderBrowserDialog.ShowDialog();
            if (result == DialogResult.OK) {
                replayDirTextBox.Text = replayFolderBrowserDialog.SelectedPath;
            }
        }

        private void RatingsView_FormClosing(object sender, FormClosingEventArgs e) {
            Properties.Settings.Default["replaydir"] = replayDirTextBox.Text;
            Properties.Settings.Default["username"] = userNameTextBox.Text;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Builds a fresh menu for each click. The player rides in its Tag, and OnContextMenuClick
        /// reads it back through the item's Parent.
        /// </summary>
        private ContextMenu GetUserContextMenu(UserInfo user) {
            ContextMenu menu = new ContextMenu();
            EventHandler clickHandler = new EventHandler(OnContextMenuClick);
            MenuItem wgLinkMenuItem = new MenuItem("Open WG user page", clickHandler);
            menu.MenuItems.Add(wgLinkMenuItem);
            // this is a bit of a hack, but no way to pass argument
            menu.Tag = user;

            return menu;
        }

        private void OnContextMenuClick(Object sender, EventArgs args) {
            MenuItem menuItem = (MenuItem)sender;
            ContextMenu menu = (ContextMenu)menuItem.Parent;
            UserInfo user = (UserInfo)menu.Tag;
            if (user != null) {
                // Process.Start hands the address to the system's default handler.
                ProcessStartInfo startInfo = new ProcessStartInfo("http://worldoftanks.eu/community/accounts/" + user.WgUserId);
                Process.Start(startInfo);
            }
        }

        private void teamListView_MouseDown(object sender, MouseEventArgs e) {
            ListView teamListView = (ListView)sender;
            ListViewItem mouseOverItem = null;
            // Hit-testing walks every item, and a later item wins where bounds overlap. Only a
            // right press over an item shows a menu; other presses do nothing.
            foreach (ListViewItem item in teamListView.Items) {
                Rectangle itemRectangle = item.Bounds;
                if (itemRectangle.Contains(e.Location)) {
                    mouseOverItem = item;
                }
            }
            if (e.Button == MouseButtons.Right && mouseOverItem != null) {
                if (userMenu != null) userMenu.Dispose();
                userMenu = GetUserContextMenu((UserInfo)mouseOverItem.Tag);
                userMenu.Show(teamListView, e.Location);
            }
        }

        /// <summary>
        /// ReportProgress is how the worker thread reaches the UI. ProgressChanged runs on the UI
        /// thread that started the worker, where refreshListViews may touch controls. The status
        /// text is not read there.
        /// </summary>
        private void SetStatus(int dummy, string status) {
            backgroundTeamUpdater.ReportProgress(dummy, status);
        }

        private void backgroundTeamUpdater_DoWork(object sender, DoWorkEventArgs e) {
            BackgroundWorker worker = sender as BackgroundWorker;
            // The first refresh comes at once and then one every 30 seconds. Cancellation is
            // checked only after the sleep, so stopping can take up to 30 seconds.
            while (!worker.CancellationPending) {
                SetStatus(0, "Updating");
                Thread.Sleep(30000);
            }
        }

        private void autoRefreshButton_Click(object sender, EventArgs e) {
            if (autoUpdateEnabled) {
                autoUpdateEnabled = false;
                autoRefreshButton.Text = "Start auto refresh";
                backgroundTeamUpdater.CancelAsync();
                backgroundTeamUpdater.Dispose();
            } else {
                autoUpdateEnabled = true;
                autoRefreshButton.Text = "Stop auto refresh";
                // A worker still sleeping after CancelAsync is busy, and RunWorkerAsync on a busy
                // worker throws InvalidOperationException. So each start builds a new worker,
                // wired like the designer's, instead of restarting the old one.
                backgroundTeamUpdater.Dispose();
                backgroundTeamUpdater = new BackgroundWorker();
                backgroundTeamUpdater.WorkerReportsProgress = true;
                backgroundTeamUpdater.WorkerSupportsCancellation = true;
                backgroundTeamUpdater.DoWork += new DoWorkEventHandler(backgroundTeamUpdater_DoWork);
                backgroundTeamUpdater.ProgressChanged += new ProgressChangedEventHandler(backgroundTeamUpdater_ProgressChanged);
                backgroundTeamUpdater.RunWorkerAsync();
            }
        }

        private void backgroundTeamUpdater_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            refreshListViews();
        }
    }
}
