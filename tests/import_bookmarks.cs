/*
 * Drives the bookmark import from the settings dialog and checks the tree it produces. Each test
 * starts a logged-in instance and opens the import form from the tab tbp_generel. It fills in a
 * file path, flips any chosen check boxes and presses import. The bookmark tree is then flattened
 * by shape into one string and compared with the expected layout. The shared file bookmarks.html
 * gives Work[Wiki,Tools[Build]],News, and the tests vary the starting tree, the options, the
 * target folder and the input file, including inputs that must be turned away with a message.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CymeTro.Tests {
    public class import_bookmarks {
        /// <summary>
        /// One fixture path under app.root, shared read-only by every test that imports the
        /// standard file.
        /// </summary>
        static readonly string file = Path.Combine(app.root, "tests", "data", "bookmarks.html");

        /// <summary>
        /// Recursive: each node's text, then its children in square brackets if it has any, all
        /// joined by commas with no spaces. Example: Work holding Wiki and Tools, with Tools
        /// holding Build, gives "Work[Wiki,Tools[Build]]". An empty collection gives "", and an
        /// empty folder prints like a plain link.
        /// </summary>
        static string shape(TreeNodeCollection par_nodes) {
            return string.Join(",", par_nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "[" + shape(n.Nodes) + "]" : "")));
        }

        /// <summary>
        /// Looks up trv_bookmarks on the dialog and computes its shape inside ui.run.
        /// </summary>
        static string tree_shape(settings s) { var t = ui.ctl<TreeView>(s, "trv_bookmarks"); return ui.run(() => shape(t.Nodes)); }

        /// <summary>
        /// Selects tbp_generel first, presses btn_import_bookmarks with click_later, and returns
        /// the import form found by ui.form.
        /// </summary>
        static import open_import(settings s) {
            app.tab(s, "tbp_generel");
            ui.click_later(s, "btn_import_bookmarks");
            return ui.form<import>();
        }

        /// <summary>
        /// Each name in par_choices is looked up with Find and searchAll set to true, and its
        /// Checked value is inverted, not set. So the outcome depends on each box's default, and
        /// naming a box twice leaves it as it was. dynamic accepts any control type with a Checked
        /// property. A name that matches nothing makes the [0] index throw.
        /// </summary>
        static void run_import(settings s, string par_file, params string[] par_choices) {
            var d = open_import(s);
            app.type(d, "tbx_file", par_file);
            ui.run(() => { foreach (var c in par_choices) { ((dynamic)d.Controls.Find(c, true)[0]).Checked = !((dynamic)d.Controls.Find(c, true)[0]).Checked; } });
            ui.click(d, "btn_import");
            ui.returned(d);
        }

        /// <summary>
        /// add puts a new link inside the selected folder (see Work/Test site in the organize
        /// tests), so the selection is cleared first to put the link at the top level.
        /// </summary>
        static void link(settings s, string par_text, string par_link) {
            ui.run(() => ui.ctl<TreeView>(s, "trv_bookmarks").SelectedNode = null);
            organize.add(s, par_text, par_link);
        }

        [Fact]
        public void a_browser_bookmark_file_is_imported_into_an_empty_list_then_saved_into_the_menu() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                run_import(s, file);
                // Imported into an empty list, the tree matches the file's layout exactly.
                Assert.Equal("Work[Wiki,Tools[Build]],News", tree_shape(s));
                var indexes = m._teledit.items.Select(e => e.index).ToArray();
                // The expected shape has five nodes (Work, Wiki, Tools, Build, News), and each
                // entry must carry its own index value.
                Assert.Equal(5, indexes.Distinct().Count());
                // After a successful import the dialog shows the organize tab.
                Assert.Equal("tbp_organize", ui.run(() => ui.ctl<TabControl>(s, "tabControl1").SelectedTab.Name));
                ui.click(s, "btn_save");
                // The menu is polled until Work appears, and only then is the server's login
                // response checked for the nested link Build.
                ui.until(() => ui.run(() => m.mnu_main.DropDownItems.Cast<ToolStripItem>().Any(i => i.Text == "Work")));
                Assert.Contains("(  text)Build(/  text)", a.login("anna", "secret1"));
                var work = (ToolStripMenuItem)ui.run(() => m.mnu_main.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Work"));
                // The Work submenu keeps the file's order of its two children.
                Assert.Equal(new[] { "Wiki", "Tools" }, ui.run(() => work.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
            }
        }

        [Fact]
        public void names_folders_and_links_already_there_are_skipped_merged_or_renamed_as_chosen() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                // Before the import there is a folder Work, a link News with a different address,
                // and a link Headlines.
                organize.folder(s, "Work");
                link(s, "News", "http://127.0.0.1:9/other/");
                link(s, "Headlines", "http://127.0.0.1:9/news/");
                run_import(s, file);
                // With the default options the import adds no second Work, News or Headlines at
                // the top level; Wiki and Tools end up inside the existing Work.
                Assert.Equal("Work[Wiki,Tools[Build]],News,Headlines", tree_shape(s));
                run_import(s, file, "chb_name_rename", "chb_folder_rename", "chb_link_skip");
                // After flipping the three boxes, a second import adds copies named with the
                // suffix " (1)": Work (1) with the full subtree, and News (1).
                Assert.Equal("Work[Wiki,Tools[Build]],News,Headlines,Work (1)[Wiki,Tools[Build]],News (1)", tree_shape(s));
            }
        }

        [Fact]
        public void into_a_chosen_folder_and_with_the_list_cleared_first() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                organize.folder(s, "Mine");
                link(s, "Old", "http://127.0.0.1:9/old/");
                var d = open_import(s);
                var folders = ui.ctl<TreeView>(d, "trv_folders");
                // The target list has a root Bookmarks that shows only folders; the link Old is
                // not listed.
                Assert.Equal("Bookmarks[Mine]", ui.run(() => shape(folders.Nodes)));
                // Nodes[0].Nodes[0] is Mine under the Bookmarks root, so the import goes into
                // Mine.
                ui.run(() => folders.SelectedNode = folders.Nodes[0].Nodes[0]);
                app.type(d, "tbx_file", file);
                ui.click(d, "btn_import");
                ui.returned(d);
                Assert.Equal("Mine[Work[Wiki,Tools[Build]],News],Old", tree_shape(s));
                // With chb_clear flipped, Mine and Old are gone and only the file's layout
                // remains.
                run_import(s, file, "chb_clear");
                Assert.Equal("Work[Wiki,Tools[Build]],News", tree_shape(s));
            }
        }

        [Fact]
        public void a_file_of_links_without_folders_is_imported() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                string links = Path.Combine(a.dir, "links.html");
                // A list with no H3 folder headers; its links must arrive at the top level in file
                // order.
                File.WriteAllText(links, "<DL><p>\n<DT><A HREF=\"http://127.0.0.1:9/wiki/\">Wiki</A>\n<DT><A HREF=\"http://127.0.0.1:9/news/\">News</A>\n</DL><p>\n");
                run_import(s, links);
                Assert.Equal("Wiki,News", tree_shape(s));
            }
        }

        [Fact]
        public void no_path_a_missing_file_a_file_without_links_and_a_damaged_file_each_give_their_message() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                var d = open_import(s);
                // Checked in turn on the same open dialog: no path, missing file, missing parent
                // folder, a file whose only folder is empty, and a file cut off inside an anchor.
                // Both of the last two give the same message.
                ui.click_later(d, "btn_import");
                Assert.Equal("Please give the path of a bookmark file.", ui.msgbox("OK"));
                app.type(d, "tbx_file", Path.Combine(a.dir, "none.html"));
                ui.click_later(d, "btn_import");
                Assert.Equal("The file does not exist.", ui.msgbox("OK"));
                app.type(d, "tbx_file", Path.Combine(a.dir, "nofolder", "none.html"));
                ui.click_later(d, "btn_import");
                Assert.Equal("The folder does not exist.", ui.msgbox("OK"));
                File.WriteAllText(Path.Combine(a.dir, "empty.html"), "<DL><p>\n<DT><H3>Empty</H3>\n<DL><p>\n</DL><p>\n</DL><p>\n");
                app.type(d, "tbx_file", Path.Combine(a.dir, "empty.html"));
                ui.click_later(d, "btn_import");
                Assert.Equal("The file holds no bookmarks that can be imported.", ui.msgbox("OK"));
                File.WriteAllText(Path.Combine(a.dir, "damaged.html"), "<DL><p>\n<DT><A HREF=\"http://127.0.0.1:9/x/\">Cut off");
                app.type(d, "tbx_file", Path.Combine(a.dir, "damaged.html"));
                ui.click_later(d, "btn_import");
                Assert.Equal("The file holds no bookmarks that can be imported.", ui.msgbox("OK"));
                // None of the failures closes the dialog. Closing it by hand records CANCEL and
                // leaves the tree empty.
                Assert.True(ui.open<import>());
                ui.run(() => d.Close());
                Assert.Equal("CANCEL", s.st_form3_report);
                Assert.Equal("", tree_shape(s));
            }
        }
    }
}
