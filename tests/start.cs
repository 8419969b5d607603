using System.Windows.Forms;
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
    }
}
