/*
 * Exercises the organize tab of the settings dialog: adding, modifying and deleting links, folders
 * named by label edit, moves by drag and drop, picking a link's browser, and a link dropped onto
 * the tab. The helpers add and folder are also used by the import and save tests. folder and drag
 * call the dialog's event handlers by name with hand-built event args. The drag args carry 0,0 as
 * coordinates, so the cursor position set before each call is the only place the drop point
 * appears.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CymeTro.Tests {
    public class organize {
        /// <summary>
        /// The link goes into the selected folder, or to the top level when nothing is selected.
        /// </summary>
        internal static void add(settings s, string par_text, string par_link) {
            app.type(s, "tbx_description", par_text);
            app.type(s, "tbx_link", par_link);
            ui.click(s, "btn_add");
        }

        // a new folder at the top, named by label edit; nothing selected after it
        internal static TreeNode folder(settings s, string par_name) {
            // EndEdit(true) cancels the tree's own edit and keeps the default text. The test then
            // waits for bl_first_ae, calls AfterLabelEdit directly with the wanted name, and polls
            // until the node shows it.
            var tree = ui.ctl<TreeView>(s, "trv_bookmarks");
            ui.run(() => tree.SelectedNode = null);
            ui.click(s, "btn_newfolder");
            var f = ui.node(tree, "New folder");
            ui.run(() => f.EndEdit(true));
            ui.until(() => s.bl_first_ae);
            ui.call(s, "trv_bookmarks_AfterLabelEdit", tree, new NodeLabelEditEventArgs(f, par_name));
            ui.until(() => f.Text == par_name);
            ui.run(() => tree.SelectedNode = null);
            return f;
        }

        /// <summary>
        /// Returns the node's Tag as text, which holds the link data on separate lines.
        /// </summary>
        static string tag(TreeNode n) { return ui.run(() => n.Tag.ToString()); }

        // a node dragged over the middle of another node of the tree and dropped there
        static void drag(settings s, TreeView tree, TreeNode par_node, TreeNode par_over) {
            // The cursor goes 4 pixels right of the target's left edge at half its height.
            // DragOver then DragDrop get the same data and Move effects, as one drag from the tree
            // would.
            var data = new DataObject(par_node);
            ui.run(() => {
                var r = par_over.Bounds;
                Cursor.Position = tree.PointToScreen(new Point(r.X + 4, r.Y + r.Height / 2));
            });
            ui.call(s, "trv_bookmarks_DragOver", tree, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
            ui.call(s, "trv_bookmarks_DragDrop", tree, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
        }

        [Fact]
        public void add_modify_and_delete_a_link_with_its_site_icon() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                var tree = ui.ctl<TreeView>(s, "trv_bookmarks");
                // btn_add is disabled while the description and link boxes are empty.
                Assert.False(ui.run(() => ui.ctl<Button>(s, "btn_add").Enabled));
                add(s, "Test site", a.server + "/");
                var n = ui.node(tree, "Test site");
                int icon = ui.run(() => n.ImageIndex);
                // A link on the test server gets a site icon beyond the first two image slots; its
                // pixel at (8,8) must match the served icon.
                Assert.True(icon > 1);
                Assert.Equal(Color.FromArgb(255, 0xf0, 0x90, 0x20).ToArgb(), ui.run(() => ((Bitmap)m.il_icons.Images[icon]).GetPixel(8, 8).ToArgb()));
                Assert.True(ui.run(() => ui.ctl<Button>(s, "btn_save").Enabled));

                ui.click_node(s, tree, n);
                Assert.Equal(a.server + "/", ui.run(() => ui.ctl<TextBox>(s, "tbx_link").Text));
                // Selecting the node loads its link, and btn_modify stays disabled until the text
                // differs.
                Assert.False(ui.run(() => ui.ctl<Button>(s, "btn_modify").Enabled));
                app.type(s, "tbx_link", a.server + "/other/");
                ui.click(s, "btn_modify");
                // The Tag holds three lines: 1, the new link, and STANDARD for the standard
                // browser.
                Assert.Equal("1\n" + a.server + "/other/\nSTANDARD", tag(n));
                ui.click_node(s, tree, n);
                app.type(s, "tbx_link", "http://127.0.0.1:9/");
                ui.click(s, "btn_modify");
                // A link to another address loses the site icon, and the selected image follows
                // the normal one.
                Assert.True(ui.run(() => n.ImageIndex != icon && n.SelectedImageIndex == n.ImageIndex));

                ui.click_node(s, tree, n);
                ui.click_later(s, "btn_delete_l");
                Assert.Equal("Do you want to delete the link Test site?", ui.msgbox("Yes"));
                Assert.Equal(0, ui.run(() => tree.Nodes.Count));
                // With the only link deleted, btn_save is disabled again.
                Assert.False(ui.run(() => ui.ctl<Button>(s, "btn_save").Enabled));
            }
        }

        [Fact]
        public void new_folder_renamed_by_label_edit_then_deleted_empty_and_full_each_after_its_question() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                var tree = ui.ctl<TreeView>(s, "trv_bookmarks");
                ui.click(s, "btn_newfolder");
                var f = ui.node(tree, "New folder");
                // The label is passed with spaces around it; the node must end up trimmed to Work
                // with folder image 0.
                ui.call(s, "trv_bookmarks_AfterLabelEdit", tree, new NodeLabelEditEventArgs(f, "  Work  "));
                ui.until(() => f.Text == "Work");
                Assert.Equal(0, ui.run(() => f.ImageIndex));
                ui.click_node(s, tree, f);
                add(s, "Test site", a.server + "/");
                Assert.NotNull(ui.node(tree, "Work/Test site"));

                ui.run(() => tree.SelectedNode = null);
                ui.click(s, "btn_newfolder");
                var empty = ui.node(tree, "New folder");
                ui.run(() => empty.EndEdit(true));
                ui.click_node(s, tree, empty);
                ui.click_later(s, "btn_delete_f");
                // An empty folder gets a plain delete question.
                Assert.Equal("Do you want to delete the folder New folder?", ui.msgbox("Yes"));
                ui.click_node(s, tree, f);
                ui.click_later(s, "btn_delete_f");
                // A folder that holds something gets a stronger question; No keeps it, and the
                // next Yes removes it with its link.
                Assert.Equal("The folder Work is not empty. Do you want to delete it with all it holds?", ui.msgbox("No"));
                Assert.Equal(1, ui.run(() => tree.Nodes.Count));
                ui.click_later(s, "btn_delete_f");
                ui.msgbox("Yes");
                Assert.Equal(0, ui.run(() => tree.Nodes.Count));
            }
        }

        [Fact]
        public void a_link_moves_into_a_folder_by_drag_and_drop() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                var tree = ui.ctl<TreeView>(s, "trv_bookmarks");
                ui.click(s, "btn_newfolder");
                ui.run(() => { ui.node(tree, "New folder").EndEdit(true); tree.SelectedNode = null; });
                add(s, "Test site", a.server + "/");
                var link = ui.node(tree, "Test site");
                var folder = ui.node(tree, "New folder");
                drag(s, tree, link, folder);
                Assert.Equal(1, ui.run(() => tree.Nodes.Count));
                Assert.NotNull(ui.node(tree, "New folder/Test site"));
                // The moved entry in m._teledit has its folder field set to 1.
                Assert.Contains(m._teledit.items, e => e.text == "Test site" && e.folder == 1);
            }
        }

        // the dialog of a user logged in, with the folder Work holding the link Wiki
        static settings work_with_wiki(app a, out TreeView tree, out TreeNode par_folder) {
            // The folder is selected before add, so Wiki is created inside it.
            var s = app.open_settings(a.start_logged_in("anna", "secret1"));
            tree = ui.ctl<TreeView>(s, "trv_bookmarks");
            par_folder = folder(s, "Work");
            ui.click_node(s, tree, par_folder);
            add(s, "Wiki", a.server + "/wiki/");
            return s;
        }

        [Fact]
        public void a_first_drag_dropped_on_the_middle_of_a_folder_with_links_leaves_the_tree_as_it_was() {
            using (var a = new app()) {
                TreeView tree; TreeNode f;
                var s = work_with_wiki(a, out tree, out f);
                ui.run(() => tree.SelectedNode = null);
                add(s, "Test site", a.server + "/");
                drag(s, tree, ui.node(tree, "Test site"), f);
                // The top level keeps Work before Test site, and Work still holds only Wiki.
                Assert.Equal(new[] { "Work", "Test site" }, ui.run(() => tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
                Assert.Equal(new[] { "Wiki" }, ui.run(() => f.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
            }
        }

        [Fact]
        public void a_link_dragged_in_over_the_nodes_is_dropped_into_the_folder_and_data_without_text_is_not() {
            using (var a = new app()) {
                TreeView tree; TreeNode f;
                var s = work_with_wiki(a, out tree, out f);
                // File-drop data with no text is dropped first and must leave tbx_link empty.
                ui.call(s, "trv_bookmarks_DragDrop", tree, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { "/tmp/a.html" }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                Assert.Equal("", ui.run(() => ui.ctl<TextBox>(s, "tbx_link").Text));

                var data = new DataObject(DataFormats.Text, a.server + "/news/");
                var e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link);
                ui.call(s, "trv_bookmarks_DragEnter", tree, e);
                foreach (var over in new[] { ui.node(tree, "Work/Wiki"), f }) {
                    // The cursor sits 2 pixels below each node's top. It passes over the child
                    // Wiki, then the folder itself, and each DragOver must keep the Link effect.
                    ui.run(() => { var r = over.Bounds; Cursor.Position = tree.PointToScreen(new Point(r.X + 4, r.Y + 2)); });
                    ui.call(s, "trv_bookmarks_DragOver", tree, e);
                    Assert.Equal(DragDropEffects.Link, e.Effect);
                }
                ui.call(s, "trv_bookmarks_DragDrop", tree, e);
                // The drop fills tbx_link with the dragged text and selects the folder the cursor
                // was last over.
                Assert.Equal(a.server + "/news/", ui.run(() => ui.ctl<TextBox>(s, "tbx_link").Text));
                Assert.Equal(f, ui.run(() => tree.SelectedNode));
            }
        }

        [Fact]
        public void the_browser_of_a_link_is_chosen_from_the_list() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                var list = ui.ctl<ListView>(s, "lvi_browserlist");
                var label = ui.ctl<Label>(s, "lbl_selected_browser");
                Assert.Equal("Standard browser", ui.run(() => label.Text));
                // Clicking the label shows the browser list.
                ui.call(s, "lbl_selected_browser_MouseClick", label, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.True(ui.run(() => list.Visible));
                Assert.Equal(new[] { "Standard browser", "Stub Browser" }, ui.run(() => list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()));
                ui.run(() => list.Items[1].Selected = true);
                ui.call(s, "lvi_browserlist_MouseClick", list, new MouseEventArgs(MouseButtons.Left, 1, 5, 25, 0));
                // A click in the list with the second entry selected hides the list and shows the
                // choice on the label.
                Assert.False(ui.run(() => list.Visible));
                Assert.Equal("Stub Browser", ui.run(() => label.Text));
                add(s, "Test site", a.server + "/");
                // The chosen browser name becomes the last line of the new link's Tag.
                Assert.EndsWith("\nStub Browser", tag(ui.node(ui.ctl<TreeView>(s, "trv_bookmarks"), "Test site")));
            }
        }

        [Fact]
        public void a_link_dropped_on_the_organize_tab_gets_its_page_title() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                var page = ui.ctl<TabPage>(s, "tbp_organize");
                ui.call(s, "Form2_DragDrop", page, new DragEventArgs(new DataObject(DataFormats.Text, a.server + "/news/"), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link));
                // The link box is filled at once; the description arrives later as the served page
                // title, which is why it is polled.
                Assert.Equal(a.server + "/news/", ui.run(() => ui.ctl<TextBox>(s, "tbx_link").Text));
                ui.until(() => ui.ctl<TextBox>(s, "tbx_description").Text == "LinkVault Test Site");
                Assert.True(ui.run(() => ui.ctl<Button>(s, "btn_add").Enabled));
            }
        }
    }
}
