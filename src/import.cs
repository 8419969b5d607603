/*
 * A dialog gathers a bookmark file path, a target folder and conflict choices, and writes them
 * into fields of the settings form it was given before calling the import there. The folder tree
 * is a copy of the folder nodes in settings.trv_bookmarks, with their Tags carried over so a
 * selection maps back to a real folder. st_form3_report is the only result channel: it stays
 * "CANCEL" unless the import returns true.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DranoLixMain;

namespace CymeTro {
    // chooses a bookmark file (Netscape HTML), the target folder and the choices, then runs settings.pr_import_bookmarks
    public class import : Form {
        /// <summary>
        /// This is the owner of the language strings, the source bookmark tree and its images, and
        /// the fields the import reads. This dialog only fills those fields.
        /// </summary>
        private settings frm_settings;
        private TextBox tbx_file = new TextBox() { Name = "tbx_file" };
        private Button btn_browse = new Button() { Name = "btn_browse" };
        private TreeView trv_folders = new TreeView() { Name = "trv_folders" };
        private GroupBox gb_bexist = new GroupBox() { Name = "gb_bexist" };
        private GroupBox gb_fexist = new GroupBox() { Name = "gb_fexist" };
        private GroupBox gb_lexist = new GroupBox() { Name = "gb_lexist" };
        /// <summary>
        /// The two radio buttons in each group box exclude each other because WinForms groups
        /// RadioButtons by parent container. Skip and rename share gb_bexist, and merge and folder
        /// rename share gb_fexist.
        /// </summary>
        private RadioButton chb_name_skip = new RadioButton() { Name = "chb_name_skip" };
        private RadioButton chb_name_rename = new RadioButton() { Name = "chb_name_rename" };
        private RadioButton chb_merge = new RadioButton() { Name = "chb_merge" };
        private RadioButton chb_folder_rename = new RadioButton() { Name = "chb_folder_rename" };
        private CheckBox chb_link_skip = new CheckBox() { Name = "chb_link_skip" };
        private CheckBox chb_clear = new CheckBox() { Name = "chb_clear" };
        private Button btn_import = new Button() { Name = "btn_import" };

        public import(settings par_settings) {
            frm_settings = par_settings;
            // The report is reset on every construction, so closing the dialog by any route other
            // than a successful import leaves "CANCEL". Only btn_import_Click sets "OK".
            frm_settings.st_form3_report = "CANCEL";
            Text = frm_settings.st_form3_lang_form3;
            ClientSize = new Size(420, 420);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            pr_add(this, tbx_file, "", 12, 12, 360, 20);
            pr_add(this, btn_browse, "...", 378, 10, 30, 23);
            pr_add(this, trv_folders, "", 12, 40, 396, 150);
            pr_add(this, gb_bexist, frm_settings.st_form3_lang_gb_bexist, 12, 196, 396, 48);
            pr_add(gb_bexist, chb_name_skip, frm_settings.st_form3_lang_chb_name_skip, 10, 18, 180, 24);
            pr_add(gb_bexist, chb_name_rename, frm_settings.st_form3_lang_chb_name_rename, 200, 18, 190, 24);
            pr_add(this, gb_fexist, frm_settings.st_form3_lang_gb_fexist, 12, 250, 396, 48);
            pr_add(gb_fexist, chb_merge, frm_settings.st_form3_lang_chb_merge, 10, 18, 180, 24);
            pr_add(gb_fexist, chb_folder_rename, frm_settings.st_form3_lang_chb_folder_rename, 200, 18, 190, 24);
            pr_add(this, gb_lexist, frm_settings.st_form3_lang_gb_lexist, 12, 304, 396, 48);
            pr_add(gb_lexist, chb_link_skip, frm_settings.st_form3_lang_chb_link_skip, 10, 18, 370, 24);
            pr_add(this, chb_clear, frm_settings.st_form3_lang_chb_clear, 12, 360, 280, 24);
            pr_add(this, btn_import, frm_settings.st_form3_lang_btn_import, 308, 386, 100, 23);
            // One radio per group is checked up front, so every group always has exactly one
            // choice when the import flags are read.
            chb_name_skip.Checked = true;
            chb_merge.Checked = true;
            chb_link_skip.Checked = true;

            ImageList il_folders = new ImageList();
            il_folders.ColorDepth = ColorDepth.Depth32Bit;
            // Index 0 here is image 0 of the bookmark tree's list. Copied nodes keep ImageIndex 0,
            // so they show the same icon as in the source tree.
            il_folders.Images.Add(frm_settings.trv_bookmarks.ImageList.Images[0]);
            il_folders.Images.Add(frm_settings.im_iroot);
            trv_folders.ImageList = il_folders;
            trv_folders.HideSelection = false;
            // The root is not a copy of any bookmark node. It uses image 1 (im_iroot) and an empty
            // Tag, which the import click treats as the top level.
            TreeNode tn_root = new TreeNode(frm_settings.st_form3_lang_label_bookmarks) { ImageIndex = 1, SelectedImageIndex = 1, Tag = "" };
            trv_folders.Nodes.Add(tn_root);
            pr_add_folders(frm_settings.trv_bookmarks.Nodes, tn_root.Nodes);
            tn_root.Expand();
            trv_folders.SelectedNode = tn_root;

            btn_browse.Click += new EventHandler(btn_browse_Click);
            btn_import.Click += new EventHandler(btn_import_Click);
            chb_clear.CheckedChanged += new EventHandler(chb_clear_CheckedChanged);
        }

        /// <summary>
        /// Coordinates are relative to par_parent, so radio buttons placed in a group box are
        /// measured from that box's corner, not the form's.
        /// </summary>
        private void pr_add(Control par_parent, Control par_ctrl, string par_text, int par_x, int par_y, int par_width, int par_height) {
            par_ctrl.Text = par_text;
            par_ctrl.Location = new Point(par_x, par_y);
            par_ctrl.Size = new Size(par_width, par_height);
            par_parent.Controls.Add(par_ctrl);
        }

        /// <summary>
        /// This is a depth-first copy that keeps only nodes whose ImageIndex is 0. A node with any
        /// other index is skipped together with its whole subtree. For example, folder A holding
        /// link L and folder B yields A with the single child B.
        /// </summary>
        private void pr_add_folders(TreeNodeCollection par_from, TreeNodeCollection par_to) {
            foreach (TreeNode tn in par_from) {
                if (tn.ImageIndex != 0) { continue; }
                TreeNode tn_folder = new TreeNode(tn.Text) { ImageIndex = 0, SelectedImageIndex = 0, Tag = tn.Tag };
                par_to.Add(tn_folder);
                pr_add_folders(tn.Nodes, tn_folder.Nodes);
            }
        }

        private void chb_clear_CheckedChanged(object sender, EventArgs e) {
            // a cleared list has no folders to import into
            if (chb_clear.Checked) { trv_folders.SelectedNode = trv_folders.Nodes[0]; }
            // While Clear is checked, the tree is locked on the root. Unchecking re-enables it,
            // but the root stays selected until the user picks again.
            trv_folders.Enabled = !chb_clear.Checked;
        }

        private void btn_browse_Click(object sender, EventArgs e) {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = frm_settings.st_form3_lang_openfile;
            // The Filter string is "label|pattern" pairs: the first offers .htm and .html files,
            // and the second offers all files.
            ofd.Filter = frm_settings.st_form3_txtfillbl + "|*.htm;*.html|" + frm_settings.st_form3_txtallfil + "|*.*";
            if (ofd.ShowDialog(this) == DialogResult.OK) { tbx_file.Text = ofd.FileName; }
        }

        private void btn_import_Click(object sender, EventArgs e) {
            string st_file;
            // GetFullPath throws on an empty or malformed path. Mapping that to "" makes the next
            // check give the same warning as empty input. A relative path is resolved against the
            // current directory.
            try { st_file = Path.GetFullPath(tbx_file.Text.Trim()); }
            catch { st_file = ""; }
            if (tbx_file.Text.Trim() == "" || st_file == "") { pr_warn(frm_settings.st_form3_txtpthnot); return; }
            // The checks go from drive to folder to file, so the warning names the first missing
            // part. For example, a path on an absent drive Q: gets txtdrvnot, not txtfilnot.
            if (!Directory.Exists(Path.GetPathRoot(st_file))) { pr_warn(frm_settings.st_form3_txtdrvnot); return; }
            if (!Directory.Exists(Path.GetDirectoryName(st_file))) { pr_warn(frm_settings.st_form3_txtfldnot); return; }
            if (!File.Exists(st_file)) { pr_warn(frm_settings.st_form3_txtfilnot); return; }
            // The whole file is read into the settings form here. If the read throws, a warning is
            // shown and the dialog stays open.
            try { frm_settings.st_bookmarks = File.ReadAllText(st_file); }
            catch { pr_warn(frm_settings.st_form3_lang_fileerror); return; }

            // All choices are copied into settings fields before pr_import_bookmarks runs, because
            // that call takes no arguments.
            frm_settings.bl_form3_clear = chb_clear.Checked;
            frm_settings.bl_form3_name_skip = chb_name_skip.Checked;
            frm_settings.bl_form3_name_rename = chb_name_rename.Checked;
            frm_settings.bl_form3_merge = chb_merge.Checked;
            frm_settings.bl_form3_folder_rename = chb_folder_rename.Checked;
            frm_settings.bl_form3_link_skip = chb_link_skip.Checked;
            TreeNode tn_folder = trv_folders.SelectedNode;
            // No selection or the root selected means the top level, sent as an empty tag and
            // name. Otherwise the copied node's Tag and text identify the target folder.
            if (tn_folder == null || tn_folder.Parent == null) {
                frm_settings.st_form3_ftag = "";
                frm_settings.st_form3_fname = "";
            }
            else {
                frm_settings.st_form3_ftag = tn_folder.Tag.ToString();
                frm_settings.st_form3_fname = tn_folder.Text;
            }
            // On false the dialog stays open with the report still "CANCEL", so the user can
            // change choices and try again.
            if (!frm_settings.pr_import_bookmarks()) { return; }
            frm_settings.st_form3_report = "OK";
            Close();
        }

        /// <summary>
        /// Every validation warning uses an OK-only box with the localized caption. The returned
        /// button name is ignored.
        /// </summary>
        private void pr_warn(string par_text) {
            mboxwarn_ok.ShowBox(par_text, frm_settings.st_form3_lang_textwarning);
        }
    }
}
