/*
 * End-to-end tests of the account part of the settings dialog. Each test runs against a fresh
 * local server and fills the dialog's text boxes and clicks its buttons as a user would. It then
 * checks the message box text, the main form's active user, and what the server reports on a
 * direct login. The button-state checks show which inputs keep creating, mailing or updating
 * disabled.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CymeTro.Tests {
    public class account {
        /// <summary>
        /// Reads Enabled on the UI thread, since controls are only touched there.
        /// </summary>
        static bool enabled(Form f, string par_name) { return ui.run(() => ui.ctl<Button>(f, par_name).Enabled); }

        [Fact]
        public void a_new_user_is_stored_only_when_complete_then_logged_in_with_the_chosen_options() {
            using (var a = new app()) {
                a.create_user("anna", "secret1");
                main m = a.start();
                var s = ui.form<settings>();
                app.tab(s, "tbp_new_user");
                app.type(s, "tbx_new_user", "carl");
                app.type(s, "tbx_new_email", "carl@mail");
                app.type(s, "tbx_new_passw_1", "pw1");
                app.type(s, "tbx_new_passw_2", "pw2");
                // Both fields are wrong here: the address has no dot after the @ and the passwords
                // differ.
                Assert.False(enabled(s, "btn_create_user"));
                app.type(s, "tbx_new_email", "Carl@Mail.dk");
                // A valid address alone is not enough while the two passwords still differ.
                Assert.False(enabled(s, "btn_create_user"));
                app.type(s, "tbx_new_passw_2", "pw1");
                Assert.True(enabled(s, "btn_create_user"));
                // Show-link is switched off before creating, so the server's login answer must
                // carry F for it while open-all stays at T.
                ui.run(() => ui.ctl<CheckBox>(s, "chb_showlink").Checked = false);
                ui.click_later(s, "btn_create_user");
                Assert.Equal("The user carl has been created.", ui.msgbox("OK"));
                Assert.Equal("carl", m._activeuser.name);
                // The mixed-case address typed above is stored in lower case.
                Assert.Equal("carl@mail.dk", m._activeuser.email);
                string answer = a.login("carl", "pw1");
                Assert.Contains("(  medlshowlink)F(/  medlshowlink)", answer);
                Assert.Contains("(  medlopenall)T(/  medlopenall)", answer);

                // A name that differs from an existing user only in case counts as taken.
                app.type(s, "tbx_new_user", "Anna");
                app.type(s, "tbx_new_email", "other@mail.dk");
                app.type(s, "tbx_new_passw_1", "pw3");
                app.type(s, "tbx_new_passw_2", "pw3");
                ui.click_later(s, "btn_create_user");
                Assert.Equal("The user name Anna is already taken.", ui.msgbox("OK"));
            }
        }

        [Fact]
        public void personal_data_are_changed_on_the_server_in_the_saved_user_and_in_the_texts_unless_the_name_is_taken() {
            using (var a = new app()) {
                a.create_user("bob", "secret2");
                main m = a.start_logged_in("anna", "secret1");
                var s = app.open_settings(m);
                app.tab(s, "tbp_user_data");
                // Nothing has been changed yet, so the update button starts disabled.
                Assert.False(enabled(s, "btn_update"));
                app.type(s, "tbx_corr_user", "bob");
                ui.click_later(s, "btn_update");
                Assert.Equal("The user name bob is already taken.", ui.msgbox("OK"));

                app.type(s, "tbx_corr_user", "annie");
                app.type(s, "tbx_corr_email", "annie@mail.dk");
                app.type(s, "tbx_corr_passw_1", "secret9");
                app.type(s, "tbx_corr_passw_2", "secret9");
                // Choosing another language along with the data change makes the confirmation and
                // every text on both forms come out in that language.
                ui.run(() => ui.ctl<ComboBox>(s, "cbx_language").SelectedItem = "Dansk");
                ui.click_later(s, "btn_update");
                Assert.Equal("anna hedder nu annie; dataene er ændret.", ui.msgbox("OK"));
                Assert.Equal("Bogmærker", ui.run(() => m.mnu_main.Text));
                Assert.Equal("Log ud", ui.run(() => ui.ctl<Button>(s, "btn_logout").Text));
                Assert.Contains("(  language)Dansk(/  language)", a.login("annie", "secret9"));
                // The first entry of the main form's saved user list holds the new name and
                // password as well.
                Assert.Equal("annie", m._users.items[0].name);
                Assert.Equal("secret9", m._users.items[0].password);
                // After the rename, a login with the old name is refused by the server.
                Assert.Contains("MEDLEM FINDES IKKE", a.login("anna", "secret1"));
            }
        }

        [Fact]
        public void forgot_password_mails_it_to_a_known_address_and_refuses_an_unknown_one() {
            using (var a = new app()) {
                a.create_user("anna", "secret1", "anna@mail.dk");
                a.start();
                var s = ui.form<settings>();
                app.type(s, "tbx_forgot_pass_email", "anna@mail");
                // An address without a dot after the @ keeps the mail button disabled.
                Assert.False(enabled(s, "btn_forgot_passw"));
                app.type(s, "tbx_forgot_pass_email", "nobody@mail.dk");
                ui.click_later(s, "btn_forgot_passw");
                Assert.Equal("No user has this e-mail address.", ui.msgbox("OK"));
                // A refused address sends nothing, so no mail file appears in the server's data
                // folder.
                Assert.False(File.Exists(Path.Combine(a.data, "outbox.txt")));
                app.type(s, "tbx_forgot_pass_email", "anna@mail.dk");
                ui.click_later(s, "btn_forgot_passw");
                Assert.Equal("Your password has been sent to anna@mail.dk.", ui.msgbox("OK"));
                // The local server records outgoing mail in outbox.txt in its data folder, which
                // lets the test read the recipient and the password.
                string mail = File.ReadAllText(Path.Combine(a.data, "outbox.txt"));
                Assert.Contains("To: anna@mail.dk", mail);
                Assert.Contains("Password: secret1", mail);
            }
        }
    }
}
