/*
 * Tests of the General tab of the settings dialog and of what it keeps between starts. The
 * settings covered are the default language, always on top, the password eye, the last position,
 * start with Windows, and the show-link and open-all options. Each test changes a setting and
 * checks its effect at once. It then checks control.dat, the registry Run key or the server's
 * login answer, and restarts to see the setting restored.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace CymeTro.Tests {
    public class general {
        /// <summary>
        /// Sets a check box on the UI thread, so its change handler runs there as it would for a
        /// user's click.
        /// </summary>
        static void check(Form f, string par_name, bool par_checked) { ui.run(() => ui.ctl<CheckBox>(f, par_name).Checked = par_checked); }

        static object run_value() {
            // The program's value under the current user's Run key, or null when there is none.
            return Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").GetValue("CymeTro");
        }

        [Fact]
        public void the_default_language_switches_every_text_and_stays_for_the_next_start() {
            using (var a = new app()) {
                main m = a.start();
                var s = ui.form<settings>();
                app.tab(s, "tbp_generel");
                // The new language applies at once to the main menu, the tools menu and the
                // settings dialog with its tabs.
                ui.run(() => ui.ctl<ComboBox>(s, "cbx_gen_language").SelectedItem = "Dansk");
                Assert.Equal("Bogmærker", ui.run(() => m.mnu_main.Text));
                Assert.Equal("Afslut", ui.run(() => m.mnu_tools.Items["mnu_tools_exit"].Text));
                Assert.Equal("Log ind", ui.run(() => ui.ctl<Button>(s, "btn_login").Text));
                Assert.Equal("Generelt", ui.run(() => ui.ctl<TabPage>(s, "tbp_generel").Text));
                // With nobody logged in, closing the dialog asks whether to quit. Answering No
                // keeps the program running.
                ui.post(() => s.Close());
                Assert.Equal("Ingen er logget ind. Vil du lukke DranoLix WebBookMarks?", ui.msgbox("No"));
                // The language is written to control.dat, which the restart reads back.
                Assert.Contains("<defaultlanguage>Dansk</defaultlanguage>", File.ReadAllText(a.file("control.dat")));
                m = a.restart();
                s = ui.form<settings>();
                Assert.Equal("Bogmærker", ui.run(() => m.mnu_main.Text));
                Assert.Equal("Log ind", ui.run(() => ui.ctl<Button>(s, "btn_login").Text));
            }
        }

        [Fact]
        public void always_on_top_password_eye_last_position_and_start_with_windows_are_kept() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1");
                // After a fresh login the bar is on top.
                Assert.True(ui.run(() => m.TopMost));
                var s = app.open_settings(m);
                app.tab(s, "tbp_user_data");
                Assert.True(ui.run(() => ui.ctl<PictureBox>(s, "pbx_eye_mod_a").Visible));
                app.tab(s, "tbp_generel");
                // Unticking show-eye hides the eye on the user data tab at once, as the next check
                // shows.
                check(s, "chb_topmost", false);
                check(s, "chb_show_eye", false);
                app.tab(s, "tbp_user_data");
                Assert.False(ui.run(() => ui.ctl<PictureBox>(s, "pbx_eye_mod_a").Visible));
                app.tab(s, "tbp_generel");
                check(s, "chb_always_save_geom", true);
                check(s, "chb_start_with_windows", true);
                app.close(s);
                Assert.False(ui.run(() => m.TopMost));
                // Closing the dialog applies the options: the bar leaves the top and the Run entry
                // appears.
                Assert.NotNull(run_value());
                string control = File.ReadAllText(a.file("control.dat"));
                Assert.Contains("<ontop>false</ontop>", control);
                Assert.Contains("<showeye>false</showeye>", control);
                Assert.Contains("<savelastposition>true</savelastposition>", control);

                ui.run(() => m.Location = new Point(300, 200));
                ui.menu(m.mnu_tools.Items["mnu_tools_exit"]);
                ui.until(() => m.IsDisposed || !m.Visible);
                m = a.restart();
                s = ui.form<settings>();
                // After the restart the login dialog shows no eye either, since show-eye was saved
                // as false.
                Assert.False(ui.run(() => ui.ctl<PictureBox>(s, "pbx_eye_con").Visible));
                app.tab(s, "tbp_generel");
                Assert.True(ui.run(() => ui.ctl<CheckBox>(s, "chb_start_with_windows").Checked));
                // Unticking start-with-Windows before logging in removes the Run entry once the
                // login completes.
                check(s, "chb_start_with_windows", false);
                app.log_in(s, "anna", "secret1");
                ui.returned(s);
                Assert.Null(run_value());
                // With save-last-position on, the location set before exit comes back after the
                // restart.
                Assert.Equal(new Point(300, 200), ui.run(() => m.Location));
                Assert.False(ui.run(() => m.TopMost));
            }
        }

        [Fact]
        public void show_link_and_open_all_in_tabs_are_sent_to_the_server_and_come_back_on_the_next_log_in() {
            using (var a = new app()) {
                main m = a.start_logged_in("anna", "secret1", true);
                // After an automatic login the link tooltip is active.
                Assert.True(ui.run(() => m.tt_menuitems.Active));
                var s = app.open_settings(m);
                app.tab(s, "tbp_generel");
                check(s, "chb_showlink", false);
                check(s, "chb_openallintabs", false);
                app.close(s);
                Assert.False(ui.run(() => m.tt_menuitems.Active));
                string answer = a.login("anna", "secret1");
                // Both options are stored on the server, whose login answer now carries F for
                // each.
                Assert.Contains("(  medlshowlink)F(/  medlshowlink)", answer);
                Assert.Contains("(  medlopenall)F(/  medlopenall)", answer);
                m = a.restart();
                ui.until(() => m._activeuser != null);
                // The user loaded after the restart has both options off, and the tooltip stays
                // inactive.
                Assert.False(m._activeuser.showlink);
                Assert.False(m._activeuser.openalloption);
                Assert.False(ui.run(() => m.tt_menuitems.Active));
            }
        }
    }
}
