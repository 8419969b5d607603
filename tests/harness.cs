/*
 * Drives the program inside the test process. The ui class owns one STA thread running a message
 * loop, and every control access is sent to it: a run call waits for it, while a post call returns
 * at once for actions that open a modal dialog. The app class gives each test fresh config and
 * data folders, a free local port served by a python script, and environment variables that point
 * the program at them. It also starts and restarts the main form and fills dialogs as a user
 * would. Test parallelism is off because the UI thread and the static main form are shared.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CymeTro.Tests {
    // One UI thread for the whole run, as the program's own; tests act on it as a user would.
    public static class ui {
        /// <summary>
        /// The UI thread's synchronization context, through which every posted action goes.
        /// </summary>
        static SynchronizationContext ctx;
        static Thread thread;
        /// <summary>
        /// Exceptions from posted actions, kept until the next wait rethrows the first one.
        /// </summary>
        static readonly List<Exception> errors = new List<Exception>();

        /// <summary>
        /// Runs once per process. It creates the UI thread, installs a Windows Forms context on it,
        /// and blocks until that context exists, since run and post need it.
        /// </summary>
        static ui() {
            var ready = new ManualResetEvent(false);
            SynchronizationContext made = null;
            thread = new Thread(() => {
                made = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(made);
                // Signals before Application.Run, which does not return. Posted work waits in the
                // thread's queue until the loop pumps it.
                ready.Set();
                Application.Run();
            });
            // Windows Forms expects its controls on an STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread lets the test process exit while the loop still runs.
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            ctx = made;
        }

        public static T run<T>(Func<T> f) {
            // On the UI thread itself, a post would only run after this call returns, so f is
            // called directly.
            if (Thread.CurrentThread == thread) { return f(); }
            T result = default(T); Exception error = null;
            var done = new ManualResetEvent(false);
            ctx.Post(_ => { try { result = f(); } catch (Exception e) { error = e; } done.Set(); }, null);
            // A modal dialog opened inside f keeps done unset, so the call times out after 20 s.
            // Use post for such actions.
            if (!done.WaitOne(20000)) { throw new TimeoutException("the UI thread is busy or waits in a modal dialog"); }
            // Wrapping keeps the original UI-thread exception as the inner one.
            if (error != null) { throw new Exception("on the UI thread: " + error.Message, error); }
            return result;
        }

        public static void run(Action a) { run<object>(() => { a(); return null; }); }

        // for what opens a modal dialog: the test goes on while it is open
        public static void post(Action a) {
            // The caller has moved on and cannot receive the error, so it is stored for the next
            // wait.
            ctx.Post(_ => { try { a(); } catch (Exception e) { lock (errors) { errors.Add(e); } } }, null);
        }

        /// <summary>
        /// Polls f on the UI thread every 50 ms until it gives a non-null value, first rethrowing
        /// any stored posted error. With ms at 20000, a value first seen after 1.2 s is returned
        /// then; if none appears by 20 s, it throws.
        /// </summary>
        public static T wait<T>(Func<T> f, int ms = 20000) where T : class {
            var sw = Stopwatch.StartNew();
            while (true) {
                lock (errors) { if (errors.Count > 0) { var e = errors[0]; errors.Clear(); throw new Exception("on the UI thread: " + e, e); } }
                T r = run(f);
                if (r != null) { return r; }
                if (sw.ElapsedMilliseconds > ms) { throw new TimeoutException("waited in vain"); }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// True maps to an empty string, which counts as a result, and false maps to null.
        /// </summary>
        public static void until(Func<bool> f, int ms = 20000) { wait(() => f() ? "" : null, ms); }

        /// <summary>
        /// Only visible, undisposed forms count, so a hidden main bar is left out.
        /// </summary>
        public static Form[] forms() { return run(() => Application.OpenForms.Cast<Form>().Where(f => f.Visible && !f.IsDisposed).ToArray()); }

        public static T form<T>() where T : Form { return (T)wait(() => forms().LastOrDefault(f => f is T)); }

        public static bool open<T>() where T : Form { return forms().Any(f => f is T); }

        /// <summary>
        /// Searches child controls recursively and takes the first match; a name that is not found
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static T ctl<T>(Form f, string name) where T : Control { return (T)run(() => f.Controls.Find(name, true)[0]); }

        public static object field(object o, string name) {
            // Walks the base types, because GetField on a type does not return private fields
            // declared on its base classes.
            for (var t = o.GetType(); t != null; t = t.BaseType) {
                var fi = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null) { return run(() => fi.GetValue(o)); }
            }
            throw new MissingFieldException(name);
        }

        // the open message box: its text, answered with the button of that text (OK, Yes, No, Cancel)
        public static string msgbox(string button) {
            // Mono's message box is a form of the type named MessageBoxForm; its text and buttons
            // are read from private fields.
            Form box = wait(() => forms().LastOrDefault(f => f.GetType().Name == "MessageBoxForm"));
            string text = (string)field(box, "msgbox_text");
            // Null slots in the buttons array are skipped.
            run(() => ((Button[])field(box, "buttons")).First(b => b != null && b.Text == button).PerformClick());
            // Waits until the box's modal loop has ended, so the code after MessageBox.Show has
            // run.
            returned(box);
            return text;
        }

        // the dialog's ShowDialog has returned and its caller gone on: Mono clears Modal only after the dialog's loop
        public static void returned(Form f) { until(() => !run(() => f.Modal)); }

        public static void click(Form f, string name) {
            // A disabled button throws instead of being clicked, so a test cannot press a button
            // the user could not.
            run(() => { var b = (Button)f.Controls.Find(name, true)[0]; if (!b.Enabled) { throw new InvalidOperationException(name + " is disabled"); } b.PerformClick(); });
        }

        public static void click_later(Form f, string name) {
            var b = ctl<Button>(f, name);
            if (!run(() => b.Enabled)) { throw new InvalidOperationException(name + " is disabled"); }
            // The enabled check runs on the UI thread first. The click is then posted, so a dialog
            // it opens does not block the test.
            post(() => b.PerformClick());
        }

        // a private handler of a form, called as the user's action calls it
        public static object call(object o, string name, params object[] args) {
            var mi = method(o, name);
            // Invoke wraps the handler's exception, so the inner one is rethrown to show the
            // handler's own error.
            return run(() => { try { return mi.Invoke(o, args); } catch (TargetInvocationException e) { throw e.InnerException; } });
        }

        public static void call_later(object o, string name, params object[] args) {
            var mi = method(o, name);
            // Any exception here reaches errors wrapped in TargetInvocationException.
            post(() => mi.Invoke(o, args));
        }

        /// <summary>
        /// GetMethod on the runtime type, with no such method, returns null.
        /// </summary>
        static MethodInfo method(object o, string name) { return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public); }

        // a left click on a node of a tree, as TreeView.MouseDown gets it
        public static void click_node(Form f, TreeView tree, TreeNode node) {
            var r = run(() => node.Bounds);
            // The handler's name comes from the tree's name, so a tree named trv_x gets
            // trv_x_MouseDown. The click point lies 2 px into the node's bounds at half its
            // height.
            call(f, tree.Name + "_MouseDown", tree, new MouseEventArgs(MouseButtons.Left, 1, r.X + 2, r.Y + r.Height / 2, 0));
        }

        public static TreeNode node(TreeView tree, string path) {
            return run(() => {
                TreeNodeCollection nodes = tree.Nodes; TreeNode n = null;
                // Segments are node texts split on '/'. Work/Wiki finds Work at the top, then Wiki
                // below it; First throws when a segment has no match.
                foreach (string part in path.Split('/')) { n = nodes.Cast<TreeNode>().First(t => t.Text == part); nodes = n.Nodes; }
                return n;
            });
        }

        /// <summary>
        /// Posted, because menu items such as Settings open modal dialogs.
        /// </summary>
        public static void menu(ToolStripItem item) { post(() => item.PerformClick()); }
    }

    // A fresh start of the program: its own folders, its own server stand-in on a free port.
    public class app : IDisposable {
        /// <summary>
        /// The repository root, found once; finding it also runs the registry preparation script
        /// before any test.
        /// </summary>
        public static readonly string root = fn_root();
        /// <summary>
        /// The current main form, shared across tests and cleared by pr_close_all.
        /// </summary>
        public static main frm;
        public readonly string dir, config, data, browserlog, server;
        Process proc;
        readonly int port;

        static string fn_root() {
            string d = Path.GetDirectoryName(typeof(app).Assembly.Location);
            // Climbs from the test assembly's folder until one holding stubs is found.
            while (!Directory.Exists(Path.Combine(d, "stubs"))) { d = Path.GetDirectoryName(d); }
            Process.Start(new ProcessStartInfo("bash", "\"" + Path.Combine(d, "stubs", "registry.sh") + "\"") { UseShellExecute = false }).WaitForExit();
            return d;
        }

        public app(bool par_server = true) {
            pr_close_all();
            // A unique temp folder per app keeps tests from seeing each other's files.
            dir = Path.Combine(Path.GetTempPath(), "cymetro-test-" + Guid.NewGuid().ToString("N"));
            config = Path.Combine(dir, "config");
            data = Path.Combine(dir, "data");
            browserlog = Path.Combine(dir, "browser.log");
            Directory.CreateDirectory(config);
            // Port 0 lets the system pick a free port, which is read and then released for the
            // server to bind.
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            server = "http://127.0.0.1:" + port;
            // These variables move the program's config folder under the test folder and give it
            // the server address and the browser log path.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            Environment.SetEnvironmentVariable("CYMETRO_SERVER", server);
            Environment.SetEnvironmentVariable("CYMETRO_BROWSER_LOG", browserlog);
            // With par_server false, the test must call start_server itself.
            if (par_server) { start_server(); }
        }

        public void start_server() {
            proc = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "linkvault.py") + "\" " + port + " \"" + data + "\"") { UseShellExecute = false });
            for (int i = 0; i < 100; i++) {
                // Tries up to 100 times, 100 ms apart, so for about ten seconds, until the server
                // answers a request.
                try { new WebClient().DownloadString(server + "/webbookm/lstversion.php"); return; } catch { Thread.Sleep(100); }
            }
            throw new Exception("the server stand-in did not start");
        }

        public void stop_server() {
            // The kill is waited for, so the process is gone before the next step.
            if (proc != null && !proc.HasExited) { proc.Kill(); proc.WaitForExit(); }
            proc = null;
        }

        public string get(string par_path) {
            // UTF-8 decoding keeps non-ASCII answers, such as Danish letters, intact.
            var wc = new WebClient(); wc.Encoding = System.Text.Encoding.UTF8;
            return wc.DownloadString(server + par_path);
        }

        public string create_user(string par_name, string par_password, string par_email = null, string par_language = "English") {
            // Values go into the query string unescaped; the e-mail defaults to the name followed
            // by a fixed domain.
            return get("/general/usercreate.php?par1=" + par_name + "&par2=" + par_password + "&par3=" + (par_email ?? par_name + "@mail.dk") + "&par4=" + par_language);
        }

        public string login(string par_name, string par_password) { return get("/webbookm/userloginwbm.php?par1=-1&par2=" + par_name + "&par3=" + par_password); }

        // bookmarks of a new user (version 1) stored through the server's own upload calls: "index|pointer|folder|text|link|browser"
        public void bookmarks(int par_user, string par_password, params string[] par_rows) {
            // Every call carries the same user, password and version 1: one call before the rows,
            // one per row with operation I, and one after.
            string who = "par1=" + par_user + "&par2=&par3=" + par_password;
            get("/webbookm/deltempwbm.php?" + who + "&par4=1");
            foreach (string row in par_rows) {
                // Field 0 is the index, 1 the pointer, 2 the folder, 3 the text, 4 the link and 5
                // the browser. Text, link and browser are URL-escaped, the link after its slashes
                // are replaced.
                string[] f = row.Split('|');
                get("/webbookm/oprtempwbm.php?" + who + "&par5=I&par6=" + Uri.EscapeDataString(f[3]) + "&par7=" + Uri.EscapeDataString(f[4].Replace("/", "  47"))
                    + "&par8=" + Uri.EscapeDataString(f[5]) + "&par9=" + f[0] + "&par10=" + f[1] + "&par11=" + f[2]);
            }
            get("/webbookm/oprwbm.php?" + who + "&par4=1");
        }

        /// <summary>
        /// A file in the program's folder under the test config folder.
        /// </summary>
        public string file(string par_name) { return Path.Combine(config, "DranoLix WebBookMarks") + "\\" + par_name; }

        // the program as Program.Main starts it
        public main start() {
            // Posted and then awaited, because the main form shows the login dialog modally while
            // it starts.
            ui.post(() => { frm = new main(); frm.Show(); });
            return ui.wait(() => frm);
        }

        public main restart() {
            // Dialogs and the old main form are closed first, so the new one starts alone.
            pr_close_all();
            return start();
        }

        // the login dialog filled in as a user does it, then Log In pressed
        public static void log_in(settings s, string par_name, string par_password, bool par_save_user = false, bool par_save_password = false, bool par_auto = false) {
            tab(s, "tbp_login");
            ui.run(() => {
                // All fields are set in one UI call, before the posted click.
                ui.ctl<ComboBox>(s, "cbx_user").Text = par_name;
                ui.ctl<TextBox>(s, "tbx_passw").Text = par_password;
                ui.ctl<CheckBox>(s, "chb_save_user").Checked = par_save_user;
                ui.ctl<CheckBox>(s, "chb_save_passw").Checked = par_save_password;
                ui.ctl<CheckBox>(s, "chb_auto_login").Checked = par_auto;
            });
            // Posted, because the login can raise message boxes.
            ui.click_later(s, "btn_login");
        }

        // first start: the login dialog, logged in with the user saved
        public main start_logged_in(string par_name, string par_password, bool par_auto = false) {
            create_user(par_name, par_password);
            main m = start();
            var s = ui.form<settings>();
            log_in(s, par_name, par_password, true, true, par_auto);
            // Waits until the dialog's ShowDialog has returned, so what follows the login has run.
            ui.returned(s);
            return m;
        }

        public static settings open_settings(main m) {
            ui.menu(m.mnu_tools.Items["mnu_tools_settings"]);
            return ui.form<settings>();
        }

        // a tab of the settings dialog, as the user clicks it
        public static void tab(settings s, string par_page) {
            ui.run(() => {
                var page = ui.ctl<TabPage>(s, par_page);
                var tabs = (TabControl)page.Parent;
                tabs.SelectedTab = page;
                // A page inside a nested tab control also selects its outer page, so the page is
                // actually shown.
                if (tabs.Parent is TabPage) { ((TabControl)tabs.Parent.Parent).SelectedTab = (TabPage)tabs.Parent; }
            });
        }

        // the dialog closed with its close box; what follows it on the UI thread is done on return
        public static void close(Form f) {
            ui.run(() => f.Close());
            // Waits for the modal loop to end, so the caller's code after ShowDialog has run
            // before the test goes on.
            ui.returned(f);
        }

        /// <summary>
        /// Setting Text fires TextChanged, which updates button states as typing would.
        /// </summary>
        public static void type(Form f, string par_name, string par_text) { ui.run(() => ui.ctl<Control>(f, par_name).Text = par_text); }

        static void pr_close_all() {
            // At most 30 rounds, each closing the topmost box or modal dialog, 200 ms apart so the
            // posted close takes effect.
            for (int i = 0; i < 30; i++) {
                var f = ui.forms().LastOrDefault(x => x.GetType().Name == "MessageBoxForm" || x.Modal);
                if (f == null) { break; }
                if (f.GetType().Name == "MessageBoxForm") {
                    // Prefers No, then OK, then any other button, so a question about closing the
                    // program is declined.
                    var b = ((Button[])ui.field(f, "buttons")).Where(x => x != null).OrderBy(x => x.Text == "No" ? 0 : x.Text == "OK" ? 1 : 2).First();
                    ui.post(() => b.PerformClick());
                }
                else { ui.post(() => f.Close()); }
                Thread.Sleep(200);
            }
            if (frm != null) {
                var m = frm; frm = null;
                // bl_close is set before Close; the form is then disposed and its mutex closed, so
                // the next start begins with no main form left.
                ui.run(() => { m.bl_close = true; m.Close(); m.Dispose(); m.mt_mutex.Close(); });
            }
        }

        public void Dispose() {
            pr_close_all();
            // Forms are closed before the server stops.
            stop_server();
        }
    }
}
