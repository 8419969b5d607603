namespace CymeTro {
	public partial class settings : System.Windows.Forms.Form {
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(settings));
			pbx_logo = new System.Windows.Forms.PictureBox();
			tabControl1 = new System.Windows.Forms.TabControl();
			tbp_organize = new System.Windows.Forms.TabPage();
			lbl_folder = new System.Windows.Forms.Label();
			tbx_border_01 = new System.Windows.Forms.TextBox();
			pbx_browser = new System.Windows.Forms.PictureBox();
			pbx_comboboxarrow = new System.Windows.Forms.PictureBox();
			lbl_selected_browser = new System.Windows.Forms.Label();
			lvi_browserlist = new System.Windows.Forms.ListView();
			t = new System.Windows.Forms.ColumnHeader();
			btn_modify = new System.Windows.Forms.Button();
			btn_delete_l = new System.Windows.Forms.Button();
			btn_delete_f = new System.Windows.Forms.Button();
			btn_newfolder = new System.Windows.Forms.Button();
			label4 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			btn_save = new System.Windows.Forms.Button();
			btn_add = new System.Windows.Forms.Button();
			label3 = new System.Windows.Forms.Label();
			trv_bookmarks = new System.Windows.Forms.TreeView();
			tbx_link = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			tbx_description = new System.Windows.Forms.TextBox();
			tbx_browser = new System.Windows.Forms.TextBox();
			tbx_border_02 = new System.Windows.Forms.TextBox();
			tbp_system = new System.Windows.Forms.TabPage();
			tbc_system = new System.Windows.Forms.TabControl();

			tbp_login = new System.Windows.Forms.TabPage();
			btn_remove_user = new System.Windows.Forms.Button();
			lbl_capslock_login = new System.Windows.Forms.Label();
			pbx_eye_con = new System.Windows.Forms.PictureBox();
			label7 = new System.Windows.Forms.Label();
			label15 = new System.Windows.Forms.Label();
			tbx_forgot_pass_email = new System.Windows.Forms.TextBox();
			btn_login = new System.Windows.Forms.Button();
			btn_forgot_passw = new System.Windows.Forms.Button();
			cbx_user = new System.Windows.Forms.ComboBox();
			btn_logout = new System.Windows.Forms.Button();
			chb_save_user = new System.Windows.Forms.CheckBox();
			chb_auto_login = new System.Windows.Forms.CheckBox();
			tbx_passw = new System.Windows.Forms.TextBox();
			chb_save_passw = new System.Windows.Forms.CheckBox();
			label8 = new System.Windows.Forms.Label();

			tbp_user_data = new System.Windows.Forms.TabPage();
			lbl_capslock_mod = new System.Windows.Forms.Label();
			pbx_eye_mod_b = new System.Windows.Forms.PictureBox();
			pbx_eye_mod_a = new System.Windows.Forms.PictureBox();
			label58 = new System.Windows.Forms.Label();
			cbx_language = new System.Windows.Forms.ComboBox();
			btn_update = new System.Windows.Forms.Button();

			label14 = new System.Windows.Forms.Label();
			label13 = new System.Windows.Forms.Label();
			tbx_corr_passw_2 = new System.Windows.Forms.TextBox();
			tbx_corr_passw_1 = new System.Windows.Forms.TextBox();
			label12 = new System.Windows.Forms.Label();
			tbx_corr_email = new System.Windows.Forms.TextBox();
			label16 = new System.Windows.Forms.Label();
			tbx_corr_user = new System.Windows.Forms.TextBox();

			tbp_new_user = new System.Windows.Forms.TabPage();
			lbl_capslock_new = new System.Windows.Forms.Label();
			pbx_eye_new_b = new System.Windows.Forms.PictureBox();
			pbx_eye_new_a = new System.Windows.Forms.PictureBox();
			label70 = new System.Windows.Forms.Label();
			cbx_new_language = new System.Windows.Forms.ComboBox();
			label6 = new System.Windows.Forms.Label();
			label9 = new System.Windows.Forms.Label();
			btn_create_user = new System.Windows.Forms.Button();

			tbx_new_passw_2 = new System.Windows.Forms.TextBox();
			tbx_new_passw_1 = new System.Windows.Forms.TextBox();
			label10 = new System.Windows.Forms.Label();
			tbx_new_email = new System.Windows.Forms.TextBox();
			tbx_new_user = new System.Windows.Forms.TextBox();
			label11 = new System.Windows.Forms.Label();

			tbp_generel = new System.Windows.Forms.TabPage();
			chb_show_eye = new System.Windows.Forms.CheckBox();
			chb_openallintabs = new System.Windows.Forms.CheckBox();
			chb_start_with_windows = new System.Windows.Forms.CheckBox();
			btn_import_bookmarks = new System.Windows.Forms.Button();
			chb_showlink = new System.Windows.Forms.CheckBox();
			chb_always_save_geom = new System.Windows.Forms.CheckBox();
			chb_topmost = new System.Windows.Forms.CheckBox();
			label71 = new System.Windows.Forms.Label();
			cbx_gen_language = new System.Windows.Forms.ComboBox();
			chb_save_geom = new System.Windows.Forms.CheckBox();
			tbp_about = new System.Windows.Forms.TabPage();
			label74 = new System.Windows.Forms.Label();
			label75 = new System.Windows.Forms.Label();

			label17 = new System.Windows.Forms.Label();
			bg_loadpage = new System.ComponentModel.BackgroundWorker();
			tm_loadimages = new System.Windows.Forms.Timer(components);
			tm_flash_text = new System.Windows.Forms.Timer(components);
			((System.ComponentModel.ISupportInitialize)pbx_logo).BeginInit();
			tabControl1.SuspendLayout();
			tbp_organize.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)pbx_browser).BeginInit();
			((System.ComponentModel.ISupportInitialize)pbx_comboboxarrow).BeginInit();
			tbp_system.SuspendLayout();
			tbc_system.SuspendLayout();
			tbp_login.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)pbx_eye_con).BeginInit();
			tbp_user_data.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)pbx_eye_mod_b).BeginInit();
			((System.ComponentModel.ISupportInitialize)pbx_eye_mod_a).BeginInit();
			tbp_new_user.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)pbx_eye_new_b).BeginInit();
			((System.ComponentModel.ISupportInitialize)pbx_eye_new_a).BeginInit();
			tbp_generel.SuspendLayout();
			tbp_about.SuspendLayout();
			SuspendLayout();
			// pbx_logo
			pbx_logo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			pbx_logo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			pbx_logo.Cursor = System.Windows.Forms.Cursors.Hand;
			pbx_logo.ErrorImage = (System.Drawing.Image)resources.GetObject("pbx_logo.ErrorImage");
			pbx_logo.Image = (System.Drawing.Image)resources.GetObject("pbx_logo.Image");
			pbx_logo.Location = new System.Drawing.Point(329, 12);
			pbx_logo.Name = "pbx_logo";
			pbx_logo.Size = new System.Drawing.Size(159, 36);
			pbx_logo.TabIndex = 13;
			pbx_logo.TabStop = false;
			pbx_logo.Click += new System.EventHandler(this.pbx_logo_Click);
			// tabControl1
			tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tabControl1.Controls.Add(this.tbp_organize);
			tabControl1.Controls.Add(this.tbp_system);
			tabControl1.Location = new System.Drawing.Point(12, 38);
			tabControl1.Name = "tabControl1";
			tabControl1.SelectedIndex = 0;
			tabControl1.Size = new System.Drawing.Size(478, 423);
			tabControl1.TabIndex = 0;
			// tbp_organize
			tbp_organize.AllowDrop = true;
			tbp_organize.BackColor = System.Drawing.SystemColors.Control;

			tbp_organize.Controls.Add(this.lbl_folder);
			tbp_organize.Controls.Add(this.tbx_border_01);
			tbp_organize.Controls.Add(this.pbx_browser);
			tbp_organize.Controls.Add(this.pbx_comboboxarrow);
			tbp_organize.Controls.Add(this.lbl_selected_browser);
			tbp_organize.Controls.Add(this.lvi_browserlist);
			tbp_organize.Controls.Add(this.btn_modify);
			tbp_organize.Controls.Add(this.btn_delete_l);
			tbp_organize.Controls.Add(this.btn_delete_f);
			tbp_organize.Controls.Add(this.btn_newfolder);
			tbp_organize.Controls.Add(this.label4);
			tbp_organize.Controls.Add(this.label5);
			tbp_organize.Controls.Add(this.btn_save);
			tbp_organize.Controls.Add(this.btn_add);
			tbp_organize.Controls.Add(this.label3);
			tbp_organize.Controls.Add(this.trv_bookmarks);
			tbp_organize.Controls.Add(this.tbx_link);
			tbp_organize.Controls.Add(this.label2);
			tbp_organize.Controls.Add(this.label1);
			tbp_organize.Controls.Add(this.tbx_description);
			tbp_organize.Controls.Add(this.tbx_browser);
			tbp_organize.Controls.Add(this.tbx_border_02);
			tbp_organize.Location = new System.Drawing.Point(4, 22);
			tbp_organize.Name = "tbp_organize";
			tbp_organize.Padding = new System.Windows.Forms.Padding(3);
			tbp_organize.Size = new System.Drawing.Size(470, 397);
			tbp_organize.TabIndex = 1;
			tbp_organize.Text = "Organize";
			tbp_organize.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			tbp_organize.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			// lbl_folder
			lbl_folder.AllowDrop = true;
			lbl_folder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			lbl_folder.BackColor = System.Drawing.Color.White;
			lbl_folder.Location = new System.Drawing.Point(76, 59);
			lbl_folder.Name = "lbl_folder";
			lbl_folder.Size = new System.Drawing.Size(387, 18);
			lbl_folder.TabIndex = 3;
			lbl_folder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			lbl_folder.TextChanged += new System.EventHandler(this.lbl_folder_TextChanged);
			lbl_folder.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			lbl_folder.EnabledChanged += new System.EventHandler(this.lbl_folder_EnabledChanged);
			lbl_folder.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			// tbx_border_01
			tbx_border_01.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_border_01.Location = new System.Drawing.Point(75, 58);
			tbx_border_01.Name = "tbx_border_01";
			tbx_border_01.Size = new System.Drawing.Size(389, 20);
			tbx_border_01.TabIndex = 22;
			tbx_border_01.TabStop = false;
			// pbx_browser
			pbx_browser.Location = new System.Drawing.Point(75, 84);
			pbx_browser.Name = "pbx_browser";
			pbx_browser.Size = new System.Drawing.Size(32, 25);
			pbx_browser.TabIndex = 21;
			pbx_browser.TabStop = false;
			pbx_browser.MouseLeave += new System.EventHandler(this.pbx_browser_MouseLeave);
			pbx_browser.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			pbx_browser.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbx_browser_MouseClick);
			pbx_browser.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			pbx_browser.MouseEnter += new System.EventHandler(this.pbx_browser_MouseEnter);
			// pbx_comboboxarrow
			pbx_comboboxarrow.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			pbx_comboboxarrow.Image = (System.Drawing.Image)resources.GetObject("pbx_comboboxarrow.Image");
			pbx_comboboxarrow.Location = new System.Drawing.Point(442, 84);
			pbx_comboboxarrow.Name = "pbx_comboboxarrow";
			pbx_comboboxarrow.Size = new System.Drawing.Size(22, 25);
			pbx_comboboxarrow.TabIndex = 14;
			pbx_comboboxarrow.TabStop = false;
			pbx_comboboxarrow.MouseLeave += new System.EventHandler(this.pbx_comboboxarrow_MouseLeave);
			pbx_comboboxarrow.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			pbx_comboboxarrow.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbx_comboboxarrow_MouseClick);
			pbx_comboboxarrow.EnabledChanged += new System.EventHandler(this.pbx_comboboxarrow_EnabledChanged);
			pbx_comboboxarrow.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			pbx_comboboxarrow.MouseEnter += new System.EventHandler(this.pbx_comboboxarrow_MouseEnter);
			// lbl_selected_browser
			lbl_selected_browser.AllowDrop = true;
			lbl_selected_browser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			lbl_selected_browser.BackColor = System.Drawing.Color.White;
			lbl_selected_browser.Location = new System.Drawing.Point(105, 85);
			lbl_selected_browser.Name = "lbl_selected_browser";
			lbl_selected_browser.Size = new System.Drawing.Size(358, 23);
			lbl_selected_browser.TabIndex = 20;
			lbl_selected_browser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			lbl_selected_browser.TextChanged += new System.EventHandler(this.lbl_selected_browser_TextChanged);
			lbl_selected_browser.MouseLeave += new System.EventHandler(this.lbl_selected_browser_MouseLeave);
			lbl_selected_browser.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			lbl_selected_browser.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbl_selected_browser_MouseClick);
			lbl_selected_browser.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			lbl_selected_browser.MouseEnter += new System.EventHandler(this.lbl_selected_browser_MouseEnter);
			// lvi_browserlist
			lvi_browserlist.Alignment = System.Windows.Forms.ListViewAlignment.Default;
			lvi_browserlist.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			lvi_browserlist.BackColor = System.Drawing.SystemColors.Window;
			lvi_browserlist.BorderStyle = System.Windows.Forms.BorderStyle.None;
			lvi_browserlist.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																			t});
			lvi_browserlist.Cursor = System.Windows.Forms.Cursors.Arrow;
			lvi_browserlist.FullRowSelect = true;
			lvi_browserlist.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			lvi_browserlist.HoverSelection = true;
			lvi_browserlist.Location = new System.Drawing.Point(75, 109);
			lvi_browserlist.MultiSelect = false;
			lvi_browserlist.Name = "lvi_browserlist";
			lvi_browserlist.ShowGroups = false;
			lvi_browserlist.Size = new System.Drawing.Size(389, 176);
			lvi_browserlist.TabIndex = 19;
			lvi_browserlist.TabStop = false;
			lvi_browserlist.UseCompatibleStateImageBehavior = false;
			lvi_browserlist.View = System.Windows.Forms.View.Details;
			lvi_browserlist.Visible = false;
			lvi_browserlist.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvi_browserlist_MouseClick);
			lvi_browserlist.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lvi_browserlist_KeyPress);
			// t
			t.Text = "t";
			t.Width = 365;
			// btn_modify
			btn_modify.Enabled = false;
			btn_modify.Image = (System.Drawing.Image)resources.GetObject("btn_modify.Image");
			btn_modify.Location = new System.Drawing.Point(141, 115);
			btn_modify.Name = "btn_modify";
			btn_modify.Size = new System.Drawing.Size(60, 23);
			btn_modify.TabIndex = 6;
			btn_modify.UseVisualStyleBackColor = true;
			btn_modify.Click += new System.EventHandler(this.btn_modify_Click);
			btn_modify.EnabledChanged += new System.EventHandler(this.btn_modify_EnabledChanged);
			// btn_delete_l
			btn_delete_l.Enabled = false;
			btn_delete_l.Image = (System.Drawing.Image)resources.GetObject("btn_delete_l.Image");
			btn_delete_l.Location = new System.Drawing.Point(207, 115);
			btn_delete_l.Name = "btn_delete_l";
			btn_delete_l.Size = new System.Drawing.Size(60, 23);
			btn_delete_l.TabIndex = 7;
			btn_delete_l.UseVisualStyleBackColor = true;
			btn_delete_l.Click += new System.EventHandler(this.btn_delete_l_Click);
			btn_delete_l.EnabledChanged += new System.EventHandler(this.btn_delete_l_EnabledChanged);
			// btn_delete_f
			btn_delete_f.Enabled = false;
			btn_delete_f.Image = (System.Drawing.Image)resources.GetObject("btn_delete_f.Image");
			btn_delete_f.Location = new System.Drawing.Point(339, 115);
			btn_delete_f.Name = "btn_delete_f";
			btn_delete_f.Size = new System.Drawing.Size(60, 23);
			btn_delete_f.TabIndex = 9;
			btn_delete_f.UseVisualStyleBackColor = true;
			btn_delete_f.Click += new System.EventHandler(this.btn_delete_f_Click);
			btn_delete_f.EnabledChanged += new System.EventHandler(this.btn_delete_f_EnabledChanged);
			// btn_newfolder
			btn_newfolder.Image = (System.Drawing.Image)resources.GetObject("btn_newfolder.Image");
			btn_newfolder.Location = new System.Drawing.Point(273, 115);
			btn_newfolder.Name = "btn_newfolder";
			btn_newfolder.Size = new System.Drawing.Size(60, 23);
			btn_newfolder.TabIndex = 8;
			btn_newfolder.UseVisualStyleBackColor = true;
			btn_newfolder.Click += new System.EventHandler(this.btn_newfolder_Click);
			btn_newfolder.EnabledChanged += new System.EventHandler(this.btn_newfolder_EnabledChanged);
			// label4
			label4.AutoSize = true;
			label4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label4.Location = new System.Drawing.Point(6, 88);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(48, 13);
			label4.TabIndex = 17;
			label4.Text = "Browser:";
			label4.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			label4.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			// label5
			label5.AutoSize = true;
			label5.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label5.Location = new System.Drawing.Point(6, 61);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(39, 13);
			label5.TabIndex = 14;
			label5.Text = "Folder:";
			label5.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			label5.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			// btn_save
			btn_save.Enabled = false;
			btn_save.Image = (System.Drawing.Image)resources.GetObject("btn_save.Image");
			btn_save.Location = new System.Drawing.Point(405, 115);
			btn_save.Name = "btn_save";
			btn_save.Size = new System.Drawing.Size(60, 23);
			btn_save.TabIndex = 10;
			btn_save.UseVisualStyleBackColor = true;
			btn_save.Click += new System.EventHandler(this.btn_save_Click);
			btn_save.EnabledChanged += new System.EventHandler(this.btn_save_EnabledChanged);
			// btn_add
			btn_add.Enabled = false;
			btn_add.Image = (System.Drawing.Image)resources.GetObject("btn_add.Image");
			btn_add.Location = new System.Drawing.Point(75, 115);
			btn_add.Name = "btn_add";
			btn_add.Size = new System.Drawing.Size(60, 23);
			btn_add.TabIndex = 5;
			btn_add.UseVisualStyleBackColor = true;
			btn_add.Click += new System.EventHandler(this.btn_add_Click);
			btn_add.EnabledChanged += new System.EventHandler(this.btn_add_EnabledChanged);
			// label3
			label3.AutoSize = true;
			label3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label3.Location = new System.Drawing.Point(6, 147);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(60, 13);
			label3.TabIndex = 8;
			label3.Text = "Bookmarks";
			label3.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			label3.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			// trv_bookmarks
			trv_bookmarks.AllowDrop = true;
			trv_bookmarks.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			trv_bookmarks.HideSelection = false;
			trv_bookmarks.ItemHeight = 20;
			trv_bookmarks.Location = new System.Drawing.Point(75, 144);
			trv_bookmarks.Name = "trv_bookmarks";
			trv_bookmarks.Size = new System.Drawing.Size(389, 247);
			trv_bookmarks.TabIndex = 11;
			trv_bookmarks.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.trv_bookmarks_AfterLabelEdit);
			trv_bookmarks.DragDrop += new System.Windows.Forms.DragEventHandler(this.trv_bookmarks_DragDrop);
			trv_bookmarks.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trv_bookmarks_AfterSelect);
			trv_bookmarks.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trv_bookmarks_MouseDown);
			trv_bookmarks.DragEnter += new System.Windows.Forms.DragEventHandler(this.trv_bookmarks_DragEnter);
			trv_bookmarks.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.trv_bookmarks_ItemDrag);
			trv_bookmarks.DragOver += new System.Windows.Forms.DragEventHandler(this.trv_bookmarks_DragOver);
			// tbx_link
			tbx_link.AllowDrop = true;
			tbx_link.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_link.Location = new System.Drawing.Point(75, 32);
			tbx_link.Name = "tbx_link";
			tbx_link.Size = new System.Drawing.Size(389, 20);
			tbx_link.TabIndex = 2;
			tbx_link.TextChanged += new System.EventHandler(this.tbx_link_TextChanged);
			tbx_link.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			tbx_link.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			// label2
			label2.AutoSize = true;
			label2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label2.Location = new System.Drawing.Point(6, 35);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(30, 13);
			label2.TabIndex = 5;
			label2.Text = "Link:";
			label2.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			label2.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			// label1
			label1.AutoSize = true;
			label1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label1.Location = new System.Drawing.Point(6, 9);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(63, 13);
			label1.TabIndex = 4;
			label1.Text = "Description:";
			label1.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			label1.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			// tbx_description
			tbx_description.AllowDrop = true;
			tbx_description.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_description.Location = new System.Drawing.Point(75, 6);
			tbx_description.Name = "tbx_description";
			tbx_description.Size = new System.Drawing.Size(389, 20);
			tbx_description.TabIndex = 1;
			tbx_description.TextChanged += new System.EventHandler(this.tbx_description_TextChanged);
			tbx_description.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			tbx_description.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			// tbx_browser
			tbx_browser.BorderStyle = System.Windows.Forms.BorderStyle.None;
			tbx_browser.Location = new System.Drawing.Point(419, 90);
			tbx_browser.Name = "tbx_browser";
			tbx_browser.ReadOnly = true;
			tbx_browser.Size = new System.Drawing.Size(1, 13);
			tbx_browser.TabIndex = 4;
			tbx_browser.Text = "0";
			tbx_browser.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbx_browser_KeyDown);
			tbx_browser.Leave += new System.EventHandler(this.tbx_browser_Leave);
			tbx_browser.Enter += new System.EventHandler(this.tbx_browser_Enter);
			// tbx_border_02
			tbx_border_02.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_border_02.Location = new System.Drawing.Point(104, 84);
			tbx_border_02.Multiline = true;
			tbx_border_02.Name = "tbx_border_02";
			tbx_border_02.Size = new System.Drawing.Size(360, 25);
			tbx_border_02.TabIndex = 23;
			tbx_border_02.TabStop = false;
			// tbp_system
			tbp_system.BackColor = System.Drawing.SystemColors.Control;
			tbp_system.Controls.Add(this.tbc_system);
			tbp_system.Location = new System.Drawing.Point(4, 22);
			tbp_system.Name = "tbp_system";
			tbp_system.Padding = new System.Windows.Forms.Padding(3);
			tbp_system.Size = new System.Drawing.Size(470, 397);
			tbp_system.TabIndex = 2;
			tbp_system.Text = "System";
			// tbc_system
			tbc_system.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

			tbc_system.Controls.Add(this.tbp_login);
			tbc_system.Controls.Add(this.tbp_user_data);
			tbc_system.Controls.Add(this.tbp_new_user);
			tbc_system.Controls.Add(this.tbp_generel);
			tbc_system.Controls.Add(this.tbp_about);
			tbc_system.Location = new System.Drawing.Point(7, 7);
			tbc_system.Name = "tbc_system";
			tbc_system.SelectedIndex = 0;
			tbc_system.Size = new System.Drawing.Size(457, 387);
			tbc_system.TabIndex = 0;
			// tbp_login
			tbp_login.BackColor = System.Drawing.SystemColors.Control;
			tbp_login.Controls.Add(this.btn_remove_user);
			tbp_login.Controls.Add(this.lbl_capslock_login);
			tbp_login.Controls.Add(this.pbx_eye_con);
			tbp_login.Controls.Add(this.label7);
			tbp_login.Controls.Add(this.label15);
			tbp_login.Controls.Add(this.tbx_forgot_pass_email);
			tbp_login.Controls.Add(this.btn_login);
			tbp_login.Controls.Add(this.btn_forgot_passw);
			tbp_login.Controls.Add(this.cbx_user);
			tbp_login.Controls.Add(this.btn_logout);
			tbp_login.Controls.Add(this.chb_save_user);
			tbp_login.Controls.Add(this.chb_auto_login);
			tbp_login.Controls.Add(this.tbx_passw);
			tbp_login.Controls.Add(this.chb_save_passw);
			tbp_login.Controls.Add(this.label8);
			tbp_login.Location = new System.Drawing.Point(4, 22);
			tbp_login.Name = "tbp_login";
			tbp_login.Padding = new System.Windows.Forms.Padding(3);
			tbp_login.Size = new System.Drawing.Size(449, 361);
			tbp_login.TabIndex = 0;
			tbp_login.Text = "Connection";
			// btn_remove_user
			btn_remove_user.Enabled = false;
			btn_remove_user.Location = new System.Drawing.Point(305, 115);
			btn_remove_user.Name = "btn_remove_user";
			btn_remove_user.Size = new System.Drawing.Size(100, 23);
			btn_remove_user.TabIndex = 22;
			btn_remove_user.Text = "Remove User";
			btn_remove_user.UseVisualStyleBackColor = true;
			btn_remove_user.Click += new System.EventHandler(this.btn_remove_user_Click);
			// lbl_capslock_login
			lbl_capslock_login.AutoSize = true;
			lbl_capslock_login.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			lbl_capslock_login.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lbl_capslock_login.ForeColor = System.Drawing.Color.Red;
			lbl_capslock_login.Location = new System.Drawing.Point(249, 83);
			lbl_capslock_login.Name = "lbl_capslock_login";
			lbl_capslock_login.Size = new System.Drawing.Size(127, 16);
			lbl_capslock_login.TabIndex = 6;
			lbl_capslock_login.Text = "Caps Lock is ON!";
			lbl_capslock_login.Visible = false;
			// pbx_eye_con
			pbx_eye_con.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			pbx_eye_con.Location = new System.Drawing.Point(405, 57);
			pbx_eye_con.Name = "pbx_eye_con";
			pbx_eye_con.Size = new System.Drawing.Size(27, 18);
			pbx_eye_con.TabIndex = 21;
			pbx_eye_con.TabStop = false;
			pbx_eye_con.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbx_MouseDown);
			pbx_eye_con.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbx_MouseUp);
			// label7
			label7.AutoSize = true;
			label7.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label7.Location = new System.Drawing.Point(6, 9);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(60, 13);
			label7.TabIndex = 12;
			label7.Text = "UserName:";
			// label15
			label15.AutoSize = true;
			label15.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label15.Location = new System.Drawing.Point(6, 172);
			label15.Name = "label15";
			label15.Size = new System.Drawing.Size(38, 13);
			label15.TabIndex = 20;
			label15.Text = "E-mail:";
			// tbx_forgot_pass_email
			tbx_forgot_pass_email.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_forgot_pass_email.Location = new System.Drawing.Point(93, 169);
			tbx_forgot_pass_email.Name = "tbx_forgot_pass_email";
			tbx_forgot_pass_email.Size = new System.Drawing.Size(350, 20);
			tbx_forgot_pass_email.TabIndex = 9;
			tbx_forgot_pass_email.TextChanged += new System.EventHandler(this.tbx_forgot_pass_email_TextChanged);
			// btn_login
			btn_login.Enabled = false;
			btn_login.Location = new System.Drawing.Point(93, 115);
			btn_login.Name = "btn_login";
			btn_login.Size = new System.Drawing.Size(100, 23);
			btn_login.TabIndex = 7;
			btn_login.Text = "Log In";
			btn_login.UseVisualStyleBackColor = true;
			btn_login.Click += new System.EventHandler(this.btn_login_Click);
			// btn_forgot_passw
			btn_forgot_passw.Enabled = false;
			btn_forgot_passw.Location = new System.Drawing.Point(93, 195);
			btn_forgot_passw.Name = "btn_forgot_passw";
			btn_forgot_passw.Size = new System.Drawing.Size(100, 23);
			btn_forgot_passw.TabIndex = 10;
			btn_forgot_passw.Text = "Forgot PassWord";
			btn_forgot_passw.UseVisualStyleBackColor = true;
			btn_forgot_passw.Click += new System.EventHandler(this.btn_forgot_passw_Click);
			// cbx_user
			cbx_user.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			cbx_user.FormattingEnabled = true;
			cbx_user.Location = new System.Drawing.Point(93, 6);
			cbx_user.Name = "cbx_user";
			cbx_user.Size = new System.Drawing.Size(350, 21);
			cbx_user.Sorted = true;
			cbx_user.TabIndex = 1;
			cbx_user.SelectedIndexChanged += new System.EventHandler(this.cbx_user_SelectedIndexChanged);
			cbx_user.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbx_user_KeyUp);
			cbx_user.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbx_user_KeyDown);
			cbx_user.TextChanged += new System.EventHandler(this.cbx_user_TextChanged);
			// btn_logout
			btn_logout.Enabled = false;
			btn_logout.Location = new System.Drawing.Point(199, 115);
			btn_logout.Name = "btn_logout";
			btn_logout.Size = new System.Drawing.Size(100, 23);
			btn_logout.TabIndex = 8;
			btn_logout.Tag = "";
			btn_logout.Text = "Log Out";
			btn_logout.UseVisualStyleBackColor = true;
			btn_logout.Click += new System.EventHandler(this.btn_logout_Click);
			// chb_save_user
			chb_save_user.AutoSize = true;
			chb_save_user.Location = new System.Drawing.Point(93, 33);
			chb_save_user.Name = "chb_save_user";
			chb_save_user.Size = new System.Drawing.Size(104, 17);
			chb_save_user.TabIndex = 2;
			chb_save_user.Text = "Save UserName";
			chb_save_user.UseVisualStyleBackColor = true;
			chb_save_user.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chb_KeyPress);
			chb_save_user.CheckedChanged += new System.EventHandler(this.chb_save_user_CheckedChanged);
			// chb_auto_login
			chb_auto_login.AutoSize = true;
			chb_auto_login.Location = new System.Drawing.Point(222, 33);
			chb_auto_login.Name = "chb_auto_login";
			chb_auto_login.Size = new System.Drawing.Size(102, 17);
			chb_auto_login.TabIndex = 3;
			chb_auto_login.Text = "Automatic Login";
			chb_auto_login.UseVisualStyleBackColor = true;
			chb_auto_login.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chb_KeyPress);
			chb_auto_login.CheckedChanged += new System.EventHandler(this.chb_auto_login_CheckedChanged);
			// tbx_passw
			tbx_passw.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_passw.Location = new System.Drawing.Point(93, 56);
			tbx_passw.Name = "tbx_passw";
			tbx_passw.Size = new System.Drawing.Size(350, 20);
			tbx_passw.TabIndex = 4;
			tbx_passw.UseSystemPasswordChar = true;
			tbx_passw.TextChanged += new System.EventHandler(this.tbx_passw_TextChanged);
			tbx_passw.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbx_passw_KeyPress);
			tbx_passw.EnabledChanged += new System.EventHandler(this.tbx_EnabledChanged);
			// chb_save_passw
			chb_save_passw.AutoSize = true;
			chb_save_passw.Location = new System.Drawing.Point(93, 82);
			chb_save_passw.Name = "chb_save_passw";
			chb_save_passw.Size = new System.Drawing.Size(103, 17);
			chb_save_passw.TabIndex = 5;
			chb_save_passw.Text = "Save PassWord";
			chb_save_passw.UseVisualStyleBackColor = true;
			chb_save_passw.CheckedChanged += new System.EventHandler(this.chb_save_passw_CheckedChanged);
			// label8
			label8.AutoSize = true;
			label8.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label8.Location = new System.Drawing.Point(6, 59);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(59, 13);
			label8.TabIndex = 16;
			label8.Text = "PassWord:";
			// tbp_user_data
			tbp_user_data.BackColor = System.Drawing.SystemColors.Control;
			tbp_user_data.Controls.Add(this.lbl_capslock_mod);
			tbp_user_data.Controls.Add(this.pbx_eye_mod_b);
			tbp_user_data.Controls.Add(this.pbx_eye_mod_a);
			tbp_user_data.Controls.Add(this.label58);
			tbp_user_data.Controls.Add(this.cbx_language);
			tbp_user_data.Controls.Add(this.btn_update);
			tbp_user_data.Controls.Add(this.label14);
			tbp_user_data.Controls.Add(this.label13);
			tbp_user_data.Controls.Add(this.tbx_corr_passw_2);
			tbp_user_data.Controls.Add(this.tbx_corr_passw_1);
			tbp_user_data.Controls.Add(this.label12);
			tbp_user_data.Controls.Add(this.tbx_corr_email);
			tbp_user_data.Controls.Add(this.label16);
			tbp_user_data.Controls.Add(this.tbx_corr_user);
			tbp_user_data.Location = new System.Drawing.Point(4, 22);
			tbp_user_data.Name = "tbp_user_data";
			tbp_user_data.Padding = new System.Windows.Forms.Padding(3);
			tbp_user_data.Size = new System.Drawing.Size(449, 361);
			tbp_user_data.TabIndex = 2;
			tbp_user_data.Text = "Modify Personal Data";
			// lbl_capslock_mod
			lbl_capslock_mod.AutoSize = true;
			lbl_capslock_mod.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			lbl_capslock_mod.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lbl_capslock_mod.ForeColor = System.Drawing.Color.Red;
			lbl_capslock_mod.Location = new System.Drawing.Point(280, 152);
			lbl_capslock_mod.Name = "lbl_capslock_mod";
			lbl_capslock_mod.Size = new System.Drawing.Size(127, 16);
			lbl_capslock_mod.TabIndex = 31;
			lbl_capslock_mod.Text = "Caps Lock is ON!";
			lbl_capslock_mod.Visible = false;
			// pbx_eye_mod_b
			pbx_eye_mod_b.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			pbx_eye_mod_b.Location = new System.Drawing.Point(405, 85);
			pbx_eye_mod_b.Name = "pbx_eye_mod_b";
			pbx_eye_mod_b.Size = new System.Drawing.Size(27, 18);
			pbx_eye_mod_b.TabIndex = 30;
			pbx_eye_mod_b.TabStop = false;
			pbx_eye_mod_b.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbx_MouseDown);
			pbx_eye_mod_b.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbx_MouseUp);
			// pbx_eye_mod_a
			pbx_eye_mod_a.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			pbx_eye_mod_a.Location = new System.Drawing.Point(405, 59);
			pbx_eye_mod_a.Name = "pbx_eye_mod_a";
			pbx_eye_mod_a.Size = new System.Drawing.Size(27, 18);
			pbx_eye_mod_a.TabIndex = 29;
			pbx_eye_mod_a.TabStop = false;
			pbx_eye_mod_a.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbx_MouseDown);
			pbx_eye_mod_a.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbx_MouseUp);
			// label58
			label58.AutoSize = true;
			label58.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label58.Location = new System.Drawing.Point(6, 113);
			label58.Name = "label58";
			label58.Size = new System.Drawing.Size(58, 13);
			label58.TabIndex = 28;
			label58.Text = "Language:";
			// cbx_language
			cbx_language.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			cbx_language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbx_language.Enabled = false;
			cbx_language.FormattingEnabled = true;
			cbx_language.Location = new System.Drawing.Point(141, 110);
			cbx_language.Name = "cbx_language";
			cbx_language.Size = new System.Drawing.Size(302, 21);
			cbx_language.Sorted = true;
			cbx_language.TabIndex = 5;
			cbx_language.SelectedIndexChanged += new System.EventHandler(this.cbx_language_SelectedIndexChanged);
			// btn_update
			btn_update.Enabled = false;
			btn_update.Location = new System.Drawing.Point(141, 149);
			btn_update.Name = "btn_update";
			btn_update.Size = new System.Drawing.Size(100, 23);
			btn_update.TabIndex = 6;
			btn_update.Text = "Update";
			btn_update.UseVisualStyleBackColor = true;
			btn_update.Click += new System.EventHandler(this.btn_update_Click);
			// label14
			label14.AutoSize = true;
			label14.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label14.Location = new System.Drawing.Point(6, 87);
			label14.Name = "label14";
			label14.Size = new System.Drawing.Size(97, 13);
			label14.TabIndex = 26;
			label14.Text = "Repeat PassWord:";
			// label13
			label13.AutoSize = true;
			label13.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label13.Location = new System.Drawing.Point(6, 61);
			label13.Name = "label13";
			label13.Size = new System.Drawing.Size(93, 13);
			label13.TabIndex = 25;
			label13.Text = "Modify PassWord:";
			// tbx_corr_passw_2
			tbx_corr_passw_2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_corr_passw_2.Enabled = false;
			tbx_corr_passw_2.Location = new System.Drawing.Point(141, 84);
			tbx_corr_passw_2.Name = "tbx_corr_passw_2";
			tbx_corr_passw_2.Size = new System.Drawing.Size(302, 20);
			tbx_corr_passw_2.TabIndex = 4;
			tbx_corr_passw_2.UseSystemPasswordChar = true;
			tbx_corr_passw_2.TextChanged += new System.EventHandler(this.tbx_userdatatab);
			tbx_corr_passw_2.EnabledChanged += new System.EventHandler(this.tbx_EnabledChanged);
			// tbx_corr_passw_1
			tbx_corr_passw_1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_corr_passw_1.Enabled = false;
			tbx_corr_passw_1.Location = new System.Drawing.Point(141, 58);
			tbx_corr_passw_1.Name = "tbx_corr_passw_1";
			tbx_corr_passw_1.Size = new System.Drawing.Size(302, 20);
			tbx_corr_passw_1.TabIndex = 3;
			tbx_corr_passw_1.UseSystemPasswordChar = true;
			tbx_corr_passw_1.TextChanged += new System.EventHandler(this.tbx_userdatatab);
			tbx_corr_passw_1.EnabledChanged += new System.EventHandler(this.tbx_EnabledChanged);
			// label12
			label12.AutoSize = true;
			label12.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label12.Location = new System.Drawing.Point(6, 35);
			label12.Name = "label12";
			label12.Size = new System.Drawing.Size(71, 13);
			label12.TabIndex = 24;
			label12.Text = "Modify e-mail:";
			// tbx_corr_email
			tbx_corr_email.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_corr_email.Enabled = false;
			tbx_corr_email.Location = new System.Drawing.Point(141, 32);
			tbx_corr_email.Name = "tbx_corr_email";
			tbx_corr_email.Size = new System.Drawing.Size(302, 20);
			tbx_corr_email.TabIndex = 2;
			tbx_corr_email.TextChanged += new System.EventHandler(this.tbx_userdatatab);
			// label16
			label16.AutoSize = true;
			label16.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label16.Location = new System.Drawing.Point(6, 9);
			label16.Name = "label16";
			label16.Size = new System.Drawing.Size(94, 13);
			label16.TabIndex = 21;
			label16.Text = "Modify UserName:";
			// tbx_corr_user
			tbx_corr_user.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_corr_user.Enabled = false;
			tbx_corr_user.Location = new System.Drawing.Point(141, 6);
			tbx_corr_user.Name = "tbx_corr_user";
			tbx_corr_user.Size = new System.Drawing.Size(302, 20);
			tbx_corr_user.TabIndex = 1;
			tbx_corr_user.TextChanged += new System.EventHandler(this.tbx_userdatatab);
			// tbp_new_user
			tbp_new_user.BackColor = System.Drawing.SystemColors.Control;

			tbp_new_user.Controls.Add(this.lbl_capslock_new);
			tbp_new_user.Controls.Add(this.pbx_eye_new_b);
			tbp_new_user.Controls.Add(this.pbx_eye_new_a);
			tbp_new_user.Controls.Add(this.label70);
			tbp_new_user.Controls.Add(this.cbx_new_language);
			tbp_new_user.Controls.Add(this.label6);
			tbp_new_user.Controls.Add(this.label9);
			tbp_new_user.Controls.Add(this.btn_create_user);
			tbp_new_user.Controls.Add(this.tbx_new_passw_2);
			tbp_new_user.Controls.Add(this.tbx_new_passw_1);
			tbp_new_user.Controls.Add(this.label10);
			tbp_new_user.Controls.Add(this.tbx_new_email);
			tbp_new_user.Controls.Add(this.tbx_new_user);
			tbp_new_user.Controls.Add(this.label11);
			tbp_new_user.Location = new System.Drawing.Point(4, 22);
			tbp_new_user.Name = "tbp_new_user";
			tbp_new_user.Padding = new System.Windows.Forms.Padding(3);
			tbp_new_user.Size = new System.Drawing.Size(449, 361);
			tbp_new_user.TabIndex = 3;
			tbp_new_user.Text = "New User";
			// lbl_capslock_new
			lbl_capslock_new.AutoSize = true;
			lbl_capslock_new.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			lbl_capslock_new.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lbl_capslock_new.ForeColor = System.Drawing.Color.Red;
			lbl_capslock_new.Location = new System.Drawing.Point(280, 152);
			lbl_capslock_new.Name = "lbl_capslock_new";
			lbl_capslock_new.Size = new System.Drawing.Size(127, 16);
			lbl_capslock_new.TabIndex = 38;
			lbl_capslock_new.Text = "Caps Lock is ON!";
			lbl_capslock_new.Visible = false;
			// pbx_eye_new_b
			pbx_eye_new_b.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			pbx_eye_new_b.Location = new System.Drawing.Point(405, 85);
			pbx_eye_new_b.Name = "pbx_eye_new_b";
			pbx_eye_new_b.Size = new System.Drawing.Size(27, 18);
			pbx_eye_new_b.TabIndex = 37;
			pbx_eye_new_b.TabStop = false;
			pbx_eye_new_b.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbx_MouseDown);
			pbx_eye_new_b.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbx_MouseUp);
			// pbx_eye_new_a
			pbx_eye_new_a.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			pbx_eye_new_a.Location = new System.Drawing.Point(405, 59);
			pbx_eye_new_a.Name = "pbx_eye_new_a";
			pbx_eye_new_a.Size = new System.Drawing.Size(27, 18);
			pbx_eye_new_a.TabIndex = 36;
			pbx_eye_new_a.TabStop = false;
			pbx_eye_new_a.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbx_MouseDown);
			pbx_eye_new_a.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbx_MouseUp);
			// label70
			label70.AutoSize = true;
			label70.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label70.Location = new System.Drawing.Point(6, 113);
			label70.Name = "label70";
			label70.Size = new System.Drawing.Size(58, 13);
			label70.TabIndex = 33;
			label70.Text = "Language:";
			// cbx_new_language
			cbx_new_language.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			cbx_new_language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbx_new_language.FormattingEnabled = true;
			cbx_new_language.Location = new System.Drawing.Point(141, 110);
			cbx_new_language.Name = "cbx_new_language";
			cbx_new_language.Size = new System.Drawing.Size(302, 21);
			cbx_new_language.Sorted = true;
			cbx_new_language.TabIndex = 5;
			// label6
			label6.AutoSize = true;
			label6.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label6.Location = new System.Drawing.Point(6, 87);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(97, 13);
			label6.TabIndex = 31;
			label6.Text = "Repeat PassWord:";
			// label9
			label9.AutoSize = true;
			label9.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label9.Location = new System.Drawing.Point(6, 61);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(59, 13);
			label9.TabIndex = 30;
			label9.Text = "PassWord:";
			// btn_create_user
			btn_create_user.Enabled = false;
			btn_create_user.Location = new System.Drawing.Point(141, 149);
			btn_create_user.Name = "btn_create_user";
			btn_create_user.Size = new System.Drawing.Size(100, 23);
			btn_create_user.TabIndex = 6;
			btn_create_user.Text = "Store";
			btn_create_user.UseVisualStyleBackColor = true;
			btn_create_user.Click += new System.EventHandler(this.btn_create_user_Click);
			// tbx_new_passw_2
			tbx_new_passw_2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_new_passw_2.Location = new System.Drawing.Point(141, 84);
			tbx_new_passw_2.Name = "tbx_new_passw_2";
			tbx_new_passw_2.Size = new System.Drawing.Size(302, 20);
			tbx_new_passw_2.TabIndex = 4;
			tbx_new_passw_2.UseSystemPasswordChar = true;
			tbx_new_passw_2.TextChanged += new System.EventHandler(this.tbx_newusertab);
			tbx_new_passw_2.EnabledChanged += new System.EventHandler(this.tbx_EnabledChanged);
			// tbx_new_passw_1
			tbx_new_passw_1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_new_passw_1.Location = new System.Drawing.Point(141, 58);
			tbx_new_passw_1.Name = "tbx_new_passw_1";
			tbx_new_passw_1.Size = new System.Drawing.Size(302, 20);
			tbx_new_passw_1.TabIndex = 3;
			tbx_new_passw_1.UseSystemPasswordChar = true;
			tbx_new_passw_1.TextChanged += new System.EventHandler(this.tbx_newusertab);
			tbx_new_passw_1.EnabledChanged += new System.EventHandler(this.tbx_EnabledChanged);
			// label10
			label10.AutoSize = true;
			label10.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label10.Location = new System.Drawing.Point(6, 35);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(38, 13);
			label10.TabIndex = 29;
			label10.Text = "E-mail:";
			// tbx_new_email
			tbx_new_email.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_new_email.Location = new System.Drawing.Point(141, 32);
			tbx_new_email.Name = "tbx_new_email";
			tbx_new_email.Size = new System.Drawing.Size(302, 20);
			tbx_new_email.TabIndex = 2;
			tbx_new_email.TextChanged += new System.EventHandler(this.tbx_newusertab);
			// tbx_new_user
			tbx_new_user.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			tbx_new_user.Location = new System.Drawing.Point(141, 6);
			tbx_new_user.Name = "tbx_new_user";
			tbx_new_user.Size = new System.Drawing.Size(302, 20);
			tbx_new_user.TabIndex = 1;
			tbx_new_user.TextChanged += new System.EventHandler(this.tbx_newusertab);
			// label11
			label11.AutoSize = true;
			label11.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label11.Location = new System.Drawing.Point(6, 9);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(85, 13);
			label11.TabIndex = 25;
			label11.Text = "New UserName:";
			// tbp_generel
			tbp_generel.BackColor = System.Drawing.SystemColors.Control;
			tbp_generel.Controls.Add(this.chb_show_eye);

			tbp_generel.Controls.Add(this.chb_openallintabs);
			tbp_generel.Controls.Add(this.chb_start_with_windows);
			tbp_generel.Controls.Add(this.btn_import_bookmarks);
			tbp_generel.Controls.Add(this.chb_showlink);
			tbp_generel.Controls.Add(this.chb_always_save_geom);
			tbp_generel.Controls.Add(this.chb_topmost);
			tbp_generel.Controls.Add(this.label71);
			tbp_generel.Controls.Add(this.cbx_gen_language);
			tbp_generel.Controls.Add(this.chb_save_geom);
			tbp_generel.Location = new System.Drawing.Point(4, 22);
			tbp_generel.Name = "tbp_generel";
			tbp_generel.Padding = new System.Windows.Forms.Padding(3);
			tbp_generel.Size = new System.Drawing.Size(449, 361);
			tbp_generel.TabIndex = 4;
			tbp_generel.Text = "General";
			// chb_show_eye
			chb_show_eye.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			
			chb_show_eye.Checked = true;
			chb_show_eye.CheckState = System.Windows.Forms.CheckState.Checked;
			chb_show_eye.Location = new System.Drawing.Point(6, 180);
			chb_show_eye.Name = "chb_show_eye";
			chb_show_eye.Size = new System.Drawing.Size(151, 24);
			chb_show_eye.TabIndex = 9;
			chb_show_eye.Text = "Show password 'eye'";
			chb_show_eye.UseVisualStyleBackColor = true;
			chb_show_eye.CheckedChanged += new System.EventHandler(chb_show_eye_CheckedChanged);
			// chb_openallintabs
			chb_openallintabs.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			chb_openallintabs.Checked = true;
			chb_openallintabs.CheckState = System.Windows.Forms.CheckState.Checked;
			chb_openallintabs.Location = new System.Drawing.Point(208, 90);
			chb_openallintabs.Name = "chb_openallintabs";
			chb_openallintabs.Size = new System.Drawing.Size(151, 24);
			chb_openallintabs.TabIndex = 5;
			chb_openallintabs.Text = "Show 'Open all in Tabs'";
			chb_openallintabs.UseVisualStyleBackColor = true;
			chb_openallintabs.CheckedChanged += new System.EventHandler(this.chb_openallintabs_CheckedChanged);
			// chb_start_with_windows
			chb_start_with_windows.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			chb_start_with_windows.Checked = true;
			chb_start_with_windows.CheckState = System.Windows.Forms.CheckState.Checked;
			chb_start_with_windows.Location = new System.Drawing.Point(6, 150);
			chb_start_with_windows.Name = "chb_start_with_windows";
			chb_start_with_windows.Size = new System.Drawing.Size(151, 24);
			chb_start_with_windows.TabIndex = 8;
			chb_start_with_windows.Text = "Start with Windows";
			chb_start_with_windows.UseVisualStyleBackColor = true;
			// btn_import_bookmarks
			btn_import_bookmarks.Location = new System.Drawing.Point(222, 133);
			btn_import_bookmarks.Name = "btn_import_bookmarks";
			btn_import_bookmarks.Size = new System.Drawing.Size(100, 23);
			btn_import_bookmarks.TabIndex = 7;
			btn_import_bookmarks.Text = "Import Bookmarks";
			btn_import_bookmarks.UseVisualStyleBackColor = true;
			btn_import_bookmarks.Click += new System.EventHandler(this.btn_import_bookmarks_Click);
			// chb_showlink
			chb_showlink.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			chb_showlink.Checked = true;
			chb_showlink.CheckState = System.Windows.Forms.CheckState.Checked;
			chb_showlink.Location = new System.Drawing.Point(208, 60);
			chb_showlink.Name = "chb_showlink";
			chb_showlink.Size = new System.Drawing.Size(151, 24);
			chb_showlink.TabIndex = 3;
			chb_showlink.Text = "Show link on Bookmark";
			chb_showlink.UseVisualStyleBackColor = true;
			chb_showlink.CheckedChanged += new System.EventHandler(this.chb_showlink_CheckedChanged);
			// chb_always_save_geom
			chb_always_save_geom.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			chb_always_save_geom.Checked = true;
			chb_always_save_geom.CheckState = System.Windows.Forms.CheckState.Checked;
			chb_always_save_geom.Location = new System.Drawing.Point(6, 90);
			chb_always_save_geom.Name = "chb_always_save_geom";
			chb_always_save_geom.Size = new System.Drawing.Size(151, 24);
			chb_always_save_geom.TabIndex = 4;
			chb_always_save_geom.Text = "Remember last position";
			chb_always_save_geom.UseVisualStyleBackColor = true;
			chb_always_save_geom.CheckedChanged += new System.EventHandler(this.chb_always_save_geom_CheckedChanged);
			// chb_topmost
			chb_topmost.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			chb_topmost.Location = new System.Drawing.Point(6, 120);
			chb_topmost.Name = "chb_topmost";
			chb_topmost.Size = new System.Drawing.Size(151, 24);
			chb_topmost.TabIndex = 6;
			chb_topmost.Text = "Always on top";
			chb_topmost.UseVisualStyleBackColor = true;
			chb_topmost.CheckedChanged += new System.EventHandler(this.chb_topmost_CheckedChanged);
			// label71
			label71.AutoSize = true;
			label71.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(186)), ((System.Byte)(210)), ((System.Byte)(223)));
			label71.Location = new System.Drawing.Point(6, 22);
			label71.Name = "label71";
			label71.Size = new System.Drawing.Size(95, 13);
			label71.TabIndex = 0;
			label71.Text = "Default Language:";
			// cbx_gen_language
			cbx_gen_language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbx_gen_language.FormattingEnabled = true;
			cbx_gen_language.Location = new System.Drawing.Point(142, 19);
			cbx_gen_language.Name = "cbx_gen_language";
			cbx_gen_language.Size = new System.Drawing.Size(216, 21);
			cbx_gen_language.Sorted = true;
			cbx_gen_language.TabIndex = 1;
			cbx_gen_language.SelectedIndexChanged += new System.EventHandler(this.cbx_gen_language_SelectedIndexChanged);
			// chb_save_geom
			chb_save_geom.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			chb_save_geom.Location = new System.Drawing.Point(6, 60);
			chb_save_geom.Name = "chb_save_geom";
			chb_save_geom.Size = new System.Drawing.Size(151, 24);
			chb_save_geom.TabIndex = 2;
			chb_save_geom.Text = "Remember this position";
			chb_save_geom.UseVisualStyleBackColor = true;
			chb_save_geom.CheckedChanged += new System.EventHandler(this.chb_save_geom_CheckedChanged);
			// tbp_about
			tbp_about.BackColor = System.Drawing.SystemColors.Control;
			tbp_about.Controls.Add(this.label74);
			tbp_about.Controls.Add(this.label75);
	
			tbp_about.Controls.Add(this.label17);
			tbp_about.Location = new System.Drawing.Point(4, 22);
			tbp_about.Name = "tbp_about";
			tbp_about.Padding = new System.Windows.Forms.Padding(3);
			tbp_about.Size = new System.Drawing.Size(449, 361);
			tbp_about.TabIndex = 5;
			tbp_about.Text = "About SOWB";
			// label74
			label74.Anchor = System.Windows.Forms.AnchorStyles.Top;
			label74.BackColor = System.Drawing.Color.White;
			label74.Location = new System.Drawing.Point(134, 21);
			label74.Name = "label74";
			label74.Size = new System.Drawing.Size(180, 65);
			label74.TabIndex = 24;
			label74.Text = "DranoLix WebBookMarks\r\nVersion 1.000\r\n© 2012 DranoLix Corporation.\r\nAll rights reserved.";
			label74.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// label75
			label75.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			label75.BackColor = System.Drawing.Color.White;
			label75.Location = new System.Drawing.Point(16, 13);
			label75.Name = "label75";
			label75.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
			label75.Size = new System.Drawing.Size(417, 335);
			label75.TabIndex = 23;
			label75.Text = resources.GetString("label75.Text");
			// label17
			label17.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			label17.BackColor = System.Drawing.Color.White;
			label17.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			label17.Location = new System.Drawing.Point(6, 3);
			label17.Name = "label17";
			label17.Size = new System.Drawing.Size(437, 355);
			label17.TabIndex = 25;
			// bg_loadpage
			bg_loadpage.WorkerSupportsCancellation = true;
			bg_loadpage.DoWork += new System.ComponentModel.DoWorkEventHandler(this.pr_bgdowork);
			// tm_loadimages
			tm_loadimages.Interval = 1000;
			tm_loadimages.Tick += new System.EventHandler(this.tm_loadimages_Tick);
			// tm_flash_text
			tm_flash_text.Enabled = true;
			tm_flash_text.Interval = 350;
			tm_flash_text.Tick += new System.EventHandler(this.tm_flash_text_Tick);
			// settings
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(502, 473);
			this.Controls.Add(this.pbx_logo);
			this.Controls.Add(this.tabControl1);
			Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.MinimumSize = new System.Drawing.Size(518, 400);
			this.Name = "settings";
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Organize and Settings";
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form2_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form2_DragEnter);
			((System.ComponentModel.ISupportInitialize)pbx_logo).EndInit();
			tabControl1.ResumeLayout(false);
			tbp_organize.ResumeLayout(false);
			tbp_organize.PerformLayout();
			((System.ComponentModel.ISupportInitialize)pbx_browser).EndInit();
			((System.ComponentModel.ISupportInitialize)pbx_comboboxarrow).EndInit();
			tbp_system.ResumeLayout(false);
			tbc_system.ResumeLayout(false);
			tbp_login.ResumeLayout(false);
			tbp_login.PerformLayout();
			((System.ComponentModel.ISupportInitialize)pbx_eye_con).EndInit();
			tbp_user_data.ResumeLayout(false);
			tbp_user_data.PerformLayout();
			((System.ComponentModel.ISupportInitialize)pbx_eye_mod_b).EndInit();
			((System.ComponentModel.ISupportInitialize)pbx_eye_mod_a).EndInit();
			tbp_new_user.ResumeLayout(false);
			tbp_new_user.PerformLayout();
			((System.ComponentModel.ISupportInitialize)pbx_eye_new_b).EndInit();
			((System.ComponentModel.ISupportInitialize)pbx_eye_new_a).EndInit();
			tbp_generel.ResumeLayout(false);
			tbp_generel.PerformLayout();
			tbp_about.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
