/*
 * Builds and edits a bookmark tree in a settings window, handles user login and user creation, and
 * relabels the form's controls for the current language. Stored elements are turned into TreeNodes
 * by pr_set_nextlevel and fn_get_element, and each node's Tag holds its index, link and browser,
 * read back through frm_main.fn_get_data_from_tag. Folders are recognised by an empty link, shown
 * as ImageIndex 0. After a bookmark is added or modified, pr_make_elements runs and
 * fn_compare_tree compares frm_main._teledit with frm_main._tel to decide whether saving is
 * enabled. Login state in frm_main._activeuser, where null or index 0 means nobody is logged in,
 * decides through pr_disable_tbps and pr_enable_tbps which tab pages can be used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DranoLixMain;

namespace CymeTro
{
    public partial class settings : Form 
    {
        #region general

        /// <summary>
        /// Recursively fills par_node with its children. Siblings form a chain: the first child of
        /// a folder has pointer 0, and each later sibling's pointer equals the previous sibling's
        /// index. The loop follows that chain until fn_get_element finds no element, and it
        /// descends into every child whose link is empty.
        /// </summary>
        public void pr_set_nextlevel(TreeNode par_node)
        {
            // The parent's own index is the folder number its children carry.
            int ll_folder = frm_main.fn_get_index_from_tag(par_node.Tag.ToString());
            int ll_point = 0;
            TreeNode ltn_node;
            ltn_node = fn_get_element(ll_folder, ll_point);
            while (ltn_node != null)
            {
                par_node.Nodes.Add(ltn_node);
                // An empty link marks a folder, so its contents are loaded before moving on to the
                // next sibling.
                if (frm_main.fn_get_data_from_tag(ltn_node.Tag.ToString())[1] == "")
                {
                    pr_set_nextlevel(ltn_node);
                }
                // The next sibling is the element whose pointer is this node's index.
                ll_point = frm_main.fn_get_index_from_tag(ltn_node.Tag.ToString());
                ltn_node = fn_get_element(ll_folder, ll_point);
            }
        }

        /// <summary>
        /// Scans frm_main._tel for the first element with both the given folder and pointer, and
        /// returns a new node for it, or null if none matches. Folders get image 0, and links get
        /// an icon looked up from their link.
        /// </summary>
        public TreeNode fn_get_element(int par_folder, int par_pointer)
        {
            TreeNode ltn_node = new TreeNode();
            foreach (treeelement lte in frm_main._tel.items)
            {
                if (lte.folder == par_folder & lte.pointer == par_pointer)
                {
                    ltn_node.Text = lte.text;
                    if (lte.link == "")
                    {
                        ltn_node.ImageIndex = 0;
                    }
                    else
                    {
                        ltn_node.ImageIndex = frm_main.fn_get_icon_from_list(lte.link, false, null);
                    }
                    ltn_node.SelectedImageIndex = ltn_node.ImageIndex;
                    // The tag packs index, link and browser so later code can read them back
                    // without the element list.
                    ltn_node.Tag = fn_build_tag(lte.index, lte.link, lte.browser);
                    return ltn_node;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the index stored at position par_level of a '|' separated path, or -1 when the
        /// level is beyond the path. The highest valid level is the part count minus 2. For "3|7|"
        /// the split gives 3 parts, so levels 0 and 1 return 3 and 7, and level 2 returns -1.
        /// </summary>
        public int fn_get_index_by_level(String par_treepath, int par_level)
        {
            if (par_treepath.Split('|').Length - 2 < par_level)
                return -1;
            return Convert.ToInt32(par_treepath.Split('|')[par_level]);
        }

        /// <summary>
        /// True when par_level is the highest valid level, using the same count as
        /// fn_get_index_by_level. For "3|7|" that is level 1.
        /// </summary>
        public bool fn_check_last_level(String par_treepath, int par_level)
        {
            if (par_treepath.Split('|').Length - 2 == par_level)
                return true;
            return false;
        }

        /// <summary>
        /// Decides whether two element lists hold the same bookmarks regardless of order. In
        /// no-database mode they are always reported equal, so callers keep the save button
        /// disabled.
        /// </summary>
        public bool fn_compare_tree(treeelements par_tree1, treeelements par_tree2)
        {
            if (frm_main.bl_no_db)
                return true;
            Boolean lb_tree1 = false;
            Boolean lb_tree2 = false;
            if (par_tree1 == null || par_tree1.items == null || par_tree1.items.Count == 0)
                lb_tree1 = true;
            if (par_tree2 == null || par_tree2.items == null || par_tree2.items.Count == 0)
                lb_tree2 = true;
            // Two empty or missing lists count as equal. If only one is empty, they differ.
            if (lb_tree1 & lb_tree2)
                return true;
            else if (lb_tree1 | lb_tree2)
                return false;
            if (par_tree1.items.Count != par_tree2.items.Count)
                return false;
            if (par_tree1.userindex != par_tree2.userindex)
                return false;
            // The sorted ListBoxes serve only as sorters. Each element becomes one newline-joined
            // string of all six fields, and both sorted lists are then compared entry by entry.
            // Equal counts are already checked above, so the indexes line up.
            ListBox llb_tree1 = new ListBox();
            llb_tree1.Sorted = true;
            ListBox llb_tree2 = new ListBox();
            llb_tree2.Sorted = true;
            foreach (treeelement ae in par_tree1.items)
            {
                llb_tree1.Items.Add(ae.browser + "\n" + ae.link + "\n" + ae.index.ToString() + "\n" + ae.folder.ToString() +
                    "\n" + ae.pointer.ToString() + "\n" + ae.text);
            }
            foreach (treeelement ae in par_tree2.items)
            {
                llb_tree2.Items.Add(ae.browser + "\n" + ae.link + "\n" + ae.index.ToString() + "\n" + ae.folder.ToString() +
                "\n" + ae.pointer.ToString() + "\n" + ae.text);
            }
            for (int i = 0; i < llb_tree1.Items.Count; i++)
            {
                if (llb_tree1.Items[i].ToString() != llb_tree2.Items[i].ToString())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Walks the subtree and recomputes the icon of every non-folder node from its link,
        /// descending into folders (image 0). SelectedImageIndex is left as it is.
        /// </summary>
        public void pr_load_icons_to_treenodes(TreeNode par_tn)
        {
            String st_link;
            foreach (TreeNode ltn in par_tn.Nodes)
            {
                if (ltn.ImageIndex == 0)
                {
                    pr_load_icons_to_treenodes(ltn);
                }
                else
                {
                    st_link = frm_main.fn_get_data_from_tag(ltn.Tag.ToString())[1];
                    ltn.ImageIndex = frm_main.fn_get_icon_from_list(st_link, false, null);
                }
            }
        }

        #endregion
        #region form

        private void pbx_logo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example");
        }

        /// <summary>
        /// The elements are rebuilt from the tree before the icons are saved, and bl_close is set
        /// before Close is called.
        /// </summary>
        private void btn_save_Click(object sender, EventArgs e)
        {
            frm_main.st_settings = "OK";
            pr_make_elements();
            frm_main.pr_save_icons();
            bl_close = true;
            Close();
        }

        #endregion
        #region new_user

        private void input_TextChanged(object sender, EventArgs e)
        {
            pr_check_new_data();
        }

        /// <summary>
        /// Trims the name and lowercases the email before sending, so the values sent are the
        /// values shown. On success it may log the new user in, then sends the user's options in a
        /// second request.
        /// </summary>
        private void btn_create_user_Click(object sender, EventArgs e)
        {
            tbx_new_user.Text = tbx_new_user.Text.Trim();
            tbx_new_email.Text = tbx_new_email.Text.ToLower().Trim();
            String st_text;
            try
            {
                st_text = frm_main.fn_webrequest("usercreate.php?par1=" +
                    frm_main.fn_text2ascii(tbx_new_user.Text) + "&par2=" +
                    frm_main.fn_text2ascii(tbx_new_passw_1.Text) + "&par3=" +
                    frm_main.fn_text2ascii(tbx_new_email.Text) + "&par4=" +
                    frm_main.fn_text2ascii(cbx_new_language.Text), true);
                if (frm_main.fn_check_timeout(st_text))
                {
                    tbx_new_user.Focus();
                }
            }
            catch
            {
                // A failed request leaves a text that contains neither marker below, so it ends in
                // the database error message.
                st_text = "Fejl i DB";
            }
            String ls_indx = "";
            String ls_show;
            if (st_text.IndexOf("NYOPRETTELSE OK") != -1)
            {
                // The new user's index starts 19 characters after the start of the marker, 4 past
                // its end, and runs up to the next ")".
                int li_index = st_text.IndexOf("NYOPRETTELSE OK") + 19;
                int li_length = st_text.IndexOf(")", li_index) - li_index;
                ls_indx = st_text.Substring(li_index, li_length);
            }
            else
            {
                if (st_text.IndexOf("NYOPRETTELSE FINDES") != -1)
                    mboxwarn_ok.ShowBox(frm_main.fn_get_control_text("txtuserexist").Replace("¤",
                        tbx_new_user.Text), frm_main.st_typeinfo);
                else
                    mboxwarn_ok.ShowBox(frm_main.fn_get_control_text("txtdberror"), frm_main.st_typewarn);
                tbx_new_user.Focus();
                return;
            }
            ls_show = frm_main.fn_get_control_text("txtusercreate").Replace("¤", tbx_new_user.Text);
            // When nobody is logged in, the new account is logged in at once by filling the login
            // fields and calling pr_login.
            if (frm_main._activeuser == null || frm_main._activeuser.index == 0)
            {
                cbx_user.Text = tbx_new_user.Text;
                tbx_passw.Text = tbx_new_passw_1.Text;
                pr_login();
            }
            // Sends the new index with the first password and the two checkbox options. Failures
            // here are ignored and do not stop the success message.
            try
            {
                st_text = frm_main.fn_webrequest("userchangewbm.php?par1=" + ls_indx +
                    "&par2=&par3=" +
                    frm_main.fn_text2ascii(tbx_new_passw_1.Text) + "&par4=" +
                    frm_main.fn_bool2txt(chb_showlink.Checked) + "&par5=" +
                    frm_main.fn_bool2txt(chb_openallintabs.Checked), false);
            }
            catch
            {
            }
            tbx_new_user.Text = "";
            tbx_new_email.Text = "";
            tbx_new_passw_1.Text = "";
            tbx_new_passw_2.Text = "";
            mboxinfo.ShowBox(ls_show, frm_main.st_typeinfo);
        }

        /// <summary>
        /// Enables the create button only when the name is non-blank, the password is non-empty and
        /// typed identically twice, the email passes fn_check_email and a language is chosen. Any
        /// failing check leaves the button disabled.
        /// </summary>
        public void pr_check_new_data()
        {
            btn_create_user.Enabled = false;
            if (tbx_new_user.Text.Trim().Length <= 0)
                return;
            if (tbx_new_passw_1.Text.Length <= 0)
                return;
            if (tbx_new_passw_1.Text != tbx_new_passw_2.Text)
                return;
            if (fn_check_email(tbx_new_email.Text) == false)
                return;
            if (cbx_new_language.Text == "")
                return;
            btn_create_user.Enabled = true;
        }

        public bool fn_check_email(String par_email)
        {
            Regex re = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
                        @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))" +
                        @"([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
            if (re.IsMatch(par_email) == true)
                return true;
            return false;
        }

        #endregion
        #region organize

        /// <summary>
        /// Matches the typed name case-insensitively against known users. If several match, the
        /// last one is used, and an unknown name gives a new user with index 0. The saved password
        /// is kept before it is overwritten so the offline check below can use it.
        /// </summary>
        public void pr_login()
        {
            cbx_user.Text = cbx_user.Text.Trim();
            String st_name = cbx_user.Text;
            user l_user = new user();
            foreach (user lu in frm_main._users.items)
            {
                if (lu.name.ToUpper() == st_name.ToUpper())
                {
                    // A clone is used so the flags and password set below are applied to this user
                    // object rather than to the list entry.
                    l_user = lu.Clone();
                }
            }
            l_user.autologin = chb_auto_login.Checked;
            l_user.savepassword = chb_save_passw.Checked;
            String st_passw_saved = l_user.password;
            if (l_user.index == 0)
            {
                l_user.name = st_name;
            }
            l_user.password = tbx_passw.Text;
            frm_main.pr_login(l_user, chb_save_user.Checked);
            // In no-database mode frm_main.pr_login does not set an active user here, so this
            // branch accepts a known user whose typed password equals the saved one, and loads
            // that user's bookmarks and language directly.
            if (frm_main._activeuser == null || frm_main._activeuser.index == 0)
            {
                if (frm_main.bl_no_db)
                {
                    if (l_user.index != 0 && tbx_passw.Text == st_passw_saved)
                    {
                        frm_main._activeuser = l_user;
                        frm_main.pr_load_bookmarks(l_user.index);
                        // The edit list starts as the loaded list, so fn_compare_tree finds no
                        // change until the tree is edited.
                        frm_main._teledit = frm_main._tel;
                        frm_main.pr_make_menu();
                        frm_main.pr_changeusers();
                        btn_logout.Enabled = true;
                        frm_main.pr_set_curr_language(frm_main._activeuser.language);
                        frm_main.pr_set_language();
                    }
                    else
                    {
                        mboxwarn_ok.ShowBox(frm_main.fn_get_control_text("txtinvpass"), frm_main.st_typewarn);
                        return;
                    }
                }
            }
            // Stops on a failed login. Past this point an active user with a non-zero index is
            // guaranteed.
            if (frm_main._activeuser == null || frm_main._activeuser.index == 0)
                return;
            pr_set_language();
            cbx_user.Text = frm_main._activeuser.name;
            frm_main._teledit.userindex = frm_main._activeuser.index;
            // Without a database the bookmark and account pages stay locked even after login.
            if (frm_main.bl_no_db)
                pr_disable_tbps();
            else
                pr_enable_tbps();
            pr_make_treeview();
        }

        /// <summary>
        /// Locks the bookmark and account pages and sets the login controls to match the login
        /// state. When nobody is logged in, the login fields are editable and empty. When a user is
        /// logged in, they show that user's saved settings and only logout is available.
        /// </summary>
        public void pr_disable_tbps()
        {
            // all buttons on user bookmarks are disabled
            foreach (Control lc in tbp_organize.Controls)
            {
                lc.Enabled = false;
            }
            tbx_description.Text = "";
            tbx_link.Text = "";
            lbl_folder.Text = "";
            lbl_selected_browser.Text = "";
            trv_bookmarks.Nodes.Clear();
            // all user data on user bookmarks are disabled and cleared
            cbx_user.Enabled = (frm_main._activeuser == null || frm_main._activeuser.index == 0);
            tbx_passw.Enabled = (frm_main._activeuser == null || frm_main._activeuser.index == 0);
            chb_save_user.Enabled = (frm_main._activeuser == null || frm_main._activeuser.index == 0);
            chb_save_passw.Enabled = (frm_main._activeuser == null || frm_main._activeuser.index == 0);
            chb_auto_login.Enabled = (frm_main._activeuser == null || frm_main._activeuser.index == 0);
            btn_logout.Enabled = (frm_main._activeuser != null && frm_main._activeuser.index != 0);
            // Login is possible only when both name and password are filled and nobody is logged
            // in. The non-short-circuit | evaluates all three conditions.
            if (cbx_user.Text == "" | tbx_passw.Text == "" |
                (frm_main._activeuser != null && frm_main._activeuser.index != 0))
                btn_login.Enabled = false;
            else
                btn_login.Enabled = true;
            if (frm_main._activeuser == null)
            {
                cbx_user.Text = "";
                tbx_passw.Text = "";
                chb_auto_login.Checked = false;
                chb_save_passw.Checked = false;
                chb_save_user.Checked = false;
                this.ActiveControl = cbx_user;
            }
            else
            {
                // Name matching here is case-sensitive, unlike pr_login. The stored password is
                // shown only if the user chose to save it.
                foreach (user lu in frm_main._users.items)
                {
                    if (frm_main._activeuser.name == lu.name)
                    {
                        cbx_user.Text = frm_main._activeuser.name;
                        chb_save_user.Checked = true;
                        chb_save_passw.Checked = lu.savepassword;
                        chb_auto_login.Checked = lu.autologin;
                        if (lu.savepassword == true)
                        {
                            tbx_passw.Text = lu.password;
                        }
                        break;
                    }
                }
                this.ActiveControl = btn_logout;
            }
            // all user setting on user bookmarks are disabled and cleared
            foreach (Control lc in tbp_user_data.Controls)
            {
                lc.Enabled = false;
            }
            pr_set_image(null, null);
            tbx_corr_user.Text = "";
            tbx_corr_email.Text = "";
            tbx_corr_passw_1.Text = "";
            tbx_corr_passw_2.Text = "";
            cbx_language.SelectedIndex = cbx_gen_language.SelectedIndex;
            // all user setting on new user are disabled and cleared
            if (frm_main.bl_no_db)
            {
                foreach (Control lc in tbp_new_user.Controls)
                {
                    lc.Enabled = false;
                }
                tbx_forgot_pass_email.Enabled = false;
                btn_forgot_passw.Enabled = false;
            }
            else
            {
                btn_import_bookmarks.Enabled = false;
                tbx_forgot_pass_email.Enabled = true;
            }
        }

        /// <summary>
        /// Unlocks the pages for a logged-in user and requires frm_main._activeuser to be non-null,
        /// since its email, password and language fill the account fields. The add, modify, delete
        /// and save buttons start disabled even though their page is enabled.
        /// </summary>
        public void pr_enable_tbps()
        {
            // all user data on user bookmarks are disabled
            cbx_user.Enabled = false;
            tbx_passw.Enabled = false;
            chb_save_user.Enabled = false;
            chb_save_passw.Enabled = false;
            chb_auto_login.Enabled = false;
            btn_logout.Enabled = true;
            btn_login.Enabled = false;
            // all buttons on user bookmarks are enabled
            foreach (Control lc in tbp_organize.Controls)
            {
                lc.Enabled = true;
            }
            btn_add.Enabled = false;
            btn_modify.Enabled = false;
            btn_delete_l.Enabled = false;
            btn_delete_f.Enabled = false;
            btn_save.Enabled = false;
            // all user setting on user bookmarks are enabled and filled
            foreach (Control lc in tbp_user_data.Controls)
            {
                lc.Enabled = true;
            }
            tbx_corr_user.Text = cbx_user.Text;
            tbx_corr_email.Text = frm_main._activeuser.email;
            tbx_corr_passw_1.Text = frm_main._activeuser.password;
            tbx_corr_passw_2.Text = frm_main._activeuser.password;
            cbx_language.SelectedItem = frm_main._activeuser.language;
            // all user setting on new user are enabled
            foreach (Control lc in tbp_new_user.Controls)
            {
                lc.Enabled = true;
            }
            btn_create_user.Enabled = false;
            tbx_forgot_pass_email.Enabled = true;
            btn_import_bookmarks.Enabled = true;
        }

        /// <summary>
        /// Either hides all five eye icons or shows each one with the image that matches whether
        /// its password box is enabled.
        /// </summary>
        public void pr_set_eye(bool par_showeye)
        {
            if (par_showeye == false)
            {
                pbx_eye_con.Visible = false;
                pbx_eye_mod_a.Visible = false;
                pbx_eye_mod_b.Visible = false;
                pbx_eye_new_a.Visible = false;
                pbx_eye_new_b.Visible = false;
                return;
            }
            pbx_eye_con.Image = fn_set_eye_image(tbx_passw.Enabled);
            pbx_eye_mod_a.Image = fn_set_eye_image(tbx_corr_passw_1.Enabled);
            pbx_eye_mod_b.Image = fn_set_eye_image(tbx_corr_passw_2.Enabled);
            pbx_eye_new_a.Image = fn_set_eye_image(tbx_new_passw_1.Enabled);
            pbx_eye_new_b.Image = fn_set_eye_image(tbx_new_passw_2.Enabled);
            pbx_eye_con.Visible = true;
            pbx_eye_mod_a.Visible = true;
            pbx_eye_mod_b.Visible = true;
            pbx_eye_new_a.Visible = true;
            pbx_eye_new_b.Visible = true;
        }

        public Image fn_set_eye_image(bool par_enabled)
        {
            if (par_enabled)
                return frm_main.im_eyeenable;
            else
                return frm_main.im_eyedisable;
        }

        #endregion
        #region language

        /// <summary>
        /// Does nothing until a language list is loaded. The default-browser item in the browser
        /// list (image 0) is renamed to the localized label, and the selected-browser label is
        /// renamed too if it showed that item. This keeps the comparison in btn_add_Click and
        /// btn_modify_Click against the localized label working after a language change.
        /// </summary>
        public void pr_set_language()
        {
            if (frm_main._currlanguages == null || frm_main._currlanguages.items.Count == 0)
                return;
            foreach (ListViewItem llvi in lvi_browserlist.Items)
            {
                if (llvi.ImageIndex == 0)
                {
                    if (llvi.Text == lbl_selected_browser.Text)
                    {
                        lbl_selected_browser.Text =
                            frm_main.fn_get_control_text("lbl_selected_browser");
                    }
                    llvi.Text = frm_main.fn_get_control_text("lbl_selected_browser");
                }
            }
            foreach (Control lo in this.Controls)
            {
                pr_text_control(lo);
            }
            // dialog
            st_form3_lang_form3 = frm_main.fn_get_control_text("form3");
            st_form3_lang_label_bookmarks = frm_main.fn_get_control_text("label_bookmarks");
            st_form3_lang_gb_bexist = frm_main.fn_get_control_text("gb_bexist");
            st_form3_lang_gb_fexist = frm_main.fn_get_control_text("gb_fexist");
            st_form3_lang_gb_lexist = frm_main.fn_get_control_text("gb_lexist");
            st_form3_lang_chb_clear = frm_main.fn_get_control_text("chb_clear");
            st_form3_lang_chb_name_skip = frm_main.fn_get_control_text("chb_name_skip");
            st_form3_lang_chb_name_rename = frm_main.fn_get_control_text("chb_name_rename");
            st_form3_lang_chb_merge = frm_main.fn_get_control_text("chb_merge");
            st_form3_lang_chb_folder_rename = frm_main.fn_get_control_text("chb_folder_rename");
            st_form3_lang_chb_link_skip = frm_main.fn_get_control_text("chb_link_skip");
            st_form3_lang_btn_import = frm_main.fn_get_control_text("btn_import");
            // files
            st_form3_lang_openfile = frm_main.fn_get_control_text("openbmfile");
            st_form3_lang_fileerror = frm_main.fn_get_control_text("bmfileerror");
            st_form3_lang_textwarning = frm_main.st_typewarn;
            st_form3_txtpthnot = frm_main.fn_get_control_text("txtpthnot");
            st_form3_txtfldnot = frm_main.fn_get_control_text("txtfldnot");
            st_form3_txtfilnot = frm_main.fn_get_control_text("txtfilnot");
            st_form3_txtdrvnot = frm_main.fn_get_control_text("txtdrvnot");
            st_form3_txtfillbl = frm_main.fn_get_control_text("txtfillbl");
            st_form3_txtallfil = frm_main.fn_get_control_text("txtallfil");
        }

        /// <summary>
        /// Replaces a control's caption with the text looked up by its Name, but only when it
        /// already has a caption and is not a text box or combo box, so user input is left alone.
        /// Children of tbp_about are not visited, though the page itself is relabeled.
        /// </summary>
        public void pr_text_control(Control par_ctrl)
        {
            if (par_ctrl.Text != null && par_ctrl.Text != "" &&
                par_ctrl is TextBox == false && par_ctrl is ComboBox == false)
            {
                par_ctrl.Text = frm_main.fn_get_control_text(par_ctrl.Name);
            }
            if (par_ctrl.Name != "tbp_about")
            {
                foreach (Control lc in par_ctrl.Controls)
                {
                    pr_text_control(lc);
                }
            }
        }

        #endregion
        #region bookmark

        /// <summary>
        /// Depth-first search over the stored top-level nodes in li_treenodes. It returns the first
        /// node whose tag string equals par_tag, or null.
        /// </summary>
        public TreeNode fn_get_node_from_tag(String par_tag)
        {
            TreeNode ltn_node;
            foreach (TreeNode ltn in li_treenodes)
            {
                if (ltn.Tag.ToString() == par_tag)
                {
                    return ltn;
                }
                ltn_node = fn_search_tree_tag(ltn, par_tag);
                if (ltn_node != null)
                    return ltn_node;
            }
            return null;
        }

        public TreeNode fn_search_tree_tag(TreeNode par_node, String par_tag)
        {
            TreeNode ltn_node;
            foreach (TreeNode ltn in par_node.Nodes)
            {
                if (ltn.Tag.ToString() == par_tag)
                {
                    return ltn;
                }
                ltn_node = fn_search_tree_tag(ltn, par_tag);
                if (ltn_node != null)
                    return ltn_node;
            }
            return null;
        }

        /// <summary>
        /// Looks for a folder (image 0) with the exact name among the direct children of par_node,
        /// or among par_treenodes when par_node is null. Deeper levels are not searched.
        /// </summary>
        public TreeNode fn_get_node_from_name(TreeNode par_node, List<TreeNode> par_treenodes, String par_name)
        {
            if (par_node == null)
            {
                foreach (TreeNode ltn in par_treenodes)
                {
                    if (ltn.Text == par_name & ltn.ImageIndex == 0)
                    {
                        return ltn;
                    }
                }
            }
            else
            {
                foreach (TreeNode ltn in par_node.Nodes)
                {
                    if (ltn.Text == par_name & ltn.ImageIndex == 0)
                    {
                        return ltn;
                    }
                }
            }
            return null;
        }

       public String[] fn_check_link_exists(String par_link, bool par_treeview)
        {
            return fn_check_link_exists(par_link, false, par_treeview);
        }

        /// <summary>
        /// Returns {folder name, node name} for the first node with the given link. An empty second
        /// entry means no match, and an empty first entry means the match is at the top level. An
        /// empty edit list returns no match even if nodes exist.
        /// </summary>
        public String[] fn_check_link_exists(String par_link, bool par_skip_selected, bool par_treeview)
        {
            String[] sta_return = { "", "" };
            if (frm_main._teledit == null || frm_main._teledit.items == null || frm_main._teledit.items.Count == 0)
            {
                return sta_return;
            }
            // Tree-view mode searches the visible tree and, when par_skip_selected is set, ignores
            // the selected node itself. A top-level match that is skipped is still searched
            // beneath.
            if (par_treeview)
            {
                foreach (TreeNode ltn in trv_bookmarks.Nodes)
                {
                    if (frm_main.fn_get_data_from_tag(ltn.Tag.ToString())[1] == par_link)
                    {
                        if (trv_bookmarks.SelectedNode == null ||
                            ltn != trv_bookmarks.SelectedNode || par_skip_selected == false)
                        {
                            sta_return[0] = "";
                            sta_return[1] = ltn.Text;
                            return sta_return;
                        }
                    }
                    // search in current folder and next level
                    sta_return = fn_search_tree(ltn, par_link, par_skip_selected, par_treeview);
                    if (sta_return[1] != "")
                        return sta_return;
                }
            }
            else
            {
                // The stored-node mode never skips a match.
                foreach (TreeNode ltn in li_treenodes)
                {
                    if (frm_main.fn_get_data_from_tag(ltn.Tag.ToString())[1] == par_link)
                    {
                        sta_return[0] = "";
                        sta_return[1] = ltn.Text;
                        return sta_return;
                    }
                    sta_return = fn_search_tree(ltn, par_link, par_skip_selected, par_treeview);
                    if (sta_return[1] != "")
                        return sta_return;
                }
            }
            return sta_return;
        }

        /// <summary>
        /// Recursive part of fn_check_link_exists. A match reports its direct parent's text as the
        /// folder. The selected node is skipped only in tree-view mode with par_skip_selected set.
        /// </summary>
        public String[] fn_search_tree(TreeNode par_node, String par_link, bool par_skip_selected, bool par_treeview)
        {
            String[] sta_return = { "", "" };
            foreach (TreeNode ltn in par_node.Nodes)
            {
                if (frm_main.fn_get_data_from_tag(ltn.Tag.ToString())[1] == par_link)
                {
                    if (trv_bookmarks.SelectedNode == null || ltn !=
                        trv_bookmarks.SelectedNode || par_skip_selected == false || par_treeview == false)
                    {
                        sta_return[0] = par_node.Text;
                        sta_return[1] = ltn.Text;
                        return sta_return;
                    }
                }
                // search in next level
                sta_return = fn_search_tree(ltn, par_link, par_skip_selected, par_treeview);
                if (sta_return[1] != "")
                    return sta_return;
            }
            return sta_return;
        }

        #endregion
        #region settings

        private void chb_topmost_CheckedChanged(object sender, EventArgs e)
        {
            frm_main._controledit.ontop = chb_topmost.Checked;
        }

        private void chb_show_eye_CheckedChanged(object sender, EventArgs e)
        {
            frm_main._controledit.showeye = chb_show_eye.Checked;
            pr_set_eye(frm_main._controledit.showeye);
        }

        /// <summary>
        /// Only applies for a logged-in user. The same checkbox also switches the main window's
        /// menu tooltips.
        /// </summary>
        private void chb_showlink_CheckedChanged(object sender, EventArgs e)
        {
            if (frm_main._activeuser == null || frm_main._activeuser.index == 0)
                return;
            frm_main._activeuser.showlink = chb_showlink.Checked;
            frm_main.tt_menuitems.Active = chb_showlink.Checked;
        }

        private void chb_openallintabs_CheckedChanged(object sender, EventArgs e)
        {
            if (frm_main._activeuser == null || frm_main._activeuser.index == 0)
                return;
            frm_main._activeuser.openalloption = chb_openallintabs.Checked;
        }

        #endregion
        #region bookmarks general

        /// <summary>
        /// A left click selects the node under the cursor, also trying one pixel to each side. A
        /// second click on the same node after the system double-click time has passed starts label
        /// editing, so a quick double click does not rename. Link details and the browser image are
        /// then loaded into the edit fields.
        /// </summary>
        private void trv_bookmarks_MouseDown(object sender, MouseEventArgs e)
        {
            List<String> lsta_data = new List<String>();
            if (e.Button == MouseButtons.Left)
            {
                // if not directly on the item
                trv_bookmarks.SelectedNode = trv_bookmarks.GetNodeAt(e.X, e.Y);
                if (trv_bookmarks.SelectedNode == null)
                {
                    // on the right
                    trv_bookmarks.SelectedNode = trv_bookmarks.GetNodeAt(e.X + 1, e.Y);
                    // on the left
                    if (trv_bookmarks.SelectedNode == null)
                    {
                        trv_bookmarks.SelectedNode = trv_bookmarks.GetNodeAt(e.X - 1, e.Y);
                    }
                }
                // and if nothing is selected
                if (trv_bookmarks.SelectedNode == null)
                {
                    tn_clicknode = null;
                    // The edit deadline is pushed far into the future so no later click counts as
                    // a slow second click.
                    dt_edit = DateTime.Now.AddYears(100);
                    lbl_folder.Text = "";
                    trv_bookmarks.LabelEdit = false;
                    bl_first = true;
                }
                else
                {
                    if (trv_bookmarks.SelectedNode != tn_clicknode)
                    {
                        tn_clicknode = trv_bookmarks.SelectedNode;
                        // The first click on a node only arms the deadline for renaming.
                        dt_edit = DateTime.Now.AddMilliseconds(SystemInformation.DoubleClickTime);
                    }
                    else if (DateTime.Now > dt_edit)
                    {
                        trv_bookmarks.LabelEdit = true;
                        trv_bookmarks.SelectedNode.BeginEdit();
                    }
                    if (trv_bookmarks.SelectedNode.ImageIndex == 0)
                    {
                        // a folder is selected
                        lbl_folder.Text = trv_bookmarks.SelectedNode.Text;
                    }
                    else
                    {
                        // a link is selected	
                        if (trv_bookmarks.SelectedNode.Parent == null)
                        {
                            lbl_folder.Text = "";
                        }
                        else
                        {
                            lbl_folder.Text = trv_bookmarks.SelectedNode.Parent.Text;
                        }
                        lsta_data = frm_main.fn_get_data_from_tag(trv_bookmarks.SelectedNode.Tag.ToString());
						tbx_description.Text = trv_bookmarks.SelectedNode.Text;
						tbx_link.Text = lsta_data[1];
                        // "STANDARD" means no specific browser, shown with the first image and the
                        // localized default label. Otherwise the browser list item with the same
                        // text supplies the image. If no item matches, the previous image stays.
                        if (lsta_data[2] == "STANDARD")
                        {
                            pr_set_image(frm_main.il_browserimages.Images[0], frm_main.im_brbck);
                            lbl_selected_browser.Text = frm_main.fn_get_control_text("lbl_selected_browser");
                        }
                        else
                        {
                            for (int li = 0; li < lvi_browserlist.Items.Count; li++)
                            {
                                if (lvi_browserlist.Items[li].Text == lsta_data[2])
                                {
                                    pr_set_image(frm_main.il_browserimages.Images[lvi_browserlist.Items[li].ImageIndex],
                                        frm_main.im_brbck);
                                    lbl_selected_browser.Text = lvi_browserlist.Items[li].Text;
                                }
                            }
                        }
                    }
                }
                pr_check_bookm_buttons();
            }
        }

        /// <summary>
        /// The duplicate check runs over the whole visible tree, because the two-argument overload
        /// does not skip the selected node. The user must answer YES to add a duplicate. The
        /// placeholder ¤1 is the shortened link, ¤2 the existing name, ¤3 the new description, and
        /// in the folder variant ¤2 is the folder with the rest shifted by one.
        /// </summary>
        private void btn_add_Click(object sender, EventArgs e)
        {
            tbx_link.Text = tbx_link.Text.Trim();
            tbx_description.Text = tbx_description.Text.Trim();
            // check if link allready exist
            String[] lsta_exist = fn_check_link_exists(tbx_link.Text, true);
            if (lsta_exist[1] != "")
            {
                String ls_text = frm_main.fn_get_control_text("txtlinkexist").Replace("¤1",
                    fn_short(tbx_link.Text));
                ls_text = ls_text.Replace("¤2", lsta_exist[1]);
                ls_text = ls_text.Replace("¤3", tbx_description.Text);
                if (lsta_exist[0] != "")
                {
                    ls_text = frm_main.fn_get_control_text("txtlinkfolderex").Replace("¤1",
                        fn_short(tbx_link.Text));
                    ls_text = ls_text.Replace("¤2", lsta_exist[0]);
                    ls_text = ls_text.Replace("¤3", lsta_exist[1]);
                    ls_text = ls_text.Replace("¤4", tbx_description.Text);
                }
                if (mboxwarn_yn.ShowBox(ls_text, frm_main.st_typewarn) != "YES")
                {
                    return;
                }
            }
            TreeNode ltn = new TreeNode();
            ltn.Text = tbx_description.Text;
            ltn.ImageIndex = frm_main.fn_get_icon_from_list(tbx_link.Text, true, null);
            ltn.SelectedImageIndex = ltn.ImageIndex;
            // Stores "STANDARD" unless the label shows something other than the localized default
            // text.
            String ls_browser = "STANDARD";
            if (lbl_selected_browser.Text != frm_main.fn_get_control_text("lbl_selected_browser"))
                ls_browser = lbl_selected_browser.Text;
            ltn.Tag = fn_build_tag(fn_get_next_index(), tbx_link.Text,ls_browser);
            // if no node is selected
            if (trv_bookmarks.SelectedNode == null)
            {
                trv_bookmarks.Nodes.Add(ltn);
            }
            else
            {
                // if a folder is selected
                if (trv_bookmarks.SelectedNode.ImageIndex == 0)
                {
                    trv_bookmarks.SelectedNode.Nodes.Add(ltn);
                    trv_bookmarks.SelectedNode.Expand();
                }
                // none folder is selected
                else
                {
                    if (trv_bookmarks.SelectedNode.Parent == null)
                    {
                        trv_bookmarks.Nodes.Add(ltn);
                    }
                    else
                    {
                        trv_bookmarks.SelectedNode.Parent.Nodes.Add(ltn);
                    }
                }
            }
			
			tbx_description.Text = "";
			tbx_link.Text = "";
			lbl_folder.Text = "";
            pr_set_image(frm_main.il_browserimages.Images[0], frm_main.im_brbck);
            lbl_selected_browser.Text = frm_main.fn_get_control_text("lbl_selected_browser");
            pr_make_elements();
            // Save is enabled only when the edited list differs from the loaded one.
            btn_save.Enabled = !fn_compare_tree(frm_main._teledit, frm_main._tel);
            this.ActiveControl = tbx_description;
        }

        /// <summary>
        /// Assumes a node is selected, since its tag supplies the index that is kept. The duplicate
        /// check skips that node so its own link does not count. Only the icon and tag are rebuilt
        /// here.
        /// </summary>
        private void btn_modify_Click(object sender, EventArgs e)
        {
            tbx_link.Text = tbx_link.Text.Trim();
            tbx_description.Text = tbx_description.Text.Trim();
            // check if link allready exist with other node
            String[] lsta_exist = fn_check_link_exists(tbx_link.Text, true, true);
            if (lsta_exist[1] != "")
            {
                String ls_text = frm_main.fn_get_control_text("txtlinkexist2").Replace("¤1",
                    fn_short(tbx_link.Text));
                ls_text = ls_text.Replace("¤2", lsta_exist[1]);
                ls_text = ls_text.Replace("¤3", tbx_description.Text);
                if (lsta_exist[0] != "")
                {
                    ls_text = frm_main.fn_get_control_text("txtlinkfolderex2").Replace("¤1",
                        fn_short(tbx_link.Text));
                    ls_text = ls_text.Replace("¤2", lsta_exist[0]);
                    ls_text = ls_text.Replace("¤3", lsta_exist[1]);
                    ls_text = ls_text.Replace("¤4", tbx_description.Text);
                }
                if (mboxwarn_yn.ShowBox(ls_text, frm_main.st_typewarn) != "YES")
                {
                    return;
                }
            }
            Int32 ll_index = Convert.ToInt32(frm_main.fn_get_data_from_tag(trv_bookmarks.SelectedNode.Tag.ToString())[0]);
            trv_bookmarks.SelectedNode.ImageIndex = frm_main.fn_get_icon_from_list(tbx_link.Text, true, null);
            trv_bookmarks.SelectedNode.SelectedImageIndex = trv_bookmarks.SelectedNode.ImageIndex;
            String ls_browser = "STANDARD";
            if (lbl_selected_browser.Text != frm_main.fn_get_control_text("lbl_selected_browser"))
                ls_browser = lbl_selected_browser.Text;
            trv_bookmarks.SelectedNode.Tag = fn_build_tag(ll_index, tbx_link.Text,ls_browser);
            pr_check_bookm_buttons();
            pr_make_elements();
            btn_save.Enabled = !fn_compare_tree(frm_main._teledit, frm_main._tel);
            tbx_description.Text = "";
            tbx_link.Text = "";
            lbl_folder.Text = "";
            this.ActiveControl = tbx_description;
        }

        /// <summary>
        /// The flag is shared by both text boxes. If pr_onlyonespace sets the box's Text, the
        /// nested TextChanged returns at once instead of running again.
        /// </summary>
        private void tbx_description_TextChanged(object sender, EventArgs e)
        {
            if (bl_inside_call)
                return;
            bl_inside_call = true;
            pr_onlyonespace(tbx_description);
            pr_check_bookm_buttons();
            bl_inside_call = false;
        }

        /// <summary>
        /// Same guard as tbx_description_TextChanged, using the same shared flag.
        /// </summary>
        private void tbx_link_TextChanged(object sender, EventArgs e)
        {
            if (bl_inside_call)
                return;
            bl_inside_call = true;
            pr_onlyonespace(tbx_link);
            pr_check_bookm_buttons();
            bl_inside_call = false;
        }

        #endregion
    }
}
