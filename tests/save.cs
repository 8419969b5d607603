/*
 * Tests how saved changes reach the server, the main menu and the local bookmarks.dat, and how
 * closing with unsaved changes and failed uploads behave. Each test checks the server side with a
 * fresh a.login and searches its response for the entry text.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CymeTro.Tests {
    public class save {
        /// <summary>
        /// Returns the texts of a menu's drop-down items, read inside ui.run.
        /// </summary>
        static string[] menu_texts(ToolStripMenuItem par_item) {
            return ui.run(() => par_item.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
        }

        [Fact]
        public void save_uploads_the_changes_then_the_menu_bookmarks_file_and_the_next_log_in_show_them() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1", true);
                var s = app.open_settings(m);
                var tree = ui.ctl<TreeView>(s, "trv_bookmarks");
                var f = organize.folder(s, "Work");
                ui.click_node(s, tree, f);
                organize.add(s, "Test site", a.server + "/");
                // The file size before saving is kept so the test can check that the saved file
                // grew.
                long before = new FileInfo(a.file("bookmarks.dat")).Length;
                ui.click(s, "btn_save");
                ui.until(() => menu_texts(m.mnu_main).Contains("Work"));
                Assert.Contains("(  text)Work(/  text)", a.login("anna", "secret1"));
                Assert.Contains("(  text)Test site(/  text)", a.login("anna", "secret1"));
                // One save moves the user's dbversion to 2.
                Assert.Equal("2", m._activeuser.dbversion);
                Assert.True(new FileInfo(a.file("bookmarks.dat")).Length > before);
                var work = (ToolStripMenuItem)ui.run(() => m.mnu_main.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Work"));
                Assert.Equal(new[] { "Test site" }, menu_texts(work));

                // The login used the third flag, so the restart logs in by itself and rebuilds the
                // Work submenu from the saved data.
                m = a.restart();
                ui.until(() => m._activeuser != null);
                work = (ToolStripMenuItem)ui.run(() => m.mnu_main.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Work"));
                Assert.Equal(new[] { "Test site" }, menu_texts(work));
            }
        }

        [Fact]
        public void closing_with_unsaved_changes_asks_cancel_stays_no_drops_yes_saves() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                organize.add(s, "Dropped", a.server + "/a/");
                ui.post(() => s.Close());
                // Cancel keeps the dialog open with its changes.
                Assert.Equal("Your bookmarks have been changed. Do you want to save them?", ui.msgbox("Cancel"));
                Assert.True(ui.open<settings>());
                ui.post(() => s.Close());
                // No closes the dialog and drops the change; the server never gets Dropped.
                ui.msgbox("No");
                ui.returned(s);
                Assert.DoesNotContain("Dropped", a.login("anna", "secret1"));

                s = app.open_settings(m);
                organize.add(s, "Kept", a.server + "/b/");
                ui.post(() => s.Close());
                // Yes saves before closing, and the menu is polled until Kept appears.
                ui.msgbox("Yes");
                ui.until(() => menu_texts(m.mnu_main).Contains("Kept"));
                Assert.Contains("(  text)Kept(/  text)", a.login("anna", "secret1"));
                Assert.Contains("Kept", menu_texts(m.mnu_main));
            }
        }

        [Fact]
        public void a_version_conflict_or_a_server_gone_during_the_upload_is_reported_and_nothing_changes() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                // another computer saved in between
                a.get("/webbookm/deltempwbm.php?par1=1&par2=&par3=secret1&par4=1");
                // Both requests go straight to the server while the program's copy stays as it
                // was.
                a.get("/webbookm/oprwbm.php?par1=1&par2=&par3=secret1&par4=1");
                var s = app.open_settings(m);
                organize.add(s, "Test site", a.server + "/");
                ui.click_later(s, "btn_save");
                // The save stops with the conflict message, and neither the server nor the menu
                // gets the new link.
                Assert.StartsWith("The bookmarks were changed on another computer.", ui.msgbox("OK"));
                Assert.DoesNotContain("Test site", a.login("anna", "secret1"));
                Assert.DoesNotContain("Test site", menu_texts(m.mnu_main));

                s = app.open_settings(m);
                organize.add(s, "Test site", a.server + "/");
                // The server is stopped after the edit and before the save, so the upload itself
                // fails and the menu stays unchanged.
                a.stop_server();
                ui.click_later(s, "btn_save");
                Assert.StartsWith("The server could not carry out the request.", ui.msgbox("OK"));
                Assert.DoesNotContain("Test site", menu_texts(m.mnu_main));
            }
        }
    }
}
