/*
 * xUnit tests that start the app, fetch the settings form with ui.form, then check what the main
 * bar shows: its English texts, its icons, and which browser entries from the local machine
 * registry reach its list.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace CymeTro.Tests {
    public class start {
        [Fact]
        public void the_bar_loads_with_its_icons_and_english_texts_then_asks_for_a_login() {
            using (var a = new app()) {
                main m = a.start();
                var s = ui.form<settings>();
                Assert.Equal("Organize and Settings", ui.run(() => s.Text));
                Assert.Equal("Log In", ui.run(() => ui.ctl<Button>(s, "btn_login").Text));
                Assert.Equal("BookMarks", ui.run(() => m.mnu_main.Text));
                Assert.NotNull(m.ic_online);
                Assert.NotNull(m.im_iroot);
                Assert.Equal(2, ui.run(() => m.il_icons.Images.Count));
            }
        }

        [Fact]
        public void a_browser_entry_without_an_open_command_is_passed_over() {
            const string key = @"SOFTWARE\Clients\StartMenuInternet\nocommand";
            using (var a = new app()) {
                // Only a display name is set, with no command beneath the key, so the list must
                // still hold just Stub Browser.
                Registry.LocalMachine.CreateSubKey(key).SetValue("", "No Command");
                try {
                    main m = a.start();
                    ui.form<settings>();
                    // Each item keeps the browser name before the first newline, and only that
                    // part is compared.
                    Assert.Equal(new[] { "Stub Browser" }, m.ls_browsers.Select(b => b.Split('\n')[0]));
                }
                finally { Registry.LocalMachine.DeleteSubKeyTree(key); }
            }
        }
    }
}
