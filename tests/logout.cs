/*
 * Checks the ways to log out, switch users and remove a saved user. Logging out from the dialog's
 * system tab clears the active user, disables mnu_bookmarks and empties the main menu, yet leaves
 * the name in cbx_user so the login can be pressed again. Logging out from the tools menu asks
 * whether to close. Afterwards that menu offers login and a change-user submenu of saved users.
 * Removing a saved user after a Yes answer drops it from the user list, from the combo box and
 * from what a restart reads back.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CymeTro.Tests {
    public class logout {
        [Fact]
        public void log_out_from_the_dialog_keeps_the_dialog_open_for_the_next_log_in() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                app.tab(s, "tbp_system");
                ui.click(s, "btn_logout");
                Assert.Null(m._activeuser);
                Assert.False(ui.run(() => m.mnu_bookmarks.Enabled));
                Assert.Equal(0, ui.run(() => m.mnu_main.DropDownItems.Count));
                // The name stays in cbx_user and btn_login stays enabled, so pressing it alone
                // logs anna back in.
                Assert.Equal("anna", ui.run(() => ui.ctl<ComboBox>(s, "cbx_user").Text));
                Assert.True(ui.run(() => ui.ctl<Button>(s, "btn_login").Enabled));
                ui.click(s, "btn_login");
                ui.until(() => m._activeuser != null);
                Assert.Equal("anna", m._activeuser.name);
            }
        }

        [Fact]
        public void log_out_from_the_bar_menu_then_change_user_from_the_bar_menu() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                a.create_user("bob", "secret2");
                ui.menu(m.mnu_tools.Items["mnu_tools_logout"]);
                // Answering No keeps the program open with nobody logged in, and enables
                // mnu_tools_login.
                Assert.Equal("You are logged out. Do you want to close DranoLix WebBookMarks?", ui.msgbox("No"));
                Assert.Null(m._activeuser);
                Assert.True(ui.run(() => m.mnu_tools.Items["mnu_tools_login"].Enabled));

                ui.menu(m.mnu_tools.Items["mnu_tools_login"]);
                var s = ui.form<settings>();
                // bob is logged in with both extra flags set, which makes him a second saved user
                // next to anna.
                app.log_in(s, "bob", "secret2", true, true);
                ui.returned(s);
                Assert.Equal("bob", m._activeuser.name);

                var change = (ToolStripMenuItem)m.mnu_tools.Items["mnu_tools_change_user"];
                Assert.True(ui.run(() => change.Enabled));
                // The change-user submenu has one entry per saved user name; clicking anna's entry
                // switches the active user without the dialog.
                var anna = ui.run(() => change.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "anna"));
                ui.menu(anna);
                ui.until(() => m._activeuser != null && m._activeuser.name == "anna");
                // anna's three menu items are back after the switch.
                Assert.Equal(3, ui.run(() => m.mnu_main.DropDownItems.Count));
            }
        }

        [Fact]
        public void a_saved_user_is_removed_after_the_question() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                a.create_user("bob", "secret2");
                var s = app.open_settings(m);
                app.tab(s, "tbp_system");
                ui.click(s, "btn_logout");
                // anna is still saved, so after bob logs in and then out, both names are in
                // cbx_user.
                app.log_in(s, "bob", "secret2", true, true);
                ui.until(() => m._activeuser != null);
                app.tab(s, "tbp_system");
                ui.click(s, "btn_logout");
                // picked from the list: Mono raises SelectedIndexChanged when the selected item is removed
                ui.run(() => ui.ctl<ComboBox>(s, "cbx_user").SelectedItem = "anna");
                ui.click_later(s, "btn_remove_user");
                // The question names the user picked in cbx_user; Yes removes that user.
                Assert.Equal("Do you want to remove the saved user anna from this computer?", ui.msgbox("Yes"));
                Assert.Equal(new[] { "bob" }, m._users.items.Select(u => u.name));
                // The combo box and m._users both keep only bob.
                Assert.Equal(new object[] { "bob" }, ui.run(() => ui.ctl<ComboBox>(s, "cbx_user").Items.Cast<object>().ToArray()));
                ui.run(() => s.Close());
                m = a.restart();
                ui.form<settings>();
                // The removal survives a restart.
                Assert.Equal(new[] { "bob" }, m._users.items.Select(u => u.name));
            }
        }
    }
}
