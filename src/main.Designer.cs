namespace CymeTro {
    partial class main {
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(main));
            this.pbx_logo = new System.Windows.Forms.PictureBox();
            this.mnu_bookmarks = new System.Windows.Forms.MenuStrip();
            this.mnu_main = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_tools = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnu_tools_settings = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_tools_login = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_tools_logout = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_tools_change_user = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_tools_exit = new System.Windows.Forms.ToolStripMenuItem();
            this.bg_updateicons = new System.ComponentModel.BackgroundWorker();
            this.bg_updatelanguage = new System.ComponentModel.BackgroundWorker();
            this.ni_minimized = new System.Windows.Forms.NotifyIcon(this.components);
            this.tm_setposition = new System.Windows.Forms.Timer(this.components);
            this.tt_menuitems = new System.Windows.Forms.ToolTip(this.components);
            this.pbx_frame = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbx_logo)).BeginInit();
            this.mnu_bookmarks.SuspendLayout();
            this.mnu_tools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbx_frame)).BeginInit();
            this.SuspendLayout();
            // 
            // pbx_logo
            // 
            this.pbx_logo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbx_logo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbx_logo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbx_logo.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pbx_logo.ErrorImage")));
            this.pbx_logo.Image = ((System.Drawing.Image)(resources.GetObject("pbx_logo.Image")));
            this.pbx_logo.Location = new System.Drawing.Point(143, 12);
            this.pbx_logo.Name = "pbx_logo";
            this.pbx_logo.Size = new System.Drawing.Size(159, 36);
            this.pbx_logo.TabIndex = 12;
            this.pbx_logo.TabStop = false;
            this.pbx_logo.Click += new System.EventHandler(this.pbx_logo_Click);
            // 
            // mnu_bookmarks
            // 
            this.mnu_bookmarks.AllowDrop = true;
            this.mnu_bookmarks.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(210)))), ((int)(((byte)(226)))));
            this.mnu_bookmarks.Dock = System.Windows.Forms.DockStyle.None;
            this.mnu_bookmarks.Enabled = false;
            this.mnu_bookmarks.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_main});
            this.mnu_bookmarks.Location = new System.Drawing.Point(19, 18);
            this.mnu_bookmarks.Name = "mnu_bookmarks";
            this.mnu_bookmarks.Size = new System.Drawing.Size(86, 24);
            this.mnu_bookmarks.TabIndex = 1;
            this.mnu_bookmarks.TabStop = true;
            this.mnu_bookmarks.Text = "menuStrip1";
            this.mnu_bookmarks.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form1_DragDrop);
            this.mnu_bookmarks.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form1_DragEnter);
            // 
            // mnu_main
            // 
            this.mnu_main.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(210)))), ((int)(((byte)(226)))));
            this.mnu_main.Name = "mnu_main";
            this.mnu_main.Size = new System.Drawing.Size(78, 20);
            this.mnu_main.Tag = "0|";
            this.mnu_main.Text = "BookMarks";
            // 
            // mnu_tools
            // 
            this.mnu_tools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_tools_settings,
            this.mnu_tools_login,
            this.mnu_tools_logout,
            this.mnu_tools_change_user,
            this.mnu_tools_exit});
            this.mnu_tools.Name = "mnu_tools";
            this.mnu_tools.Size = new System.Drawing.Size(190, 114);
            // 
            // mnu_tools_settings
            // 
            this.mnu_tools_settings.BackColor = System.Drawing.Color.White;
            this.mnu_tools_settings.Image = ((System.Drawing.Image)(resources.GetObject("mnu_tools_settings.Image")));
            this.mnu_tools_settings.Name = "mnu_tools_settings";
            this.mnu_tools_settings.Size = new System.Drawing.Size(189, 22);
            this.mnu_tools_settings.Text = "Organize and Settings";
            this.mnu_tools_settings.Click += new System.EventHandler(this.mnu_tools_settings_Click);
            // 
            // mnu_tools_login
            // 
            this.mnu_tools_login.BackColor = System.Drawing.Color.White;
            this.mnu_tools_login.Image = ((System.Drawing.Image)(resources.GetObject("mnu_tools_login.Image")));
            this.mnu_tools_login.Name = "mnu_tools_login";
            this.mnu_tools_login.Size = new System.Drawing.Size(189, 22);
            this.mnu_tools_login.Text = "Log in";
            this.mnu_tools_login.Click += new System.EventHandler(this.mnu_tools_login_Click);
            // 
            // mnu_tools_logout
            // 
            this.mnu_tools_logout.BackColor = System.Drawing.Color.White;
            this.mnu_tools_logout.Enabled = false;
            this.mnu_tools_logout.Image = ((System.Drawing.Image)(resources.GetObject("mnu_tools_logout.Image")));
            this.mnu_tools_logout.Name = "mnu_tools_logout";
            this.mnu_tools_logout.Size = new System.Drawing.Size(189, 22);
            this.mnu_tools_logout.Text = "Log out";
            this.mnu_tools_logout.Click += new System.EventHandler(this.mnu_tools_logout_Click);
            // 
            // mnu_tools_change_user
            // 
            this.mnu_tools_change_user.BackColor = System.Drawing.Color.White;
            this.mnu_tools_change_user.Enabled = false;
            this.mnu_tools_change_user.Image = ((System.Drawing.Image)(resources.GetObject("mnu_tools_change_user.Image")));
            this.mnu_tools_change_user.Name = "mnu_tools_change_user";
            this.mnu_tools_change_user.Size = new System.Drawing.Size(189, 22);
            this.mnu_tools_change_user.Text = "Change user";
            // 
            // mnu_tools_exit
            // 
            this.mnu_tools_exit.BackColor = System.Drawing.Color.White;
            this.mnu_tools_exit.Image = ((System.Drawing.Image)(resources.GetObject("mnu_tools_exit.Image")));
            this.mnu_tools_exit.Name = "mnu_tools_exit";
            this.mnu_tools_exit.Size = new System.Drawing.Size(189, 22);
            this.mnu_tools_exit.Text = "Exit";
            this.mnu_tools_exit.Click += new System.EventHandler(this.mnu_tools_exit_Click);
            // 
            // bg_updateicons
            // 
            this.bg_updateicons.WorkerSupportsCancellation = true;
            this.bg_updateicons.DoWork += new System.ComponentModel.DoWorkEventHandler(this.pr_updateicons);
            // 
            // bg_updatelanguage
            // 
            this.bg_updatelanguage.WorkerSupportsCancellation = true;
            // 
            // ni_minimized
            // 
            this.ni_minimized.Icon = ((System.Drawing.Icon)(resources.GetObject("ni_minimized.Icon")));
            this.ni_minimized.Text = "DranoLix WebBookMarks\r\n";
            this.ni_minimized.Visible = true;
            this.ni_minimized.Click += new System.EventHandler(this.ni_minimized_Click);
            // 
            // tm_setposition
            // 
            this.tm_setposition.Interval = 500;
            this.tm_setposition.Tick += new System.EventHandler(this.tm_setposition_Tick);
            // 
            // tt_menuitems
            // 
            this.tt_menuitems.AutomaticDelay = 1000;
            this.tt_menuitems.AutoPopDelay = 0;
            this.tt_menuitems.BackColor = System.Drawing.Color.White;
            this.tt_menuitems.ForeColor = System.Drawing.Color.Black;
            this.tt_menuitems.InitialDelay = 1000;
            this.tt_menuitems.ReshowDelay = 0;
            // 
            // pbx_frame
            // 
            this.pbx_frame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbx_frame.Image = ((System.Drawing.Image)(resources.GetObject("pbx_frame.Image")));
            this.pbx_frame.Location = new System.Drawing.Point(17, 16);
            this.pbx_frame.Name = "pbx_frame";
            this.pbx_frame.Size = new System.Drawing.Size(97, 28);
            this.pbx_frame.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbx_frame.TabIndex = 13;
            this.pbx_frame.TabStop = false;
            // 
            // main
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(304, 78);
            this.Controls.Add(this.mnu_bookmarks);
            this.Controls.Add(this.pbx_logo);
            this.Controls.Add(this.pbx_frame);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(320, 117);
            this.MinimumSize = new System.Drawing.Size(320, 117);
            this.Name = "main";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "DranoLix WebBookmarks";
            this.TopMost = true;
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form1_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form1_DragEnter);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseClick);
            this.MouseEnter += new System.EventHandler(this.Form1_MouseEnter);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pbx_logo)).EndInit();
            this.mnu_bookmarks.ResumeLayout(false);
            this.mnu_bookmarks.PerformLayout();
            this.mnu_tools.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbx_frame)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.ToolStripMenuItem mnu_main;
        private System.Windows.Forms.PictureBox pbx_logo;
        private System.Windows.Forms.ToolStripMenuItem mnu_tools_settings;
        private System.Windows.Forms.ToolStripMenuItem mnu_tools_exit;
        public System.Windows.Forms.MenuStrip mnu_bookmarks;
        public System.Windows.Forms.ContextMenuStrip mnu_tools;
        private System.Windows.Forms.ToolStripMenuItem mnu_tools_login;
        private System.Windows.Forms.ToolStripMenuItem mnu_tools_logout;
        private System.Windows.Forms.ToolStripMenuItem mnu_tools_change_user;
        public System.ComponentModel.BackgroundWorker bg_updateicons;
        public System.ComponentModel.BackgroundWorker bg_updatelanguage;
        private System.Windows.Forms.NotifyIcon ni_minimized;
        private System.Windows.Forms.Timer tm_setposition;
        public System.Windows.Forms.ToolTip tt_menuitems;
        private System.Windows.Forms.PictureBox pbx_frame;
    }
}
