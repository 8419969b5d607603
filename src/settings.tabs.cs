/*
 * Event handlers for the settings form's tabs. The login tab recovers passwords, logs users in and
 * out, and fills a user box from frm_main._users, remembering which options and password were set
 * by hand. The user-data tab sends profile changes to the server. The organize tab deletes
 * bookmarks and folders and builds a browser picker from a label, picture boxes and a list view.
 * That picker keeps its selected index as text in tbx_browser. Two shared flags stop handlers from
 * re-entering each other: bl_inside_call stops cascades, and bl_user_call marks fills that come
 * from a stored user.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace CymeTro
{
    public partial class settings : Form
    {
        #region FORGOT PASSW
        /// <summary>
        /// Sends the entered address and the general language to the recovery script. The message
        /// shown depends on which marker text the reply contains. Any exception replaces the reply
        /// with a text that has neither marker, so the database-error message appears. On success
        /// the email field is cleared and focus moves to the user box. Otherwise focus returns to
        /// the email field.
        /// </summary>
        void btn_forgot_passw_Click(object sender, EventArgs e)
        {
            string st_data = "";
            try
            {
                // Each value passes through fn_text2ascii before it is appended to the query
                // string.
                st_data = frm_main.fn_webrequest("userforgotpass.php?par1=" + frm_main.fn_text2ascii(tbx_forgot_pass_email.Text) + "&par2=" + frm_main.fn_text2ascii(cbx_gen_language.SelectedItem.ToString()), true);
                // The timeout check only moves focus here; the reply is still tested for markers
                // below.
                if (frm_main.fn_check_timeout(st_data))
                    cbx_user.Focus();
            }
            catch
            {
                st_data = "Fejl i DB";
            }
            if (st_data.IndexOf("MAIL SENT") != -1)
            {
                // The ¤ in the localized text is replaced by the email value that fn_get_result
                // extracts from the reply.
                DranoLixMain.mboxinfo.ShowBox(frm_main.fn_get_control_text("txtforgot").Replace("¤",fn_get_result(st_data, "email")), frm_main.st_typeinfo);
                tbx_forgot_pass_email.Text = "";
                cbx_user.Focus();
                return;
            }
            if (st_data.IndexOf("EMAIL FINDES IKKE") != -1)
            {
                DranoLixMain.mboxwarn_ok.ShowBox(frm_main.fn_get_control_text("txtemailnotex"), frm_main.st_typewarn);
            }
            else
            {
                DranoLixMain.mboxwarn_ok.ShowBox(frm_main.fn_get_control_text("txtdberror"), frm_main.st_typewarn);
            }
            tbx_forgot_pass_email.Focus();
        }
        #endregion

        #region LOGIN  
        /// <summary>
        /// A null active user after pr_login means the login failed and nothing else changes.
        /// Close() does not return, so when the form was opened only to log in, the lines below
        /// still run before it closes.
        /// </summary>
        void btn_login_Click(object sender, EventArgs e)
        {
            pr_login();
            if (frm_main._activeuser == null)
                return;
            if (frm_main.st_action_form2 == "LOGIN")
                Close();
            // The per-user options become editable only once someone is logged in, and they start
            // from that user's stored values.
            chb_openallintabs.Enabled = true;
            chb_showlink.Enabled = true;
            chb_openallintabs.Checked = frm_main._activeuser.openalloption;
            chb_showlink.Checked = frm_main._activeuser.showlink;
            btn_remove_user.Enabled = false;
            pr_load_users();
        }
        #endregion

        #region LOGOUT
        /// <summary>
        /// The element list is rebuilt first so the edited tree can be compared with the stored
        /// one. Any difference needs a YES in the warning box before the logout goes ahead.
        /// </summary>
        void btn_logout_Click(object sender, EventArgs e)
        {
            pr_make_elements();
            if (!fn_compare_tree(frm_main._teledit, frm_main._tel))
            {
                if (DranoLixMain.mboxwarn_yn.ShowBox(frm_main.fn_get_control_text("txtlogoutwarn"), frm_main.st_typewarn) != "YES")
                    return;
            }
            // bl_change is true only while frm_main.pr_logout runs.
            frm_main.bl_change = true;

            frm_main.pr_logout();
            frm_main.bl_change = false;
            chb_auto_login.Checked = false;
            chb_save_passw.Checked = false;
            chb_save_user.Checked = false;
            chb_openallintabs.Checked = false;
            chb_showlink.Checked = false;
            chb_openallintabs.Enabled = false;
            chb_showlink.Enabled = false;
            tbx_passw.Text = "";
            // The user name is kept in a local and written back after pr_disable_tbps. This way
            // the user box still shows the name that just logged out.
            string st_username = cbx_user.Text;
            pr_disable_tbps();
            cbx_user.Text = st_username;
            frm_main._teledit = null;
            frm_main.pr_changeusers();
            pr_check_bookm_buttons();

            // This match is case-sensitive, unlike the selection handlers below. A match restores
            // the remembered options and the saved password, and enables removal.
            foreach (user _user in frm_main._users.items)
            {
                if (cbx_user.Text == _user.name)
                {
                    chb_save_user.Checked = true;
                    chb_save_passw.Checked = _user.savepassword;
                    chb_auto_login.Checked = _user.autologin;
                    if (_user.savepassword)
                        tbx_passw.Text = _user.password;
                    btn_remove_user.Enabled = true;
                    break;
                }
            }
            ActiveControl = cbx_user;
        }
        #endregion

        #region TB GENERAL
        /// <summary>
        /// The recovery button is enabled only while fn_check_email accepts the text. The guard
        /// keeps nested TextChanged calls from re-running the check.
        /// </summary>
        void tbx_forgot_pass_email_TextChanged(object sender, EventArgs e)
        {
            if (bl_inside_call)
                return;
            bl_inside_call = true;
            if (fn_check_email(tbx_forgot_pass_email.Text))
                btn_forgot_passw.Enabled = true;
            else
                btn_forgot_passw.Enabled = false;
            bl_inside_call = false;
        }

        /// <summary>
        /// Shared TextChanged handler for the new-user fields, so the sender must be a TextBox.
        /// Create is enabled only if the name is non-blank, the email is valid, and both passwords
        /// match and are non-blank. Example: "abc" and "abc " differ, so the button stays disabled.
        /// </summary>
        void tbx_newusertab(object sender, EventArgs e)
        {
            if (bl_inside_call)
                return;
            bl_inside_call = true;
            bool bl_enable = true;
            TextBox tbx_sender = (TextBox)sender;
            pr_onlyonespace(tbx_sender);
            if (tbx_new_user.Text.Trim() == "")
                bl_enable = false;
            if (!fn_check_email(tbx_new_email.Text))
                bl_enable = false;
            if (tbx_new_passw_1.Text != tbx_new_passw_2.Text | tbx_new_passw_1.Text.Trim() == "")
                bl_enable = false;

            btn_create_user.Enabled = bl_enable;
            bl_inside_call = false;
        }

        /// <summary>
        /// Unlike tbx_newusertab, this handler has no re-entry guard. It collapses spaces, then
        /// re-evaluates the correction buttons.
        /// </summary>
        void tbx_userdatatab(object sender, EventArgs e)
        {
            TextBox tbx_sender = (TextBox)sender;
            pr_onlyonespace(tbx_sender);
            pr_check_corr_buttons();
        }
        #endregion

        #region TAB USER PASSW
        /// <summary>
        /// Names are compared case-insensitively. bl_user_call is set while a stored user's values
        /// are copied in. This keeps the checkbox handlers from overwriting the remembered manual
        /// choices, and stops tbx_passw_TextChanged from storing the filled password as typed.
        /// </summary>
        void cbx_user_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bl_inside_call)
                return;
            foreach (user _user in frm_main._users.items)
            {
                if (cbx_user.SelectedItem.ToString().ToUpper() == _user.name.ToUpper())
                {
                    bl_user_call = true;
                    chb_save_user.Checked = true;
                    chb_save_passw.Checked = _user.savepassword;
                    chb_auto_login.Checked = _user.autologin;
                    tbx_passw.Text = "";
                    if (_user.savepassword)
                        tbx_passw.Text = _user.password;
                    bl_user_call = false;
                    break;
                }
            }
            // Login needs both a name and a password. It is blocked while an active user with a
            // non-zero index exists; an active user whose index is 0 does not block it. The same
            // rule is repeated in the two handlers below.
            if (cbx_user.Text == "" | tbx_passw.Text == "" | (frm_main._activeuser != null && frm_main._activeuser.index != 0))
                btn_login.Enabled = false;
            else
                btn_login.Enabled = true;
            // bl_keys is true while a key is held in the user box. Arrow-key browsing through the
            // list therefore keeps focus in the box.
            if (!bl_keys)
                ActiveControl = tbx_passw;
        }

        /// <summary>
        /// The login button is re-evaluated on every change. Hand-typed text is kept in
        /// st_gem_passw so cbx_user_TextChanged can put it back once the name no longer matches a
        /// stored user.
        /// </summary>
        void tbx_passw_TextChanged(object sender, EventArgs e)
        {
            if (cbx_user.Text == "" | tbx_passw.Text == "" | (frm_main._activeuser != null && frm_main._activeuser.index != 0))
                btn_login.Enabled = false;
            else
                btn_login.Enabled = true;

            if (bl_user_call)
                return;
            st_gem_passw = tbx_passw.Text;
        }

        /// <summary>
        /// On every edit, spaces are collapsed and the name is looked up case-insensitively. A
        /// match loads that user's options and password. No match restores the options and password
        /// the user last set by hand. Example: if only "Anna" is stored, typing "Anna" fills in her
        /// settings, and deleting back to "Ann" restores the manual ones.
        /// </summary>
        void cbx_user_TextChanged(object sender, EventArgs e)
        {
            if (bl_inside_call)
                return;
            bl_inside_call = true;
            pr_onlyonespace();
            bool bl_found = false;
            foreach (user _user in frm_main._users.items)
            {
                if (cbx_user.Text.ToUpper() == _user.name.ToUpper())
                {
                    bl_found = true;
                    bl_user_call = true;
                    chb_save_user.Checked = true;
                    chb_save_passw.Checked = _user.savepassword;
                    chb_auto_login.Checked = _user.autologin;
                    tbx_passw.Text = "";
                    if (_user.savepassword)
                        tbx_passw.Text = _user.password;
                    bl_user_call = false;
                    break;
                }
            }
            // Removal is offered only for a stored name and only while nobody is logged in.
            btn_remove_user.Enabled = bl_found & frm_main._activeuser == null;
            if (cbx_user.Text == "" | tbx_passw.Text == "" | (frm_main._activeuser != null && frm_main._activeuser.index != 0))
                btn_login.Enabled = false;
            else
                btn_login.Enabled = true;
            if (bl_found)
            {
                bl_inside_call = false;
                return;
            }
            // bl_user_call is false here, so the checkbox handlers store these same values back
            // into the bl_ fields. bl_inside_call keeps them from cascading further.
            chb_save_user.Checked = bl_save_user;
            chb_save_passw.Checked = bl_save_passw;
            chb_auto_login.Checked = bl_auto_login;
            tbx_passw.Text = st_gem_passw;
            bl_inside_call = false;
        }
        #endregion TAB USER PASSW

        #region TAB ORGANIZE

        void icb_browser_SelectedIndexChanged(object sender, EventArgs e)
        {
            pr_check_bookm_buttons();
        }

        /// <summary>
        /// An empty folder label means no folder is chosen, so the tree selection is dropped to
        /// match.
        /// </summary>
        void lbl_folder_TextChanged(object sender, EventArgs e)
        {
            if (lbl_folder.Text == "")
                trv_bookmarks.SelectedNode = null;
            pr_check_bookm_buttons();
        }

        /// <summary>
        /// Deletes the selected link. ImageIndex 0 marks folder nodes, so folders are ignored here.
        /// After a YES, the fields and the browser picker are reset to their blank state. The
        /// elements are rebuilt, and Save is enabled only if the tree now differs from the stored
        /// one.
        /// </summary>
        void btn_delete_l_Click(object sender, EventArgs e)
        {
            if (trv_bookmarks.SelectedNode == null)
                return;
            if (trv_bookmarks.SelectedNode.ImageIndex == 0)
                return;
            if (DranoLixMain.mboxwarn_yn.ShowBox(frm_main.fn_get_control_text("txtdelwarn").Replace("¤",trv_bookmarks.SelectedNode.Text), frm_main.st_typewarn) != "YES")
                return;
            trv_bookmarks.SelectedNode.Remove();
            tbx_description.Text = "";
            tbx_link.Text = "";
            pr_set_image(frm_main.il_browserimages.Images[0], frm_main.im_brbck);
            lbl_selected_browser.Text = frm_main.fn_get_control_text("lbl_selected_browser");
            ActiveControl = tbx_description;
            pr_make_elements();
            btn_save.Enabled = !fn_compare_tree(frm_main._teledit, frm_main._tel);
        }

        /// <summary>
        /// The folder counterpart of btn_delete_l_Click. A folder with children gets a different
        /// warning text, and Remove takes its children along with it.
        /// </summary>
        void btn_delete_f_Click(object sender, EventArgs e)
        {
            if (trv_bookmarks.SelectedNode == null)
                return;
            if (trv_bookmarks.SelectedNode.ImageIndex != 0)
                return;
            string st_tekst = frm_main.fn_get_control_text("txtdelfoldempt").Replace("¤",trv_bookmarks.SelectedNode.Text);
            // Non-empty folders get the fuller warning text, since their contents go too.
            if (trv_bookmarks.SelectedNode.Nodes.Count > 0)
                st_tekst = frm_main.fn_get_control_text("txtdelfoldfull").Replace("¤",trv_bookmarks.SelectedNode.Text);
            if (DranoLixMain.mboxwarn_yn.ShowBox(st_tekst, frm_main.st_typewarn) != "YES")
                return;
            trv_bookmarks.SelectedNode.Remove();
            lbl_folder.Text = "";
            pr_make_elements();
            btn_save.Enabled = !fn_compare_tree(frm_main._teledit, frm_main._tel);
            tbx_description.Text = "";
            tbx_link.Text = "";
            pr_set_image(frm_main.il_browserimages.Images[0], frm_main.im_brbck);
            lbl_selected_browser.Text = frm_main.fn_get_control_text("lbl_selected_browser");
            ActiveControl = tbx_description;
        }
        /// <summary>
        /// The name is trimmed and the email is lowercased and trimmed, and both are written back
        /// to the boxes before sending. The request carries the user index, the current password,
        /// the new name, password, email and language; par2 is sent empty.
        /// </summary>
        void btn_update_Click(object sender, EventArgs e)
        {
            tbx_corr_user.Text = tbx_corr_user.Text.Trim();
            tbx_corr_email.Text = tbx_corr_email.Text.ToLower().Trim();
            string st_data = null;
            try
            {
                st_data = frm_main.fn_webrequest("userupdate.php?par1=" + frm_main._activeuser.index.ToString() + "&par2=&par3=" + frm_main.fn_text2ascii(frm_main._activeuser.password) + "&par4=" + frm_main.fn_text2ascii(tbx_corr_user.Text) + "&par5=" + frm_main.fn_text2ascii(tbx_corr_passw_1.Text) + "&par6=" + frm_main.fn_text2ascii(tbx_corr_email.Text) + "&par7=" + frm_main.fn_text2ascii(cbx_language.Text), true);
                if (frm_main.fn_check_timeout(st_data))
                    tbx_corr_user.Focus();
            }
            catch
            {
                st_data = "Fejl i DB";
            }
            if (st_data.IndexOf("RETTELSE OK") != -1)
            {
                // A changed language is applied to the main form and to this form before any
                // message is built. The message text therefore uses the new language.
                if (cbx_language.Text != frm_main._activeuser.language)
                {
                    frm_main._activeuser.language = cbx_language.Text;
                    frm_main.pr_set_curr_language(cbx_language.Text);
                    frm_main.pr_set_language();
                    pr_set_language();
                }
                // The message is built before the name is updated, so ¤1 can hold the new name and
                // ¤2 the old one.
                string st_text = frm_main.fn_get_control_text("txtuserchange").Replace("¤",frm_main._activeuser.name);
                if (tbx_corr_user.Text != frm_main._activeuser.name)
                {
                    st_text = frm_main.fn_get_control_text("txtuserchangename").Replace("¤1",tbx_corr_user.Text).Replace("¤2",frm_main._activeuser.name);
                }
                DranoLixMain.mboxinfo.ShowBox(st_text, frm_main.st_typeinfo);
                frm_main._activeuser.name = tbx_corr_user.Text;
                frm_main._activeuser.language = cbx_language.SelectedItem.ToString();
                frm_main._activeuser.password = tbx_corr_passw_1.Text;
                frm_main._activeuser.email = tbx_corr_email.Text;
                bool bl_change = false;
                // The user box is emptied and then refilled from every stored user. This happens
                // in the same loop that updates the matching entry, so it shows the new name.
                cbx_user.Items.Clear();
                foreach (var _user in frm_main._users.items)
                {
                    if (_user.index == frm_main._activeuser.index)
                    {
                        _user.name = tbx_corr_user.Text;
                        _user.language = cbx_language.SelectedItem.ToString();
                        _user.password = tbx_corr_passw_1.Text;
                        _user.email = tbx_corr_email.Text;
                        bl_change = true;
                    }
                    cbx_user.Items.Add(_user.name);
                }
                // Users are written to storage only when the logged-in user was among the stored
                // entries.
                if (bl_change)
                {
                    frm_main.pr_save_users();
                }
                cbx_user.Text = frm_main._activeuser.name;
                btn_update.Enabled = false;
                return;
            }
            if (st_data.IndexOf("RETTELSE FINDES") != -1)
            {
                DranoLixMain.mboxwarn_ok.ShowBox(frm_main.fn_get_control_text("txtuserexist").Replace("¤",tbx_corr_user.Text), frm_main.st_typeinfo);
            }
            else
            {
                DranoLixMain.mboxwarn_ok.ShowBox(frm_main.fn_get_control_text("txtdberror"), frm_main.st_typewarn);
            }
            tbx_corr_user.Focus();
        }
        #endregion TAB ORGANIZE

        #region GENERAL
        /// <summary>
        /// The default language and the new-user language always follow this box, even during
        /// guarded calls. The interface language switches only while no user with a non-zero index
        /// is logged in.
        /// </summary>
        void cbx_gen_language_SelectedIndexChanged(object sender, EventArgs e)
        {
            frm_main._controledit.defaultlanguage = cbx_gen_language.SelectedItem.ToString();
            cbx_new_language.SelectedItem = cbx_gen_language.SelectedItem.ToString();
            if (bl_inside_call)
                return;
            if (frm_main._activeuser != null && frm_main._activeuser.index != 0)
                return;
            frm_main.pr_set_curr_language(cbx_gen_language.SelectedItem.ToString());
            frm_main.pr_set_language();
            pr_set_language();
        }

        /// <summary>
        /// Enter presses Login only when both fields are filled and the button is enabled.
        /// </summary>
        void tbx_passw_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != (char)Keys.Enter)
                return;
            if (tbx_passw.Text == "" | cbx_user.Text == "" | btn_login.Enabled == false)
                return;
            btn_login.PerformClick();
        }

        /// <summary>
        /// The two geometry options exclude each other. Checking one clears the other under
        /// bl_inside_call, so the other handler records its value but does not clear this one back.
        /// The frm_main setting is updated before the guard, so it always tracks the box.
        /// </summary>
        void chb_save_geom_CheckedChanged(object sender, EventArgs e)
        {
            frm_main.bl_save_position = chb_save_geom.Checked;
            if (bl_inside_call)
                return;
            if (chb_save_geom.Checked)
            {
                bl_inside_call = true;
                chb_always_save_geom.Checked = false;
                bl_inside_call = false;
            }
        }

        void chb_always_save_geom_CheckedChanged(object sender, EventArgs e)
        {
            frm_main._controledit.savelastposition = chb_always_save_geom.Checked;
            if (bl_inside_call)
                return;
            if (chb_always_save_geom.Checked)
            {
                bl_inside_call = true;
                chb_save_geom.Checked = false;
                bl_inside_call = false;
            }
        }

        /// <summary>
        /// Any key except space on a checkbox moves focus to the password box. The box's text is
        /// replaced by that character, with the caret placed after it. Space is left to toggle the
        /// checkbox.
        /// </summary>
        void chb_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != ' ')
            {
                ActiveControl = tbx_passw;
                tbx_passw.Text = e.KeyChar.ToString();
                tbx_passw.SelectionStart = tbx_passw.Text.Length;
                tbx_passw.SelectionLength = 0;
            }
        }
        #endregion

        #region IMAGES
        /// <summary>
        /// The timer ticks until the background icon updater is idle, then disables itself so the
        /// work runs once. Only top-level nodes are visited here. Folders are passed to
        /// pr_load_icons_to_treenodes, and links get the icon for the URL stored at index 1 of
        /// their tag data.
        /// </summary>
        void tm_loadimages_Tick(object sender, EventArgs e)
        {
            if (frm_main.bg_updateicons.IsBusy)
                return;
            tm_loadimages.Enabled = false;
            string st_url;
            foreach (TreeNode _trn in trv_bookmarks.Nodes)
            {
                if (_trn.ImageIndex == 0)
                {
                    pr_load_icons_to_treenodes(_trn);
                }
                else
                {
                    st_url = frm_main.fn_get_data_from_tag(_trn.Tag.ToString())[1];
                    _trn.ImageIndex = frm_main.fn_get_icon_from_list(st_url, false, null);
                }
            }
        }
        #endregion
        private void cbx_language_SelectedIndexChanged(object sender, EventArgs e)
        {
            pr_check_corr_buttons();
        }
        #region BROWSERLIST
        /// <summary>
        /// Linear search by item text. Unknown text returns 0, so it maps to the first item.
        /// </summary>
        public int fn_get_browserlistindex(string par_text)
        {
            foreach (ListViewItem _lvi in lvi_browserlist.Items)
            {
                if (_lvi.Text == par_text)
                    return _lvi.Index;
            }
            return 0;
        }
        /// <summary>
        /// Draws the browser picker from four flags. A disabled picker is greyed out, its list is
        /// hidden, and the method stops. Otherwise the frame follows keyboard focus or an open
        /// list, and the icon comes from the list item matching the label, or the default image.
        /// Example: hover true, focus false, list closed gives im_cbaho.
        /// </summary>
        public void pr_handle_browserlist(bool par_keyfocused, bool par_hoover, bool par_list_visible, bool par_enabled)
        {
            if (par_enabled == false)
            {
                tbx_border_02.Enabled = false;
                lbl_selected_browser.BackColor = cl_disable;
                pbx_browser.Image = frm_main.im_brbde;
                pbx_comboboxarrow.Image = frm_main.im_cbade;
                lvi_browserlist.Visible = false;
                return;
            }
            tbx_border_02.Enabled = true;
            // An empty label shows the placeholder text instead.
            if (lbl_selected_browser.Text == null | lbl_selected_browser.Text == "")
                lbl_selected_browser.Text = frm_main.fn_get_control_text("lbl_selected_browser");
            Image _im;
            if (par_keyfocused | par_list_visible)
            {
                lbl_selected_browser.BackColor = cl_focused;
                _im = frm_main.im_brbfo;
            }
            else
            {
                lbl_selected_browser.BackColor = Color.White;
                _im = frm_main.im_brbck;
            }
            Image _imi = frm_main.bm_defaultbrowser;
            for (int _f = 0; _f < lvi_browserlist.Items.Count; _f++)
            {
                if (lvi_browserlist.Items[_f].Text == lbl_selected_browser.Text)
                {
                    _imi = frm_main.il_browserimages.Images[lvi_browserlist.Items[_f].ImageIndex];
                    break;
                }
            }
            // An open list always shows the pressed arrow, whatever the hover and focus flags say.
            if (par_list_visible)
            {
                pbx_comboboxarrow.Image = frm_main.im_cbapr;
            }
            else
            {
                if (par_hoover & par_keyfocused)
                    pbx_comboboxarrow.Image = frm_main.im_cbahf;
                else if (par_hoover | par_keyfocused)
                {
                    if (par_hoover)
                        pbx_comboboxarrow.Image = frm_main.im_cbaho;
                    else
                        pbx_comboboxarrow.Image = frm_main.im_cbafo;
                }
                else
                {
                    pbx_comboboxarrow.Image = frm_main.im_cbalm;
                }
            }
            pr_set_image(_imi, _im);
        }

        /// <summary>
        /// Copies the clicked item to the label, redraws the picker as focused and closed, and
        /// hides the list. The item index is stored as text in tbx_browser, where
        /// tbx_browser_KeyDown parses it back.
        /// </summary>
        void lvi_browserlist_MouseClick(object sender, MouseEventArgs e)
        {
            if (lvi_browserlist.SelectedItems == null || lvi_browserlist.SelectedItems.Count == 0)
                return;
            lbl_selected_browser.Text = lvi_browserlist.SelectedItems[0].Text;
            pr_handle_browserlist(true, false, false, true);
            lvi_browserlist.Visible = false;
            pr_check_bookm_buttons();
            tbx_browser.Text = lvi_browserlist.Items.IndexOf(lvi_browserlist.SelectedItems[0]).ToString();
            tbx_browser.Focus();
        }
        /// <summary>
        /// Same steps as a mouse click, but only on Enter or line feed.
        /// </summary>
        void lvi_browserlist_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (lvi_browserlist.SelectedItems == null || lvi_browserlist.SelectedItems.Count == 0)
                return;
            if (e.KeyChar == (char)Keys.Enter | e.KeyChar == (char)Keys.LineFeed)
            {
                lbl_selected_browser.Text = lvi_browserlist.SelectedItems[0].Text;
                pr_handle_browserlist(true, false, false, true);
                lvi_browserlist.Visible = false;
                pr_check_bookm_buttons();

                tbx_browser.Text = lvi_browserlist.Items.IndexOf(lvi_browserlist.SelectedItems[0]).ToString();
                tbx_browser.Focus();
            }
        }
        /// <summary>
        /// Closes an open browser list when the form is clicked elsewhere. It does nothing when no
        /// user with a non-zero index is logged in, or when the list is already hidden. It also
        /// does nothing when the pointer is over the picker (bl_browserbox), so the picker's own
        /// click handlers decide.
        /// </summary>
        public void pr_formclicked(object sender, EventArgs e)
        {
            if (frm_main._activeuser == null || frm_main._activeuser.index == 0)
                return;
            if (lvi_browserlist.Visible == false)
                return;
            if (bl_browserbox)
                return;
            lvi_browserlist.Visible = false;
            ActiveControl = tbx_browser;
            pr_handle_browserlist(true, false, false, true);
        }
        #endregion

       
        #region ICONS FOR BUTTONS
        /// <summary>
        /// Each button's EnabledChanged swaps between its enabled and disabled image from frm_main.
        /// </summary>
        private void btn_add_EnabledChanged(object sender, EventArgs e)
        {
            if (btn_add.Enabled)
                btn_add.Image = frm_main.im_badde;
            else
                btn_add.Image = frm_main.im_baddd;
        }

        private void btn_modify_EnabledChanged(object sender, EventArgs e)
        {
            if (btn_modify.Enabled)
                btn_modify.Image = frm_main.im_bmode;
            else
                btn_modify.Image = frm_main.im_bmodd;
        }

        private void btn_delete_l_EnabledChanged(object sender, EventArgs e)
        {
            if (btn_delete_l.Enabled)
                btn_delete_l.Image = frm_main.im_bdele;
            else
                btn_delete_l.Image = frm_main.im_bdeld;
        }

        private void btn_newfolder_EnabledChanged(object sender, EventArgs e)
        {
            if (btn_newfolder.Enabled)
                btn_newfolder.Image = frm_main.im_nflde;
            else
                btn_newfolder.Image = frm_main.im_nfldd;
        }

        private void btn_delete_f_EnabledChanged(object sender, EventArgs e)
        {
            if (btn_delete_f.Enabled)
                btn_delete_f.Image = frm_main.im_fdele;
            else
                btn_delete_f.Image = frm_main.im_fdeld;
        }

        private void btn_save_EnabledChanged(object sender, EventArgs e)
        {
            if (btn_save.Enabled)
                btn_save.Image = frm_main.im_sanee;
            else
                btn_save.Image = frm_main.im_saned;
        }
        #endregion

        #region IMPORT BOOKMARKS
        /// <summary>
        /// The import dialog gets this form and reports through st_form3_report. CANCEL leaves
        /// everything as it was. Otherwise the elements are rebuilt, Save follows the tree
        /// comparison, and the organize tab is shown.
        /// </summary>
        void btn_import_bookmarks_Click(object sender, EventArgs e)
        {
            import frm_imp = new import(this);
            frm_imp.ShowDialog();
            if (st_form3_report == "CANCEL")
                return;
            pr_make_elements();
            btn_save.Enabled = !(fn_compare_tree(frm_main._teledit, frm_main._tel));
            tabControl1.SelectedTab = tbp_organize;
        }
        #endregion

        #region DRAG-N-DROP
        /// <summary>
        /// Dropped text is accepted, with the link effect, only while a user with a non-zero index
        /// is logged in. Any other data is refused.
        /// </summary>
        void Form2_DragEnter(object sender, DragEventArgs e)
        {
            if (frm_main._activeuser == null || frm_main._activeuser.index == 0)
                return;
            if (e.Data.GetDataPresent(DataFormats.Text))
                e.Effect = DragDropEffects.Link;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// The dropped text becomes the link and the description is cleared. The form is activated
        /// and bg_loadpage is started in the background.
        /// </summary>
        void Form2_DragDrop(object sender, DragEventArgs e)
        {
            if (frm_main._activeuser == null || frm_main._activeuser.index == 0)
                return;
            tbx_link.Text = e.Data.GetData(DataFormats.Text).ToString();
            tbx_description.Text = "";
            Activate();
            ActiveControl = tbx_description;
            bg_loadpage.RunWorkerAsync();
        }
        #endregion

        #region BROWSER LIST MOUSE
        /// <summary>
        /// Reads the current index from tbx_browser, or 0 if it does not parse. Down or Right adds
        /// one and Up or Left subtracts one, clamped to the list. Example: with 5 items and text
        /// "4", Down gives 5, clamped to 4.
        /// </summary>
        void tbx_browser_KeyDown(object sender, KeyEventArgs e)
        {
            int _i;
            try
            {
                _i = Convert.ToInt32(tbx_browser.Text);
            }
            catch
            {
                _i = 0;
            }
            if (e.KeyCode == Keys.Down | e.KeyCode == Keys.Right)
                _i++;
            if (e.KeyCode == Keys.Up | e.KeyCode == Keys.Left)
                _i--;
            if (_i < 0)
                _i = 0;
            if (_i >= lvi_browserlist.Items.Count)
                _i = lvi_browserlist.Items.Count - 1;
            // Letter keys pick the first item whose first character equals the key's uppercase
            // character, compared case-sensitively. No match sets the index to -1 and leaves the
            // picker unchanged.
            if (e.KeyValue < (int)Keys.A | e.KeyValue > (int)Keys.Z)
                lbl_selected_browser.Text = lvi_browserlist.Items[_i].Text;
            else
            {
                _i = -1;
                foreach (ListViewItem _lvi in lvi_browserlist.Items)
                {
                    if (_lvi.Text.Length > 0)
                    {
                        if (_lvi.Text.Substring(0, 1) == ((char)e.KeyValue).ToString())
                        {
                            lbl_selected_browser.Text = _lvi.Text;
                            _i = _lvi.Index;
                            break;
                        }
                    }
                }
            }
            if (_i == -1)
                return;
            pr_handle_browserlist(true, false, false, true);
            pr_check_bookm_buttons();

            // The new index is written back, so the next key press starts from it.
            tbx_browser.Text = _i.ToString();
        }

        void tbx_browser_Enter(object sender, EventArgs e)
        {
            pr_handle_browserlist(true, false, false, true);
        }

        void tbx_browser_Leave(object sender, EventArgs e)
        {
            pr_handle_browserlist(false, false, false, true);
        }

        /// <summary>
        /// Hovering over the arrow marks the pointer as over the picker. The picker is redrawn only
        /// while the list is closed, so the pressed look of an open list stays.
        /// </summary>
        void pbx_comboboxarrow_MouseEnter(object sender, EventArgs e)
        {
            bl_browserbox = true;
            if (lvi_browserlist.Visible == true)
                return;
            pr_handle_browserlist(tbx_browser.Focused, true, false, true);
        }

        void pbx_comboboxarrow_MouseLeave(object sender, EventArgs e)
        {
            bl_browserbox = false;
            if (lvi_browserlist.Visible == true)
                return;
            pr_handle_browserlist(tbx_browser.Focused, false, false, true);
        }

        /// <summary>
        /// Left clicks on the label, the icon and the arrow all go to pr_click_browser. Only the
        /// arrow passes true.
        /// </summary>
        void lbl_selected_browser_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            pr_click_browser(false);
        }

        void pbx_comboboxarrow_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            pr_click_browser(true);
        }

        void pbx_browser_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            pr_click_browser(false);
        }

        /// <summary>
        /// These Enter and Leave handlers keep bl_browserbox true while the pointer is over any
        /// part of the picker. pr_formclicked reads the flag.
        /// </summary>
        void pbx_browser_MouseEnter(object sender, EventArgs e)
        {
            bl_browserbox = true;
        }

        void pbx_browser_MouseLeave(object sender, EventArgs e)
        {
            bl_browserbox = false;
        }

        void lbl_selected_browser_MouseEnter(object sender, EventArgs e)
        {
            bl_browserbox = true;
        }

        void lbl_selected_browser_MouseLeave(object sender, EventArgs e)
        {
            bl_browserbox = false;
        }

        /// <summary>
        /// Keeps the list selection and focus in step with the label. Because of
        /// fn_get_browserlistindex, text not in the list selects the first item. An empty label or
        /// an empty list is skipped.
        /// </summary>
        void lbl_selected_browser_TextChanged(object sender, EventArgs e)
        {
            if (lbl_selected_browser.Text == "" | lvi_browserlist.Items.Count == 0)
                return;
            lvi_browserlist.Items[fn_get_browserlistindex(lbl_selected_browser.Text)].Selected = true;
            lvi_browserlist.Items[fn_get_browserlistindex(lbl_selected_browser.Text)].Focused = true;
            lvi_browserlist.Focus();
        }
        #endregion


        #region SAVE PASSW ETC (user-select)
        /// <summary>
        /// The three remember-options enforce one chain: auto-login needs a saved password, and a
        /// saved password needs a saved user. Fills from a stored user are ignored so they don't
        /// overwrite the remembered manual choices. Changes these handlers make under
        /// bl_inside_call are still recorded in the bl_ fields, but do not cascade.
        /// </summary>
        void chb_save_user_CheckedChanged(object sender, EventArgs e)
        {
            if (bl_user_call)
                return;
            bl_save_user = chb_save_user.Checked;
            if (bl_inside_call)
                return;
            bl_inside_call = true;
            if (chb_save_user.Checked == false)
            {
                chb_save_passw.Checked = false;
                chb_auto_login.Checked = false;
            }
            bl_inside_call = false;
        }

        void chb_auto_login_CheckedChanged(object sender, EventArgs e)
        {
            if (bl_user_call)
                return;
            bl_auto_login = chb_auto_login.Checked;
            if (bl_inside_call)
                return;
            bl_inside_call = true;
            if (chb_auto_login.Checked)
            {
                chb_save_passw.Checked = true;
                chb_save_user.Checked = true;
            }
            bl_inside_call = false;
        }

        void chb_save_passw_CheckedChanged(object sender, EventArgs e)
        {
            if (bl_user_call)
                return;
            bl_save_passw = chb_save_passw.Checked;
            if (bl_inside_call)
                return;
            bl_inside_call = true;
            if (chb_save_passw.Checked)
                chb_save_user.Checked = true;
            else
                chb_auto_login.Checked = false;
            bl_inside_call = false;
        }
        #endregion
        /// <summary>
        /// Re-applies the eye icons from the showeye setting whenever a password box is enabled or
        /// disabled.
        /// </summary>
        private void tbx_EnabledChanged(object sender, EventArgs e)
        {
            pr_set_eye(frm_main._controledit.showeye);
        }

        /// <summary>
        /// Press-and-hold reveal: the name of the pressed picture box selects its password box,
        /// which is unmasked only if enabled. Mouse up masks it again whether or not it is enabled.
        /// </summary>
        private void pbx_MouseDown(object sender, MouseEventArgs e)
        {
            if (((PictureBox)sender).Name == "pbx_eye_con")
                if (tbx_passw.Enabled)
                    tbx_passw.UseSystemPasswordChar = false;
            if (((PictureBox)sender).Name == "pbx_eye_mod_a")
                if (tbx_corr_passw_1.Enabled)
                    tbx_corr_passw_1.UseSystemPasswordChar = false;
            if (((PictureBox)sender).Name == "pbx_eye_mod_b")
                if (tbx_corr_passw_2.Enabled)
                    tbx_corr_passw_2.UseSystemPasswordChar = false;
            if (((PictureBox)sender).Name == "pbx_eye_new_a")
                if (tbx_new_passw_1.Enabled)
                    tbx_new_passw_1.UseSystemPasswordChar = false;
            if (((PictureBox)sender).Name == "pbx_eye_new_b")
                if (tbx_new_passw_2.Enabled)
                    tbx_new_passw_2.UseSystemPasswordChar = false;
        }

        private void pbx_MouseUp(object sender, MouseEventArgs e)
        {
            if (((PictureBox)sender).Name == "pbx_eye_con")
                tbx_passw.UseSystemPasswordChar = true;
            if (((PictureBox)sender).Name == "pbx_eye_mod_a")
                tbx_corr_passw_1.UseSystemPasswordChar = true;
            if (((PictureBox)sender).Name == "pbx_eye_mod_b")
                tbx_corr_passw_2.UseSystemPasswordChar = true;
            if (((PictureBox)sender).Name == "pbx_eye_new_a")
                tbx_new_passw_1.UseSystemPasswordChar = true;
            if (((PictureBox)sender).Name == "pbx_eye_new_b")
                tbx_new_passw_2.UseSystemPasswordChar = true;
        }

        /// <summary>
        /// While Caps Lock is on, each tick flips the three warning labels, so they blink at the
        /// timer interval. With Caps Lock off, all three are hidden.
        /// </summary>
        private void tm_flash_text_Tick(object sender, EventArgs e)
        {
            if (Control.IsKeyLocked(Keys.Capital) == false )
            {
                lbl_capslock_login.Visible = false;
                lbl_capslock_mod.Visible = false;
                lbl_capslock_new.Visible = false;
                return;
            }
            lbl_capslock_login.Visible = !lbl_capslock_login.Visible;
            lbl_capslock_mod.Visible = !lbl_capslock_mod.Visible;
            lbl_capslock_new.Visible = !lbl_capslock_new.Visible;
        }
        #region DISABLE AREA
        /// <summary>
        /// The folder label's border follows its enabled state, and its background switches between
        /// white and cl_disable.
        /// </summary>
        private void lbl_folder_EnabledChanged(object sender, EventArgs e)
        {
            tbx_border_01.Enabled = lbl_folder.Enabled;
            if (lbl_folder.Enabled)
                lbl_folder.BackColor = Color.White;
            else
                lbl_folder.BackColor = cl_disable;
        }

        /// <summary>
        /// The arrow's enabled state drives the whole picker through the last flag of
        /// pr_handle_browserlist.
        /// </summary>
        private void pbx_comboboxarrow_EnabledChanged(object sender, EventArgs e)
        {
            pr_handle_browserlist(false, false,false,pbx_comboboxarrow.Enabled);
        }

        /// <summary>
        /// Searches the stored users backwards with a case-insensitive name match. After a YES the
        /// entry is removed from the store, then from the user box. The text is cleared before
        /// RemoveAt, and bl_inside_call is held around it so guarded handlers skip. The user list
        /// is saved at the end.
        /// </summary>
        private void btn_remove_user_Click(object sender, EventArgs e)
        {
            int _i = frm_main._users.items.Count;
            while(_i >0 )
            {
                _i--;
                if (frm_main._users.items[_i].name.ToUpper() == cbx_user.Text.ToUpper())
                {
                    break;
                }
            }
            if (DranoLixMain.mboxwarn_yn.ShowBox(frm_main.fn_get_control_text("txtuserdel").Replace("¤",frm_main._users.items[_i].name), frm_main.st_typewarn) != "YES")
                return;
            frm_main._users.items.RemoveAt(_i);
            _i = cbx_user.Items.Count;
            while (_i > 0)
            {
                _i--;
                if (cbx_user.Items[_i].ToString().ToUpper() == cbx_user.Text.ToUpper())
                {
                    cbx_user.Text = "";
                    tbx_passw.Text = "";
                    bl_inside_call = true;
                    cbx_user.Items.RemoveAt(_i);
                    bl_inside_call = false;
                    break;
                }
            }
            frm_main.pr_save_users();
        }

        /// <summary>
        /// bl_keys is true from KeyDown to KeyUp. cbx_user_SelectedIndexChanged uses it to keep
        /// focus in the box during keyboard selection.
        /// </summary>
        private void cbx_user_KeyDown(object sender, KeyEventArgs e)
        {
            bl_keys = true;
        }

        private void cbx_user_KeyUp(object sender, KeyEventArgs e)
        {
            bl_keys = false;
        }

        #endregion
    }
}
