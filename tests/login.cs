/*
 * Covers logging in with a saved user, password and autologin, and what happens on a wrong
 * password, an unknown user, a block, an unreachable server, a newer language table, and a user
 * saved without a password. Each test wraps an app instance in using, so it is disposed at the
 * end. restart() returns a fresh main, which lets a test check what comes back from the saved
 * files users.dat, bookmarks.dat and languages.dat.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CymeTro.Tests {
    public class login {
        [Fact]
        public void log_in_with_saved_user_password_and_autologin_then_the_next_start_logs_in_by_itself() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1", true);
                Assert.Equal("anna", m._activeuser.name);
                // A successful login writes both data files into the config folder.
                Assert.True(File.Exists(a.file("users.dat")));
                Assert.True(File.Exists(a.file("bookmarks.dat")));
                // The main menu holds the two entries served for this user plus a third item whose
                // text is empty.
                Assert.Equal(new[] { "LinkVault offers", "LinkVault news", "" }, ui.run(() => m.mnu_main.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
                Assert.True(ui.run(() => m.mnu_bookmarks.Enabled));

                m = a.restart();
                ui.until(() => m._activeuser != null);
                // After the restart the user becomes active without the settings dialog ever
                // opening.
                Assert.False(ui.open<settings>());
                Assert.Equal("anna", m._activeuser.name);
                Assert.Equal(3, ui.run(() => m.mnu_main.DropDownItems.Count));
            }
        }

        [Fact]
        public void wrong_password_unknown_user_and_blocking_each_give_their_message() {
            using (var a = new app()) {
                a.create_user("anna", "secret1");
                a.start();
                var s = ui.form<settings>();
                app.log_in(s, "bob", "x");
                Assert.Equal("The user bob does not exist.", ui.msgbox("OK"));
                // The loop runs four times (i = 1 to 4), and each wrong password gives the plain
                // message. The fifth wrong one, just after the loop, triggers the block.
                for (int i = 1; i < 5; i++) {
                    app.log_in(s, "anna", "wrong");
                    Assert.Equal("The password is wrong.", ui.msgbox("OK"));
                }
                app.log_in(s, "anna", "wrong");
                Assert.Equal("Too many wrong passwords. The user is blocked; try again in 10 minutes.", ui.msgbox("OK"));
                app.log_in(s, "anna", "secret1");
                // While the block lasts, even the right password is refused, with its own message
                // and a waiting time in minutes.
                Assert.Equal("The user is still blocked after too many wrong passwords. Try again in 20 minutes.", ui.msgbox("OK"));
                // No user becomes active and the settings dialog stays open.
                Assert.Null(app.frm._activeuser);
                Assert.True(ui.open<settings>());
            }
        }

        [Fact]
        public void with_the_server_down_the_program_asks_then_logs_in_offline_with_the_saved_bookmarks() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                ui.menu(m.mnu_tools.Items["mnu_tools_logout"]);
                // Answering No keeps the program running after the logout, so the server can be
                // stopped and the program restarted.
                Assert.Equal("You are logged out. Do you want to close DranoLix WebBookMarks?", ui.msgbox("No"));
                a.stop_server();
                m = a.restart();
                Assert.StartsWith("There is no connection to the server.", ui.msgbox("Yes"));
                var s = ui.form<settings>();
                // Offline, cbx_user is DropDownList, so only saved user names can be picked;
                // picking anna fills in her saved password.
                Assert.Equal(ComboBoxStyle.DropDownList, ui.run(() => ui.ctl<ComboBox>(s, "cbx_user").DropDownStyle));
                ui.run(() => ui.ctl<ComboBox>(s, "cbx_user").SelectedItem = "anna");
                Assert.Equal("secret1", ui.run(() => ui.ctl<TextBox>(s, "tbx_passw").Text));
                ui.click_later(s, "btn_login");
                // The login first reports the server failure, then goes on offline: bl_no_db is
                // set and the three menu items come from the saved bookmarks.
                Assert.StartsWith("The server could not carry out the request.", ui.msgbox("OK"));
                ui.returned(s);
                Assert.True(m.bl_no_db);
                Assert.Equal("anna", m._activeuser.name);
                Assert.Equal(3, ui.run(() => m.mnu_main.DropDownItems.Count));
            }
        }

        [Fact]
        public void a_language_table_of_another_version_is_fetched_saved_and_used_on_the_next_start() {
            using (var a = new app()) {
                Directory.CreateDirectory(Path.Combine(a.config, "DranoLix WebBookMarks"));
                // languages.dat is seeded with src/languages.xml, so the first start lists English
                // alone.
                File.Copy(Path.Combine(app.root, "src", "languages.xml"), a.file("languages.dat"));
                main m = a.start();
                ui.form<settings>();
                Assert.Equal(new[] { "English" }, m.ls_languages.ToArray());
                // The file is polled until a background fetch has rewritten it with version
                // 002.00, which also holds Dansk; only the next start lists both languages.
                ui.until(() => File.ReadAllText(a.file("languages.dat")).Contains("<version>002.00</version>"));
                Assert.Contains("<languagename>Dansk</languagename>", File.ReadAllText(a.file("languages.dat")));
                m = a.restart();
                ui.form<settings>();
                Assert.Equal(new[] { "English", "Dansk" }, m.ls_languages.ToArray());

                // an update whose list can't be had keeps the table there is
                a.stop_server();
                // The update is started by hand with the server down. It shows two message boxes,
                // leaves the saved table as it was, and text lookups keep working.
                ui.run(() => m.bg_updatelanguage.RunWorkerAsync());
                Assert.StartsWith("The server could not carry out the request.", ui.msgbox("OK"));
                ui.msgbox("OK");
                ui.until(() => !m.bg_updatelanguage.IsBusy);
                Assert.Contains("<languagename>Dansk</languagename>", File.ReadAllText(a.file("languages.dat")));
                Assert.Equal("You are logged out. Do you want to close DranoLix WebBookMarks?", ui.run(() => m.fn_get_control_text("txtsignout")));
            }
        }

        [Fact]
        public void a_saved_user_without_a_saved_password_logs_in_only_with_the_password_typed() {
            using (var a = new app()) {
                a.create_user("anna", "secret1");
                main m = a.start();
                var s = ui.form<settings>();
                app.log_in(s, "anna", "secret1", true);
                ui.returned(s);
                s = app.open_settings(m);
                app.tab(s, "tbp_system");
                ui.click(s, "btn_logout");
                // After the logout the password box is empty, so the password was not saved with
                // the user.
                Assert.Equal("", ui.run(() => ui.ctl<TextBox>(s, "tbx_passw").Text));
                app.log_in(s, "anna", "wrong", true);
                Assert.Equal("The password is wrong.", ui.msgbox("OK"));
                // A wrong typed password makes no user active.
                Assert.Null(m._activeuser);
                app.log_in(s, "anna", "secret1", true);
                ui.until(() => m._activeuser != null);
                Assert.Equal("anna", m._activeuser.name);
            }
        }
    }
}
