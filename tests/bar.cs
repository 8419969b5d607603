/*
 * Tests of the bookmark menu on the main form. A shared setup stores a folder with two links and a
 * top-level link on the server through its upload calls, then logs in with every option ticked.
 * The tests check the menu order and the site icons fetched from the server and kept in a file for
 * a later start with the server down. They also cover opening links through a logged browser run,
 * the address tooltip, dropping a link onto the bar, and keeping the bar's position across a
 * restart.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CymeTro.Tests {
    public class bar {
        static string[] texts(ToolStripMenuItem par_item) {
            // Each separator is written as a dash, so a whole drop-down compares as one string
            // array.
            return ui.run(() => par_item.DropDownItems.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "-" : i.Text).ToArray());
        }

        static ToolStripMenuItem item(ToolStripMenuItem par_item, string par_text) {
            // Single fails the test when no item, or more than one, carries the text.
            return ui.run(() => par_item.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == par_text));
        }

        static bool site_icon(Image par_image) {
            // Tells a fetched site icon from any other image by the colour of the pixel at (8, 8).
            return ui.run(() => ((Bitmap)par_image).GetPixel(8, 8).ToArgb() == Color.FromArgb(255, 0xf0, 0x90, 0x20).ToArgb());
        }

        static main start_with_bookmarks(app a) {
            a.create_user("anna", "secret1");
            // Work is a folder holding Wiki and Build, which name a browser of their own. News
            // sits at the top level with the standard browser.
            a.bookmarks(1, "secret1", "1|0|0|Work||", "2|0|1|Wiki|" + a.server + "/wiki/|Stub Browser", "3|2|1|Build|" + a.server + "/build/|Stub Browser",
                "4|1|0|News|" + a.server + "/news/|STANDARD");
            main m = a.start();
            var s = ui.form<settings>();
            // All three boxes are ticked, so the user and password are saved and the restart in
            // the first test logs in without the dialog.
            app.log_in(s, "anna", "secret1", true, true, true);
            ui.returned(s);
            return m;
        }

        [Fact]
        public void the_menu_shows_commercial_bookmarks_a_separator_then_folders_and_links_in_order_with_their_site_icons() {
            using (var a = new app()) {
                main m = start_with_bookmarks(a);
                // Two fixed entries from the server and a separator come before the user's
                // top-level items.
                Assert.Equal(new[] { "LinkVault offers", "LinkVault news", "-", "Work", "News" }, texts(m.mnu_main));
                var work = item(m.mnu_main, "Work");
                Assert.Equal(new[] { "Wiki", "Build", "-", "Open all in tabs" }, texts(work));
                // Icons arrive after the menu is built, so the test polls until the News icon is
                // in place.
                ui.until(() => site_icon(item(m.mnu_main, "News").Image));
                Assert.True(site_icon(item(work, "Wiki").Image));
                // The fetched icons are written to webicons.dat in the program's config folder.
                Assert.True(File.Exists(a.file("webicons.dat")));

                // the next start uses the kept icons: the site is down then
                a.stop_server();
                m = a.restart();
                // The restart shows a message box, answered Yes, before the menu fills with its
                // five entries.
                ui.msgbox("Yes");
                ui.until(() => m._activeuser != null && ui.run(() => m.mnu_main.DropDownItems.Count) == 5);
                Assert.True(site_icon(item(m.mnu_main, "News").Image));
            }
        }

        [Fact]
        public void a_link_opens_in_its_browser_or_warns_for_the_standard_one_and_open_all_opens_each_link() {
            using (var a = new app()) {
                main m = start_with_bookmarks(a);
                var work = item(m.mnu_main, "Work");
                ui.run(() => item(work, "Wiki").PerformClick());
                // Each browser run appends its address to the log file, so one line means exactly
                // one opening.
                ui.until(() => File.Exists(a.browserlog) && File.ReadAllLines(a.browserlog).Length == 1);
                Assert.Equal(new[] { a.server + "/wiki/" }, File.ReadAllLines(a.browserlog));

                // Posted rather than run, because the warning is a modal box that would block a
                // waiting UI call.
                ui.post(() => item(m.mnu_main, "News").PerformClick());
                // Opening News with the standard browser ends in this warning, which names the
                // bookmark and its address.
                Assert.Equal("The bookmark News (" + a.server + "/news/) could not be opened.", ui.msgbox("OK"));

                ui.run(() => item(work, "Open all in tabs").PerformClick());
                ui.until(() => File.ReadAllLines(a.browserlog).Length == 3);
                // Open all adds one line per link of the folder, after the earlier Wiki line.
                Assert.Equal(new[] { a.server + "/wiki/", a.server + "/wiki/", a.server + "/build/" }, File.ReadAllLines(a.browserlog));
            }
        }

        [Fact]
        public void the_link_tooltip_shows_the_address_when_switched_on() {
            using (var a = new app()) {
                main m = start_with_bookmarks(a);
                var news = item(m.mnu_main, "News");
                // The hover handler is called directly with the News item. The tooltip window,
                // read by reflection, then shows the link's address.
                ui.call(m, "pr_menuitemtooltip", news, System.EventArgs.Empty);
                var tip = (Control)ui.field(m.tt_menuitems, "tooltip_window");
                Assert.Equal(a.server + "/news/", ui.run(() => tip.Text));
                Assert.True(ui.run(() => m.tt_menuitems.Active && tip.Visible));
                // Leaving the item hides the tip again.
                ui.call(news, "OnMouseLeave", System.EventArgs.Empty);
                Assert.False(ui.run(() => tip.Visible));
            }
        }

        [Fact]
        public void a_link_dropped_on_the_bar_opens_the_organize_tab_with_the_link_and_its_page_title() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                // A text data object carrying the address is dropped by calling the form's
                // drag-drop handler directly.
                ui.call(m, "Form1_DragDrop", m, new DragEventArgs(new DataObject(DataFormats.Text, a.server + "/wiki/"), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link));
                var s = ui.form<settings>();
                Assert.Equal("tbp_organize", ui.run(() => ui.ctl<TabControl>(s, "tabControl1").SelectedTab.Name));
                Assert.Equal(a.server + "/wiki/", ui.run(() => ui.ctl<TextBox>(s, "tbx_link").Text));
                // The description is filled in later from the page's title, so it is polled.
                ui.until(() => ui.ctl<TextBox>(s, "tbx_description").Text == "LinkVault Test Site");
            }
        }

        [Fact]
        public void the_bar_is_placed_its_position_kept_on_exit_when_asked_and_the_tray_icon_shows_it_again() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1", true);
                // After an automatic login, the bar starts at (0, 0).
                Assert.Equal(new Point(0, 0), ui.run(() => m.Location));
                // without a window manager Mono can't minimize: the bar is hidden as Form1_Resize hides it when minimized
                ui.run(() => m.Hide());
                // Clicking the tray icon brings the hidden bar back in the normal window state.
                ui.call(m, "ni_minimized_Click", null, System.EventArgs.Empty);
                Assert.True(ui.run(() => m.Visible));
                Assert.Equal(FormWindowState.Normal, ui.run(() => m.WindowState));

                var s = app.open_settings(m);
                app.tab(s, "tbp_generel");
                // With save-geometry ticked, exiting writes the location into control.dat, as the
                // X value 420 shows.
                ui.run(() => ui.ctl<CheckBox>(s, "chb_save_geom").Checked = true);
                app.close(s);
                ui.run(() => m.Location = new Point(420, 300));
                ui.menu(m.mnu_tools.Items["mnu_tools_exit"]);
                // Exit may dispose the form or only hide it, so either ends the wait.
                ui.until(() => m.IsDisposed || !m.Visible);
                Assert.Contains("<X>420</X>", File.ReadAllText(a.file("control.dat")));
                m = a.restart();
                ui.until(() => m._activeuser != null);
                // An empty UI call runs only after the work already queued on the UI thread, such
                // as restoring the position.
                ui.run(() => { });
                Assert.Equal(new Point(420, 300), ui.run(() => m.Location));
            }
        }
    }
}
