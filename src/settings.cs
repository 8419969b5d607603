/*
 * Runs the settings window for a bookmark tree: it logs users in and out, edits user data, chooses
 * browsers and languages, and switches the start-with-Windows registry value. The constructor
 * takes the main form and reads from it the shared image lists, users, language list and current
 * tree elements, then fills the controls. When a user is logged in with a database, the bookmark
 * tree is built from the main form's element list. pr_make_elements flattens the edited tree back
 * into frm_main._teledit, and fn_compare_tree tests it against frm_main._tel. On closing, the
 * registry value is written first, and the user is then asked whether to keep unsaved tree
 * changes. The answer reaches the main form through frm_main.st_settings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Net.Mail;
using System.ComponentModel;

using Microsoft.Win32;

namespace CymeTro {
	public partial class settings : Form {
		/// <summary>
		/// The owning main form, cast from the constructor argument. Its image lists, user list,
		/// tree elements and string fields are read and written directly by this form.
		/// </summary>
		private main frm_main;
		public bool bl_browserbox;
		private string st_nodetext_old;
		private string st_nodemap = "";
		private const int in_mapsize = 128;
		public TreeNode tn_gem_treenode;
		public TreeNode tn_folder_treenode;
		public TreeNode tn_clicknode;
		public DateTime dt_edit;
		public string st_path;
		public Image im_work;
		public ListViewItem li_work;
		/// <summary>
		/// Set to true only while pr_load_users clears and refills cbx_user, and set back to false
		/// on each of its exits.
		/// </summary>
		public bool bl_inside_call;
		public bool bl_keys;
		public bool bl_user_call;
		/// <summary>
		/// When true, pr_formclosing returns right after writing the registry value, skipping the
		/// save prompt; WndProc sets it.
		/// </summary>
		public bool bl_close;
		public bool bl_save_user;
		public bool bl_save_passw;
		public bool bl_auto_login;
		public string st_bookmarks;
		public string st_form3_report;
		public string st_form3_fname;
		public string st_form3_ftag;
		public bool bl_form3_clear;
		public bool bl_form3_name_skip;
		public bool bl_form3_name_rename;
		public bool bl_form3_merge;
		public bool bl_form3_folder_rename;
		public bool bl_form3_link_skip;
		public string st_form3_lang_form3;
		public string st_form3_lang_btn_import;
		public string st_form3_lang_openfile;
		public string st_form3_lang_fileerror;
		public string st_form3_lang_textwarning;
		public string st_form3_lang_label_bookmarks;
		public string st_form3_lang_gb_bexist;
		public string st_form3_lang_gb_fexist;
		public string st_form3_lang_gb_lexist;
		public string st_form3_lang_chb_clear;
		public string st_form3_lang_chb_name_skip;
		public string st_form3_lang_chb_name_rename;
		public string st_form3_lang_chb_merge;
		public string st_form3_lang_chb_folder_rename;
		public string st_form3_lang_chb_link_skip;
		public string st_form3_txtpthnot;
		public string st_form3_txtfldnot;
		public string st_form3_txtfilnot;
		public string st_form3_txtdrvnot;
		public string st_form3_txtfillbl;
		public string st_form3_txtallfil;
		public Image im_iroot;
		public TreeNode tn_work;
		public TreeNode tn_gem;
		public DateTime dt_gem;
		/// <summary>
		/// The node list that fn_get_next_index_list scans for the highest index; it must be
		/// assigned before that method is called.
		/// </summary>
		public List<TreeNode> li_treenodes;
		private IContainer components;
		private PictureBox pbx_logo;
		private TabControl tabControl1;
		private TabPage tbp_organize;
		private Label label4;
		private Label label5;
		private Label lbl_folder;
		private Button btn_save;
		private Button btn_add;
		private Label label3;
		private TextBox tbx_link;
		private Label label2;
		private Label label1;
		private TextBox tbx_description;
		private TabPage tbp_system;
		private TabControl tbc_system;
		private TabPage tbp_login;
		private Label label7;
		private Label label15;
		private TextBox tbx_forgot_pass_email;
		private Button btn_login;
		private Button btn_forgot_passw;
		private ComboBox cbx_user;
		private Button btn_logout;
		private CheckBox chb_save_user;
		private CheckBox chb_auto_login;
		private TextBox tbx_passw;
		private CheckBox chb_save_passw;
		private Label label8;
		private TabPage tbp_user_data;
		private Label label58;
		private ComboBox cbx_language;
		private Button btn_update;
		private Label label14;
		private Label label13;
		private TextBox tbx_corr_passw_2;
		private TextBox tbx_corr_passw_1;
		private Label label12;
		private TextBox tbx_corr_email;
		private Label label16;
		private TextBox tbx_corr_user;
		private TabPage tbp_new_user;
		private Label label70;
		private ComboBox cbx_new_language;
		private Label label6;
		private Label label9;
		private Button btn_create_user;
		private TextBox tbx_new_passw_2;
		private TextBox tbx_new_passw_1;
		private Label label10;
		private TextBox tbx_new_email;
		private TextBox tbx_new_user;
		private Label label11;
		private TabPage tbp_generel;
		private CheckBox chb_always_save_geom;
		private CheckBox chb_topmost;
		private Label label71;
		private ComboBox cbx_gen_language;
		private CheckBox chb_save_geom;
		private TabPage tbp_about;
		private Label label74;
		private Label label75;
		private Label label17;
		private Button btn_newfolder;
		private Button btn_delete_l;
		private Button btn_delete_f;
		private BackgroundWorker bg_loadpage;
		private Button btn_modify;
		private System.Windows.Forms.Timer tm_loadimages;
		private CheckBox chb_showlink;
		private PictureBox pbx_comboboxarrow;
		private ListView lvi_browserlist;
		private ColumnHeader t;
		private Button btn_import_bookmarks;
		public TreeView trv_bookmarks;
		private PictureBox pbx_browser;
		private Label lbl_selected_browser;
		private TextBox tbx_browser;
		private CheckBox chb_start_with_windows;
		private CheckBox chb_openallintabs;
		private PictureBox pbx_eye_con;
		private PictureBox pbx_eye_mod_b;
		private PictureBox pbx_eye_mod_a;
		private PictureBox pbx_eye_new_b;
		private PictureBox pbx_eye_new_a;
		private Label lbl_capslock_login;
		private Label lbl_capslock_mod;
		private Label lbl_capslock_new;
		private CheckBox chb_show_eye;
		private System.Windows.Forms.Timer tm_flash_text;
		private TextBox tbx_border_01;
		private TextBox tbx_border_02;
		private Button btn_remove_user;

		/// <summary>
		/// Opened writable when the form is created and closed in the FormClosed handler, so
		/// pr_formclosing, which runs during Closing, can still write to it.
		/// </summary>
		private RegistryKey rk_startwithwindows = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
		public StringBuilder sb_nodemap = new StringBuilder();
		/// <summary>
		/// Flipped by pr_afteredit; on every second call it is true again and LabelEdit is switched
		/// off.
		/// </summary>
		public bool bl_first = true;
		public bool bl_first_ae = true;
		public string st_gem_passw = "";
		public Color cl_disable = Color.FromArgb(186, 210, 226);
		public Color cl_focused = Color.FromArgb(231, 239, 255);

		/// <summary>
		/// The order matters here: the image lists are reset before list items refer to their
		/// indices, the users are loaded before a user is selected, and the tree is built only for
		/// a logged-in user with a database.
		/// </summary>
		public settings(Form par_form) {

			InitializeComponent();
			// The message filter is added for the whole application; its ev_formclicked event is
			// routed to pr_formclicked.
			mousedownfilter _filter = new mousedownfilter(this);
			_filter.ev_formclicked += new EventHandler(pr_formclicked);
			Application.AddMessageFilter(_filter);

			frm_main = (main)par_form;

			// The default result; only a YES in the closing prompt changes it to "OK".
			frm_main.st_settings = "CANCEL";
			this.Closing += new CancelEventHandler(pr_formclosing);
			this.FormClosed += delegate { rk_startwithwindows.Close(); };
			this.Load += new EventHandler(pr_form_load);

			trv_bookmarks.ImageList = frm_main.il_icons;
			im_iroot = frm_main.im_iroot;

			lvi_browserlist.Items.Clear();
			lvi_browserlist.SmallImageList = frm_main.il_browserimages;

			// Indices 0 and 1 of il_browserimages are always the two default browser icons, so the
			// first list entry, which stands for the standard browser, uses image 0.
			frm_main.ls_browsers.Clear();
			frm_main.il_browserimages.Images.Clear();
			frm_main.il_browserimages.Images.Add(frm_main.fn_modify_icon(frm_main.bm_defaultbrowser));
			frm_main.il_browserimages.Images.Add(frm_main.fn_modify_icon(frm_main.bm_defaultbrowserx));

			li_work = new ListViewItem();
			li_work.ImageIndex = 0;
			// This label text is also the value fn_browser_compare treats as equal to the stored
			// browser "STANDARD".
			li_work.Text = frm_main.fn_get_control_text("lbl_selected_browser");
			pr_set_image(frm_main.il_browserimages.Images[0], frm_main.im_brbck);
			lbl_selected_browser.Text = li_work.Text;
			lvi_browserlist.Items.Add(li_work);

			btn_add.Image = frm_main.im_baddd;
			btn_modify.Image = frm_main.im_bmodd;
			btn_delete_l.Image = frm_main.im_bdeld;
			btn_newfolder.Image = frm_main.im_nflde;
			btn_delete_f.Image = frm_main.im_fdeld;
			btn_save.Image = frm_main.im_saned;
            pbx_comboboxarrow.Image = frm_main.im_cbalm;
			// The checkbox reflects only whether the "CymeTro" value exists in the Run key, not
			// what path it holds.
			if (rk_startwithwindows.GetValue("CymeTro") == null) {
				chb_start_with_windows.Checked = false;
			}
			else {
				chb_start_with_windows.Checked = true;
			}
			pr_set_eye(frm_main._controledit.showeye);

			frm_main.pr_get_browsers();
			// Each browser string is split at its newlines: the text before the first newline
			// becomes the item text, and the number after the last becomes the image index. For
			// example "Name\n2" gives text "Name" and image 2.
			foreach (string a in frm_main.ls_browsers) {
				li_work = new ListViewItem();
				li_work.ImageIndex = Convert.ToInt32(a.Substring(a.LastIndexOf('\n') + 1));
				li_work.Text = a.Substring(0, a.IndexOf('\n'));
				lvi_browserlist.Items.Add(li_work);
			}
			// The list is 20 pixels per item plus 10, capped at 200. Three items give 70; twelve
			// would give 250 and are cut to 200.
			int in_size = lvi_browserlist.Items.Count * 20 + 10;
			if (in_size > 200) {
				in_size = 200;
			}
			lvi_browserlist.Size = new Size(lvi_browserlist.Size.Width, in_size);

			pr_load_users();

			foreach (string a in frm_main.ls_languages) {
				cbx_gen_language.Items.Add(a);
				cbx_new_language.Items.Add(a);
				cbx_language.Items.Add(a);
			}
			cbx_gen_language.SelectedItem = frm_main._control.defaultlanguage;
			cbx_new_language.SelectedItem = frm_main._control.defaultlanguage;

			chb_always_save_geom.Checked = frm_main._control.savelastposition;
			chb_save_geom.Checked = frm_main.bl_save_position;
			chb_topmost.Checked = frm_main._control.ontop;
			chb_show_eye.Checked = frm_main._control.showeye;

			pr_check_bookm_buttons();

			pr_set_language();

			// Without a database, a user can only be picked from the list; with one, a new name
			// can be typed.
			if (frm_main.bl_no_db) {
				cbx_user.DropDownStyle = ComboBoxStyle.DropDownList;
			}
			else {
				cbx_user.DropDownStyle = ComboBoxStyle.DropDown;
			}

			// A null active user or one with index 0 both count as logged out, the same test used
			// in the check methods and in pr_make_elements.
			if (frm_main._activeuser == null || frm_main._activeuser.index == 0) {
				pr_disable_tbps();
				tabControl1.SelectedTab = tbp_system;
				if (frm_main.st_data_form2 != "") { //laatste ingelogde gebruiker aangeven
					cbx_user.SelectedItem = frm_main.st_data_form2;
					ActiveControl = tbx_passw;
				}
			}
			else {
				chb_showlink.Checked = frm_main._activeuser.showlink;
				chb_openallintabs.Checked = frm_main._activeuser.openalloption;

				// Without a database, a logged-in user still gets the disabled tabs and the system
				// tab; only logout is offered.
				if (frm_main.bl_no_db) {
					chb_openallintabs.Enabled = false;
					chb_showlink.Enabled = false;
					pr_disable_tbps();
					cbx_user.SelectedItem = frm_main._activeuser.name;
					tabControl1.SelectedTab = tbp_system;
					btn_logout.Enabled = true;
				}
				else {
					pr_enable_tbps();
					cbx_user.SelectedItem = frm_main._activeuser.name;
					tbx_corr_user.Text = frm_main._activeuser.name;
					tbx_corr_email.Text = frm_main._activeuser.email;
					tbx_corr_passw_1.Text = frm_main._activeuser.password;
					tbx_corr_passw_2.Text = frm_main._activeuser.password;
					cbx_language.SelectedItem = frm_main._activeuser.language;
					cbx_user.Text = frm_main._activeuser.name;
					// Only the first saved user whose name matches the combo text supplies the
					// save and auto-login checkboxes.
					foreach (user _u in frm_main._users.items) {
						if (cbx_user.Text.ToString() == _u.name) {
							chb_save_user.Checked = true;
							chb_save_passw.Checked = _u.savepassword;
							chb_auto_login.Checked = _u.autologin;
							break;
						}
					}

					pr_make_treeview();

					// For an ADDLINK request, st_data_form2 holds the link to add, and the
					// description is left empty for the user to fill in.
					if (frm_main.st_action_form2 == "ADDLINK") {
						tabControl1.SelectedTab = tbp_organize;
						tbx_link.Text = frm_main.st_data_form2;
						tbx_description.Text = "";
						ActiveControl = tbx_description;
						this.Load += delegate { bg_loadpage.RunWorkerAsync(); }; // its title is set through Invoke, which needs the handle
					}
				}
			}
			if (frm_main.bg_updateicons.IsBusy) {
				tm_loadimages.Enabled = true;
			}
		}

		/// <summary>
		/// Maps null to the empty string and returns any other string unchanged.
		/// </summary>
		public string fn_isnull(string par_string) {
			if (par_string == null) {
				return "";
			}
			else {
				return par_string;
			}

		}

		/// <summary>
		/// Builds the newline-separated node tag of index, link and browser. For example (5, " abc
		/// ", "STANDARD") gives "5\nabc\nSTANDARD". Only the link is trimmed.
		/// </summary>
		public string fn_build_tag(int par_index, string par_link, string par_browser) {
			return par_index.ToString() + "\n" + par_link.Trim() + "\n" + par_browser;
		}

		/// <summary>
		/// True when the two strings are equal, or when the label shows the default-browser text
		/// and the stored browser is "STANDARD".
		/// </summary>
		public bool fn_browser_compare(string par_selected, string par_browser) {
			if (par_selected == par_browser) {
				return true;
			}
			if (par_selected == frm_main.fn_get_control_text("lbl_selected_browser") & par_browser == "STANDARD") {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the text between "(label)" and "(/label)". For "(id)42(/id)" with label "id",
		/// the start is 0+2+2=4 and the close is at 6, so the count is 2 and the result is "42". A
		/// missing open or close tag, or empty content, gives "".
		/// </summary>
		public string fn_get_result(string par_string, string par_label) {
			int _start = par_string.IndexOf("(" + par_label + ")");
			if (_start == -1) {
				return "";
			}
			else {
				_start = _start + par_label.Length + 2;
			}
			int _count = par_string.IndexOf("(/" + par_label + ")") - _start;
			if (_count < 1) {
				return "";
			}
			else {
				return par_string.Substring(_start, _count);
			}
		}

		/// <summary>
		/// Refills cbx_user from frm_main._users. If an item was selected it is selected again by
		/// name; otherwise the typed text is put back. With no users the list is emptied but the
		/// typed text is kept.
		/// </summary>
		public void pr_load_users() {
			bl_inside_call = true;
			string st_user = "";
			string st_user_select = "";
			if (frm_main._users.items.Count == 0) {
				st_user = cbx_user.Text;
				cbx_user.Items.Clear();
				cbx_user.Text = st_user;
				bl_inside_call = false;
				return;
			}
			st_user = cbx_user.Text;
			if (cbx_user.SelectedIndex != -1) {
				st_user_select = cbx_user.SelectedItem.ToString();
			}
			cbx_user.Items.Clear();
			foreach (user u in frm_main._users.items) {
				cbx_user.Items.Add(u.name);
			}
			if (st_user_select == "") {
				cbx_user.Text = st_user;
			}
			else {
				cbx_user.SelectedItem = st_user_select;
			}
			bl_inside_call = false;
		}

		/// <summary>
		/// Enables btn_update only for a logged-in user whose name is not blank, whose email passes
		/// fn_check_email, whose two passwords match and are not blank, and whose name, email,
		/// password or language differs from the stored values.
		/// </summary>
		public void pr_check_corr_buttons() {
			bool bl_active = true;
			if (frm_main._activeuser == null || frm_main._activeuser.index == 0) {
				btn_update.Enabled = false;
				return;
			}
			if (tbx_corr_user.Text.Trim() == "") {
				bl_active = false;
			}
			if (!fn_check_email(tbx_corr_email.Text)) {
				bl_active = false;
			}
			if (tbx_corr_passw_1.Text != tbx_corr_passw_2.Text | tbx_corr_passw_1.Text.Trim() == "") {
				bl_active = false;
			}
			if (tbx_corr_user.Text.Trim() == frm_main._activeuser.name & tbx_corr_email.Text == frm_main._activeuser.email && tbx_corr_passw_1.Text == frm_main._activeuser.password && cbx_language.Text == frm_main._activeuser.language) {
				bl_active = false;
			}

			btn_update.Enabled = bl_active;
		}

		/// <summary>
		/// Nodes with ImageIndex 0 are folders and all others are links. Add needs a description
		/// and a link, and no link at the target level with the same description, ignoring case and
		/// surrounding spaces. Modify needs a selected link with an unchanged description but a
		/// changed link or browser, in the folder shown by lbl_folder. Delete link needs all three
		/// fields to match the selected link. Delete folder needs a selected folder.
		/// </summary>
		public void pr_check_bookm_buttons() {
			bool bl_activeadd = true;
			bool bl_activemodify = true;
			bool bl_activedeletefolder = true;
			bool bl_activedeletelink = true;
			List<string> ls_data = new List<string>();

			if (tbx_description.Text.Trim() == "" | tbx_link.Text.Trim() == "") {
				bl_activeadd = false;
				bl_activemodify = false;
				bl_activedeletelink = false;
			}
			if (trv_bookmarks.SelectedNode != null && trv_bookmarks.SelectedNode.ImageIndex != 0) {
				ls_data = frm_main.fn_get_data_from_tag(trv_bookmarks.SelectedNode.Tag.ToString());
				if (tbx_description.Text.Trim() != trv_bookmarks.SelectedNode.Text.Trim() | tbx_link.Text.Trim() != ls_data[1].Trim() | !fn_browser_compare(lbl_selected_browser.Text, ls_data[2].Trim())) {
					bl_activedeletelink = false;
				}
			}
			else {
				bl_activemodify = false;
				bl_activedeletelink = false;
			}
			// The target level for the duplicate check is the root when nothing or a top-level
			// link is selected, the selected folder's children, or the selected link's siblings.
			if (trv_bookmarks.SelectedNode == null || ((trv_bookmarks.SelectedNode.ImageIndex != 0) && (trv_bookmarks.SelectedNode.Parent == null))) {
				foreach (TreeNode _tln in trv_bookmarks.Nodes) {
					if (_tln.ImageIndex != 0 & _tln.Text.ToUpper().Trim() == tbx_description.Text.ToUpper().Trim()) {
						bl_activeadd = false;
					}
				}
			}
			else {
				if (trv_bookmarks.SelectedNode.ImageIndex == 0) {
					foreach (TreeNode _tln in trv_bookmarks.SelectedNode.Nodes) {
						if (_tln.ImageIndex != 0 & _tln.Text.ToUpper().Trim() == tbx_description.Text.ToUpper().Trim()) {
							bl_activeadd = false;
						}
					}
				}
				else {
					foreach (TreeNode _tln in trv_bookmarks.SelectedNode.Parent.Nodes) {
						if (_tln.ImageIndex != 0 & _tln.Text.ToUpper().Trim() == tbx_description.Text.ToUpper().Trim()) {
							bl_activeadd = false;
						}
					}
				}
			}

			if (trv_bookmarks.SelectedNode == null || trv_bookmarks.SelectedNode.ImageIndex == 0) {
				bl_activemodify = false;
			}
			else {
				// The description compared here is trimmed, but the node text is not, so a node
				// text with surrounding spaces never matches.
				if (trv_bookmarks.SelectedNode.Text != tbx_description.Text.Trim()) {
					bl_activemodify = false;
				}
				string st_work_l = frm_main.fn_get_data_from_tag(trv_bookmarks.SelectedNode.Tag.ToString())[1];
				string st_work_b = frm_main.fn_get_data_from_tag(trv_bookmarks.SelectedNode.Tag.ToString())[2];
				if (st_work_l == tbx_link.Text & fn_browser_compare(lbl_selected_browser.Text, st_work_b)) {
					bl_activemodify = false;
				}
				string st_work = "";
				if (trv_bookmarks.SelectedNode.Parent != null) {
					st_work = trv_bookmarks.SelectedNode.Parent.Text;
				}
				// At root level the parent text is taken as "", so lbl_folder must be empty for a
				// root link to be modifiable.
				if (st_work != lbl_folder.Text) {
					bl_activemodify = false;
				}
			}

			if (trv_bookmarks.SelectedNode == null || trv_bookmarks.SelectedNode.ImageIndex != 0) {
				bl_activedeletefolder = false;
			}

			btn_add.Enabled = bl_activeadd;
			btn_modify.Enabled = bl_activemodify;
			btn_delete_f.Enabled = bl_activedeletefolder;
			btn_delete_l.Enabled = bl_activedeletelink;
		}

		/// <summary>
		/// Draws the browser icon at offset (5,4) onto the background in a new 32x25 bitmap. A null
		/// browser image shows the background alone.
		/// </summary>
		public void pr_set_image(Image par_image_browser, Image par_image_bck) {
			if (par_image_browser == null) {
				pbx_browser.Image = par_image_bck;
				return;
			}
			Bitmap _bmp = new Bitmap(32, 25);
			using (Graphics g = Graphics.FromImage(_bmp)) {
				g.DrawImage(par_image_bck, new Point(0, 0));
				g.DrawImage(par_image_browser, new Point(5, 4));
			}
			pbx_browser.Image = _bmp;
		}

		/// <summary>
		/// A new folder goes into the selected folder, beside the selected link, or at the root
		/// when nothing or a top-level link is selected.
		/// </summary>
		public string fn_new_folder() {
			if (trv_bookmarks.SelectedNode == null) {
				return fn_new_folder_name(null);
			}
			if (trv_bookmarks.SelectedNode.ImageIndex == 0) {
				return fn_new_folder_name(trv_bookmarks.SelectedNode);
			}
			else {
				if (trv_bookmarks.SelectedNode.Parent == null) {
					return fn_new_folder_name(null);
				}
				else {
					return fn_new_folder_name(trv_bookmarks.SelectedNode.Parent);
				}
			}
		}

		/// <summary>
		/// Texts longer than 60 characters are cut to 55 and "[...]" is added, so a 61-character
		/// text becomes 60 characters.
		/// </summary>
		public string fn_short(string par_text) {
			if (par_text.Length > 60) {
				return par_text.Substring(0, 55) + "[...]";
			}
			else {
				return par_text;
			}
		}

		/// <summary>
		/// Tries "New folder", then "New folder (1)", "New folder (2)" and so on, until no direct
		/// child of the given level has that exact text. Links count too. With "New folder" and
		/// "New folder (1)" taken, the result is "New folder (2)".
		/// </summary>
		public string fn_new_folder_name(TreeNode par_node) {
			string st_name = "New folder";
			int in_index = 0;
			bool bl_double = true;
			if (par_node == null) {
				while (bl_double) {
					if (in_index == 0) {
						st_name = "New folder";
					}
					else {
						st_name = "New folder (" + in_index.ToString() + ")";
					}
					bl_double = false;
					foreach (TreeNode _tln in trv_bookmarks.Nodes) {
						if (_tln.Text == st_name) {
							bl_double = true;
						}
					}
					in_index = in_index + 1;
				}
			}
			else {
				while (bl_double) {
					if (in_index == 0) {
						st_name = "New folder";
					}
					else {
						st_name = "New folder (" + in_index.ToString() + ")";
					}
					bl_double = false;
					foreach (TreeNode _tln in par_node.Nodes) {
						if (_tln.Text == st_name) {
							bl_double = true;
						}
					}
					in_index = in_index + 1;
				}
			}
			return st_name;
		}

		/// <summary>
		/// Puts back the text saved in st_nodetext_old, rebuilds the element list, and enables Save
		/// only when it differs from the stored tree.
		/// </summary>
		private void pr_afteredit(TreeNode par_node) {
			bl_first_ae = true;
			par_node.Text = st_nodetext_old;
			if (trv_bookmarks.SelectedNode == null) {
				this.lbl_folder.Text = "";
				pr_set_image(frm_main.il_browserimages.Images[0], frm_main.im_brbck);
				lbl_selected_browser.Text = frm_main.fn_get_control_text("lbl_selected_browser");
			}
			if (bl_first) {
				bl_first = false;
			}
			else {
				trv_bookmarks.LabelEdit = false;
				bl_first = true;
			}
			pr_make_elements();
			btn_save.Enabled = !fn_compare_tree(frm_main._teledit, frm_main._tel);
		}

		/// <summary>
		/// Draws a 2-pixel line across the top of the hovered node as a drop marker. It starts left
		/// of the node's icon (icon width plus 8) and stops 4 pixels short of the tree's right
		/// edge.
		/// </summary>
		private void pr_drawleaftopplaceholders(TreeNode par_nodeover) {
			Graphics g = trv_bookmarks.CreateGraphics();
			int _imagetreeviewsize = trv_bookmarks.ImageList.Images[par_nodeover.ImageIndex].Size.Width + 8;
			int _iLeftPos = par_nodeover.Bounds.Left - _imagetreeviewsize;
			int _iRightPos = trv_bookmarks.Width - 4;
			using (Pen pn = new Pen(Color.Black, 2)) { g.DrawLine(pn, new Point(_iLeftPos, par_nodeover.Bounds.Top),
				new Point(_iRightPos, par_nodeover.Bounds.Top)); }
			g.Dispose();
		}

		private void pr_drawleafbottomplaceholders(TreeNode par_nodeover, TreeNode par_parentdragdrop) {
			Graphics g = trv_bookmarks.CreateGraphics();
			int _imagetreeviewsize = (trv_bookmarks.ImageList.Images[par_nodeover.ImageIndex].Size.Width) + 8;
			int _iLeftPos;
			// With a drag-drop parent given, the line is indented to that parent's icon instead of
			// the hovered node's.
			if (par_parentdragdrop != null) {
				_iLeftPos = par_parentdragdrop.Bounds.Left - ((trv_bookmarks.ImageList.Images[par_parentdragdrop.ImageIndex].Size.Width) + 8);
			}
			else {
				_iLeftPos = par_nodeover.Bounds.Left - _imagetreeviewsize;
			}
			int _iRightPos = trv_bookmarks.Width - 4;
			using (Pen pn = new Pen(Color.Black, 2)) { g.DrawLine(pn, new Point(_iLeftPos, par_nodeover.Bounds.Bottom),
				new Point(_iRightPos, par_nodeover.Bounds.Bottom)); }
			g.Dispose();
		}

		private void pr_drawfoldertopplaceholders(TreeNode par_nodeover) {
			Graphics g = trv_bookmarks.CreateGraphics();
			int _imagetreeviewsize = trv_bookmarks.ImageList.Images[par_nodeover.ImageIndex].Size.Width + 8;
			int _iLeftPos = par_nodeover.Bounds.Left - _imagetreeviewsize;
			int _iRightPos = trv_bookmarks.Width - 4;
			using (Pen pn = new Pen(Color.Black, 2)) { g.DrawLine(pn, new Point(_iLeftPos, par_nodeover.Bounds.Top), new Point(_iRightPos, par_nodeover.Bounds.Top)); }
			g.Dispose();
		}

		/// <summary>
		/// Draws a small black arrow 6 pixels right of the node's text to mark a drop into the
		/// folder; Refresh first repaints the form, clearing earlier markers.
		/// </summary>
		private void pr_drawaddtofolderplaceholder(TreeNode par_nodeover) {
			Graphics g = trv_bookmarks.CreateGraphics();
			int _iRightPos = par_nodeover.Bounds.Right + 6;
			Point[] points  ={new Point(_iRightPos, par_nodeover.Bounds.Y + par_nodeover.Bounds.Height/2+4), 
			new Point(_iRightPos,par_nodeover.Bounds.Y + par_nodeover.Bounds.Height/2+4),
			new Point(_iRightPos - 4, par_nodeover.Bounds.Y + par_nodeover.Bounds.Height/2),
			new Point(_iRightPos - 4, par_nodeover.Bounds.Y + par_nodeover.Bounds.Height/2-1),
			new Point(_iRightPos, par_nodeover.Bounds.Y + par_nodeover.Bounds.Height/2-5)};
			Refresh();
			g.FillPolygon(Brushes.Black, points);
			g.Dispose();
		}

		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
		private static extern int in_sendmessage(IntPtr hWnd,
						   int wMsg,
						   int wParam, int lParam);

		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLong", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		/// <summary>
		/// Scrolls the tree by one step, in one direction when the cursor is within 10 pixels of
		/// the bottom and in the other when within 10 of the top.
		/// </summary>
		private void pr_dragscroll(object sender, DragEventArgs e) {
			int y = trv_bookmarks.PointToClient(Cursor.Position).Y;
			if (y + 10 > trv_bookmarks.Height) {
				in_sendmessage(this.trv_bookmarks.Handle, 277, 1, 0);
			}
			else if (y < 10) {
				in_sendmessage(this.trv_bookmarks.Handle, 277, 0, 0);
			}
		}

		/// <summary>
		/// Flattens the current tree into a fresh frm_main._teledit for the active user. When
		/// logged out, _teledit is set to null instead.
		/// </summary>
		public void pr_make_elements() {
			if (frm_main._activeuser == null || frm_main._activeuser.index == 0) {
				frm_main._teledit = null;
				return;
			}
			frm_main._teledit = new treeelements();
			frm_main._teledit.items = new List<treeelement>();
			frm_main._teledit.userindex = frm_main._activeuser.index;
			int _index = 0;
			foreach (TreeNode _tn in trv_bookmarks.Nodes) {
				_index = fn_make_element(_tn, 0, _index);
			}
		}

		/// <summary>
		/// Records one node as an insert with its tag's index, link and browser. Its folder is the
		/// parent's index (0 at root) and its pointer the index of the previous sibling (0 for the
		/// first). Folders, those with an empty link, recurse into their children. The node's own
		/// index is returned so the caller passes it as the next sibling's pointer: root nodes 1
		/// and 4 get pointers 0 and 1.
		/// </summary>
		public int fn_make_element(TreeNode par_node, int par_folder, int par_pointer) {
			treeelement _te = new treeelement();
			_te.action = "I";
			_te.text = par_node.Text;
			_te.index = Convert.ToInt32(frm_main.fn_get_data_from_tag(par_node.Tag.ToString())[0]);
			_te.pointer = par_pointer;
			_te.folder = par_folder;
			_te.link = frm_main.fn_get_data_from_tag(par_node.Tag.ToString())[1];
			_te.browser = frm_main.fn_get_data_from_tag(par_node.Tag.ToString())[2];
			frm_main._teledit.items.Add(_te);
			if (_te.link == "") {
				int _pointer = 0;
				foreach (TreeNode _tn in par_node.Nodes) {
					_pointer = fn_make_element(_tn, _te.index, _pointer);
				}
			}
			return _te.index;
		}

		/// <summary>
		/// Returns one more than the highest index anywhere in the tree, or 1 for an empty tree.
		/// </summary>
		public int fn_get_next_index() {

			int _max = 0;
			int _w = 0;

			if (trv_bookmarks.Nodes.Count == 0) {
				return 1;
			}
			foreach (TreeNode _tn in trv_bookmarks.Nodes) {
				_w = Convert.ToInt32(frm_main.fn_get_data_from_tag(_tn.Tag.ToString())[0]);
				if (_w > _max) {
					_max = _w;
				}
				_max = fn_loop_elements(_tn, _max);
			}
			return _max + 1;
		}

		public int fn_get_next_index_list() {

			int _max = 0;
			int _w = 0;

			if (li_treenodes.Count == 0) {
				return 1;
			}
			foreach (TreeNode _tn in li_treenodes) {
				_w = Convert.ToInt32(frm_main.fn_get_data_from_tag(_tn.Tag.ToString())[0]);
				if (_w > _max) {
					_max = _w;
				}
				_max = fn_loop_elements(_tn, _max);
			}
			return _max + 1;
		}

		/// <summary>
		/// Depth-first search for the largest index below par_tn, starting from the given maximum.
		/// </summary>
		public int fn_loop_elements(TreeNode par_tn, int par_index) {
			int _max = par_index;
			int _w = 0;
			foreach (TreeNode _tn in par_tn.Nodes) {
				_w = Convert.ToInt32(frm_main.fn_get_data_from_tag(_tn.Tag.ToString())[0]);
				if (_w > _max) {
					_max = _w;
				}
				_max = fn_loop_elements(_tn, _max);
			}
			return _max;
		}

		/// <summary>
		/// The registry value is set or removed before any early return, so it changes even if the
		/// close is then cancelled. A logged-out login close and an unchanged tree skip the prompt.
		/// YES marks the result "OK", NO closes keeping "CANCEL", and any other answer cancels the
		/// close.
		/// </summary>
		private void pr_formclosing(object sender, CancelEventArgs e) {
			if (chb_start_with_windows.Checked) {
				rk_startwithwindows.SetValue("CymeTro", Application.ExecutablePath);
			}
			else {
				rk_startwithwindows.DeleteValue("CymeTro", false);
			}

			if (bl_close) {
				return;
			}
			if ((frm_main.st_action_form2 == "LOGIN") && (frm_main._activeuser == null || frm_main._activeuser.index == 0)) {
				return;
			}
			pr_make_elements();
			if (fn_compare_tree(frm_main._teledit, frm_main._tel)) {
				return;
			}
			string st_work = DranoLixMain.mboxwarn_ync.ShowBox(frm_main.fn_get_control_text("txtsaveexit"), frm_main.st_typewarn);
			if (st_work == "YES") {
				frm_main.st_settings = "OK";
				return;
			}
			if (st_work == "NO") {
				return;
			}
			e.Cancel = true;
		}

		/// <summary>
		/// After normal handling, message 0x0011 sets bl_close and closes the form, so
		/// pr_formclosing shows no prompt.
		/// </summary>
		protected override void WndProc(ref Message m) {
			base.WndProc(ref m);
			if (m.Msg == 0x0011) {
				this.bl_close = true;
				this.Close();
			}
		}

		/// <summary>
		/// Builds the top level by passing folder 0 and the index from the last added node's tag to
		/// fn_get_element, starting at pointer 0, until it returns null. This matches the pointer
		/// chain that fn_make_element writes. Each top-level folder, one with an empty link, is
		/// then filled by pr_set_nextlevel.
		/// </summary>
		public void pr_make_treeview() {
			trv_bookmarks.Nodes.Clear();
			int _pointer = 0;
			TreeNode tn = fn_get_element(0, _pointer);
			while (tn != null) {
				trv_bookmarks.Nodes.Add(tn);
				_pointer = frm_main.fn_get_index_from_tag(tn.Tag.ToString());
				tn = fn_get_element(0, _pointer);
			}
			foreach (TreeNode _tn in trv_bookmarks.Nodes) {
				if (frm_main.fn_get_data_from_tag(_tn.Tag.ToString())[1] == "") {
					pr_set_nextlevel(_tn);
				}
			}
		}


	}

}
