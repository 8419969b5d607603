/*
 * Four wrapper classes each fix a button set and an icon and forward to mbox.fn_show, which shows
 * the box and turns the resulting DialogResult into its upper-case name, so callers compare plain
 * strings instead of enum values.
 */
using System.Windows.Forms;

namespace DranoLixMain {
    // modal message boxes; ShowBox returns the button pressed as "OK", "YES", "NO" or "CANCEL"
    public static class mboxinfo {
        public static string ShowBox(string par_text, string par_caption) { return mbox.fn_show(par_text, par_caption, MessageBoxButtons.OK, MessageBoxIcon.Information); }
    }

    public static class mboxwarn_ok {
        public static string ShowBox(string par_text, string par_caption) { return mbox.fn_show(par_text, par_caption, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
    }

    public static class mboxwarn_yn {
        public static string ShowBox(string par_text, string par_caption) { return mbox.fn_show(par_text, par_caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning); }
    }

    public static class mboxwarn_ync {
        public static string ShowBox(string par_text, string par_caption) { return mbox.fn_show(par_text, par_caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning); }
    }

    static class mbox {
        public static string fn_show(string par_text, string par_caption, MessageBoxButtons par_buttons, MessageBoxIcon par_icon) {
            // The enum name goes through ToString and then ToUpper, so DialogResult.Yes becomes
            // "YES" and DialogResult.Cancel becomes "CANCEL". Callers must compare in upper case.
            return MessageBox.Show(par_text, par_caption, par_buttons, par_icon).ToString().ToUpper();
        }
    }
}
