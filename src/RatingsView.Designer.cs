namespace Wotsupdc {
    partial class RatingsView {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.team1ListView = new System.Windows.Forms.ListView();
            this.nameColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.ratingColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.deviationColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.team1label = new System.Windows.Forms.Label();
            this.team2label = new System.Windows.Forms.Label();
            this.dismissButton = new System.Windows.Forms.Button();
            this.refreshButton = new System.Windows.Forms.Button();
            this.team2ListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.userNameLabel = new System.Windows.Forms.Label();
            this.userNameTextBox = new System.Windows.Forms.TextBox();
            this.replayFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.replayDirLabel = new System.Windows.Forms.Label();
            this.changeReplayDirButton = new System.Windows.Forms.Button();
            this.replayDirTextBox = new System.Windows.Forms.TextBox();
            this.statusLabel = new System.Windows.Forms.Label();
            this.backgroundTeamUpdater = new System.ComponentModel.BackgroundWorker();
            this.autoRefreshButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // team1ListView
            // 
            this.team1ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn,
            this.ratingColumn,
            this.deviationColumn});
            this.team1ListView.Location = new System.Drawing.Point(8, 70);
            this.team1ListView.Name = "team1ListView";
            this.team1ListView.Size = new System.Drawing.Size(277, 291);
            this.team1ListView.TabIndex = 0;
            this.team1ListView.UseCompatibleStateImageBehavior = false;
            this.team1ListView.View = System.Windows.Forms.View.Details;
            this.team1ListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.teamListView_MouseDown);
            // 
            // nameColumn
            // 
            this.nameColumn.Text = "Name";
            // 
            // ratingColumn
            // 
            this.ratingColumn.Text = "Rating";
            // 
            // deviationColumn
            // 
            this.deviationColumn.Text = "Deviation";
            // 
            // team1label
            // 
            this.team1label.AutoSize = true;
            this.team1label.Location = new System.Drawing.Point(5, 50);
            this.team1label.Name = "team1label";
            this.team1label.Size = new System.Drawing.Size(43, 13);
            this.team1label.TabIndex = 2;
            this.team1label.Text = "Team 1";
            // 
            // team2label
            // 
            this.team2label.AutoSize = true;
            this.team2label.Location = new System.Drawing.Point(288, 50);
            this.team2label.Name = "team2label";
            this.team2label.Size = new System.Drawing.Size(43, 13);
            this.team2label.TabIndex = 3;
            this.team2label.Text = "Team 2";
            // 
            // dismissButton
            // 
            this.dismissButton.Location = new System.Drawing.Point(495, 367);
            this.dismissButton.Name = "dismissButton";
            this.dismissButton.Size = new System.Drawing.Size(75, 23);
            this.dismissButton.TabIndex = 4;
            this.dismissButton.Text = "Dismiss";
            this.dismissButton.UseVisualStyleBackColor = true;
            this.dismissButton.Click += new System.EventHandler(this.dismissButton_Click);
            // 
            // refreshButton
            // 
            this.refreshButton.Location = new System.Drawing.Point(414, 367);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(75, 23);
            this.refreshButton.TabIndex = 5;
            this.refreshButton.Text = "Refresh";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // team2ListView
            // 
            this.team2ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.team2ListView.Location = new System.Drawing.Point(291, 70);
            this.team2ListView.Name = "team2ListView";
            this.team2ListView.Size = new System.Drawing.Size(279, 291);
            this.team2ListView.TabIndex = 6;
            this.team2ListView.UseCompatibleStateImageBehavior = false;
            this.team2ListView.View = System.Windows.Forms.View.Details;
            this.team2ListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.teamListView_MouseDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Rating";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Deviation";
            // 
            // userNameLabel
            // 
            this.userNameLabel.AutoSize = true;
            this.userNameLabel.Location = new System.Drawing.Point(10, 15);
            this.userNameLabel.Name = "userNameLabel";
            this.userNameLabel.Size = new System.Drawing.Size(63, 13);
            this.userNameLabel.TabIndex = 7;
            this.userNameLabel.Text = "User Name:";
            // 
            // userNameTextBox
            // 
            this.userNameTextBox.Location = new System.Drawing.Point(79, 12);
            this.userNameTextBox.Name = "userNameTextBox";
            this.userNameTextBox.Size = new System.Drawing.Size(124, 20);
            this.userNameTextBox.TabIndex = 8;
            // 
            // replayDirLabel
            // 
            this.replayDirLabel.AutoSize = true;
            this.replayDirLabel.Location = new System.Drawing.Point(226, 15);
            this.replayDirLabel.Name = "replayDirLabel";
            this.replayDirLabel.Size = new System.Drawing.Size(86, 13);
            this.replayDirLabel.TabIndex = 9;
            this.replayDirLabel.Text = "Replay directory:";
            // 
            // changeReplayDirButton
            // 
            this.changeReplayDirButton.Location = new System.Drawing.Point(493, 10);
            this.changeReplayDirButton.Name = "changeReplayDirButton";
            this.changeReplayDirButton.Size = new System.Drawing.Size(75, 23);
            this.changeReplayDirButton.TabIndex = 11;
            this.changeReplayDirButton.Text = "Change";
            this.changeReplayDirButton.UseVisualStyleBackColor = true;
            this.changeReplayDirButton.Click += new System.EventHandler(this.changeReplayDirButton_Click);
            // 
            // replayDirTextBox
            // 
            this.replayDirTextBox.Enabled = false;
            this.replayDirTextBox.Location = new System.Drawing.Point(318, 12);
            this.replayDirTextBox.Name = "replayDirTextBox";
            this.replayDirTextBox.Size = new System.Drawing.Size(169, 20);
            this.replayDirTextBox.TabIndex = 12;
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new System.Drawing.Point(5, 372);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(24, 13);
            this.statusLabel.TabIndex = 13;
            this.statusLabel.Text = "Idle";
            // 
            // backgroundTeamUpdater
            // 
            this.backgroundTeamUpdater.WorkerReportsProgress = true;
            this.backgroundTeamUpdater.WorkerSupportsCancellation = true;
            this.backgroundTeamUpdater.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundTeamUpdater_DoWork);
            this.backgroundTeamUpdater.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundTeamUpdater_ProgressChanged);
            // 
            // autoRefreshButton
            // 
            this.autoRefreshButton.Location = new System.Drawing.Point(306, 367);
            this.autoRefreshButton.Name = "autoRefreshButton";
            this.autoRefreshButton.Size = new System.Drawing.Size(102, 23);
            this.autoRefreshButton.TabIndex = 14;
            this.autoRefreshButton.Text = "Start auto refresh";
            this.autoRefreshButton.UseVisualStyleBackColor = true;
            this.autoRefreshButton.Click += new System.EventHandler(this.autoRefreshButton_Click);
            // 
            // RatingsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 400);
            this.Controls.Add(this.autoRefreshButton);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.replayDirTextBox);
            this.Controls.Add(this.changeReplayDirButton);
            this.Controls.Add(this.replayDirLabel);
            this.Controls.Add(this.userNameTextBox);
            this.Controls.Add(this.userNameLabel);
            this.Controls.Add(this.team2ListView);
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.dismissButton);
            this.Controls.Add(this.team2label);
            this.Controls.Add(this.team1label);
            this.Controls.Add(this.team1ListView);
            this.Name = "RatingsView";
            this.Text = "RatingsView";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RatingsView_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView team1ListView;
        private System.Windows.Forms.Label team1label;
        private System.Windows.Forms.Label team2label;
        private System.Windows.Forms.Button dismissButton;
        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.ColumnHeader nameColumn;
        private System.Windows.Forms.ColumnHeader ratingColumn;
        private System.Windows.Forms.ColumnHeader deviationColumn;
        private System.Windows.Forms.ListView team2ListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Label userNameLabel;
        private System.Windows.Forms.TextBox userNameTextBox;
        private System.Windows.Forms.FolderBrowserDialog replayFolderBrowserDialog;
        private System.Windows.Forms.Label replayDirLabel;
        private System.Windows.Forms.Button changeReplayDirButton;
        private System.Windows.Forms.TextBox replayDirTextBox;
        private System.Windows.Forms.Label statusLabel;
        private System.ComponentModel.BackgroundWorker backgroundTeamUpdater;
        private System.Windows.Forms.Button autoRefreshButton;
    }
}
