/*
 * Runs a small always-on-top bar that shows a user's bookmarks as a drop-down menu, keeps them in
 * step with a web service, and sits in the tray when minimized. Start-up happens in two stages:
 * the constructor handles the single-instance mutex, images and browsers, and pr_form_load then
 * loads monitors, settings, languages and users and logs in. Server replies are plain text with "(
 * tag)"/"(/  tag)" markers. They are parsed into treeelements sets, cached in DES-encrypted local
 * files, and turned into nested menu items whose Tag holds "index|link". Favicons are fetched by a
 * BackgroundWorker into ls_webicons and copied into il_icons on the UI thread; slot 0 there is the
 * folder image and slot 1 the blank placeholder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace CymeTro  {  
    public partial class main : Form {
        /// <summary>
        /// Base address for the bookmark service calls made by fn_webrequest. The constructor
        /// replaces its scheme-and-host part when the CYMETRO_SERVER environment variable is set.
        /// </summary>
        private string st_webbookm_url = "http://www.linkvault.example/webbookm/";
        /// <summary>
        /// Base address used instead when fn_webrequest is called with par_general true.
        /// </summary>
        private string st_general_url = "http://www.linkvault.example/general/";
        /// <summary>
        /// Folder under the user's application data that holds control.dat, bookmarks.dat,
        /// users.dat, webicons.dat and languages.dat. The constructor creates it if it is missing.
        /// </summary>
        public string st_curr_dir;

        /// <summary>
        /// Named mutex that makes the program single-instance. The constructor decides from it
        /// whether this copy may run.
        /// </summary>
        public Mutex mt_mutex;
        /// <summary>
        /// When true, a close request really ends the program. When false, pr_formclosing cancels
        /// the close and minimizes the bar to the tray instead.
        /// </summary>
        public bool bl_close;
        /// <summary>
        /// Set by pr_changeuser around its call to pr_logout, so that switching users does not ask
        /// whether to quit.
        /// </summary>
        public bool bl_change;
        /// <summary>
        /// True when the service could not be reached. Most paths then fall back to the local
        /// files, and the tray icon shows the offline state.
        /// </summary>
        public bool bl_no_db;
        public bool bl_save_position;
        /// <summary>
        /// Result left by the settings dialog. Only "OK" makes pr_handle_form2 diff and upload the
        /// edited bookmarks.
        /// </summary>
        public string st_settings;
        public string st_version;
        public ToolStripMenuItem ti_work;
        public bool bl_changeicons;
        public bool bl_onlyone = true;
        /// <summary>
        /// Mode flag for pr_updateicons: true refetches only icons still in status "W", false
        /// refetches every stored icon.
        /// </summary>
        public bool bl_onlywaiting;
        /// <summary>
        /// Upload progress on a 0 to 500 scale, written by pr_update_links_thread and reset by
        /// fn_update_links.
        /// </summary>
        public int in_upload_prgrs;
        /// <summary>
        /// Set by pr_update_links_thread on every exit path, success or error.
        /// </summary>
        public bool bl_upload_finish;
        /// <summary>
        /// Empty after a successful upload. Otherwise it holds the message fn_update_links shows,
        /// and fn_update_links returns false.
        /// </summary>
        public string st_errormsg;
        public string st_typeinfo;
        public string st_typewarn;
        public string st_openallintabs;
        public Bitmap bm_defaultbrowser;
        public Bitmap bm_defaultbrowserx;
        public Image im_usernopass;
        public Image im_userpass;
        public Image im_iroot;
        public Image im_eyedisable;
        public Image im_eyeenable;
        public Image im_badde;
        public Image im_baddd;
        public Image im_bdele;
        public Image im_bdeld;
        public Image im_bmode;
        public Image im_bmodd;
        public Image im_brbck;
        public Image im_brbfo;
        public Image im_brbde;
        public Image im_fdele;
        public Image im_fdeld;
        public Image im_nflde;
        public Image im_nfldd;
        public Image im_sanee;
        public Image im_saned;
        public Image im_cbade;
        public Image im_cbafo;
        public Image im_cbaho;
        public Image im_cbahf;
        public Image im_cbalm;
        public Image im_cbapr;
        public Icon ic_offline;
        public Icon ic_online;
        /// <summary>
        /// Start time for fn_timer, stored by its "SET" call.
        /// </summary>
        private DateTime dt_start;
        /// <summary>
        /// Cleared when the settings dialog opens and when users are saved. If it is true when the
        /// dialog closes, pr_handle_form2 saves the user list.
        /// </summary>
        public bool bl_userchanged;

        /// <summary>
        /// Personal bookmarks of the active user; the menu and the upload diff are built from this
        /// set.
        /// </summary>
        public treeelements _tel = new treeelements();
        /// <summary>
        /// Edited set handed to the settings dialog. pr_handle_form2 points it at _tel before the
        /// dialog opens, and adopts it as _tel after a successful upload.
        /// </summary>
        public treeelements _teledit = new treeelements();
        /// <summary>
        /// Commercial bookmarks from the server. Menu items built from this set carry negative
        /// indices in their Tag.
        /// </summary>
        public treeelements _telcomm = new treeelements();
        /// <summary>
        /// Changes computed by fn_check_teledit and uploaded by pr_update_links_thread.
        /// </summary>
        public treeelements _telupdate = new treeelements();
        /// <summary>
        /// All users' bookmark sets as read from bookmarks.dat by pr_load_bookmarks(0).
        /// pr_save_bookmarks uses it to keep other users' entries when it rewrites the file.
        /// </summary>
        public treeelementsall _telload = new treeelementsall();
        /// <summary>
        /// Image list shared by all menu items. Slot 0 is the folder image and slot 1 the blank
        /// placeholder; higher slots hold web icons at the index stored in each webicon.
        /// </summary>
        public ImageList il_icons = new ImageList();
        public List<string> ls_languages = new List<string>();
        /// <summary>
        /// One entry per browser, written as "name\npath\nimageindex". Edge uses "EDGE" as its
        /// path. Bookmarks that name an unknown browser get an entry with an empty path and image
        /// 1.
        /// </summary>
        public List<string> ls_browsers = new List<string>();
        public ImageList il_browserimages = new ImageList();
        public language _language;
        public languages _languages;
        public languages _currlanguages;
        public control _control;
        public control _controledit;
        public user _activeuser;
        public users _users;
        /// <summary>
        /// Favicon cache shared by the UI thread and the icon BackgroundWorker. Code that adds
        /// entries or reads the highest index locks on this object.
        /// </summary>
        public webicons ls_webicons = new webicons();
        public stdicons ls_stdicons = new stdicons();
        /// <summary>
        /// Mode and data for the settings dialog, passed through these fields, for example "LOGIN"
        /// with a user name or "ADDLINK" with dropped text.
        /// </summary>
        public string st_action_form2 = "";
        public string st_data_form2 = "";

        public monitor _monitor;
        /// <summary>
        /// Geometry of the screen at the origin. It serves as the default reference monitor and as
        /// the last fallback in fn_find_monitor.
        /// </summary>
        public monitor _monitor_zero;
        /// <summary>
        /// All screens, plus the right and bottom extent of the whole desktop, rebuilt by
        /// pr_load_monitors.
        /// </summary>
        public monitors _monitors = new monitors();

        public main()  {
            InitializeComponent();
            // bl_onlyone comes back false when another process already owns a mutex with this
            // product name. This copy then hides its tray icon, which InitializeComponent made
            // visible, and exits with code 1.
            mt_mutex = new Mutex(false, Application.ProductName, out bl_onlyone);
            if (!bl_onlyone) {
                bl_close = true;
                ni_minimized.Visible = false;
                Environment.Exit(1);
            }
            GC.KeepAlive(mt_mutex);
            string st_server = Environment.GetEnvironmentVariable("CYMETRO_SERVER");
            if (!String.IsNullOrEmpty(st_server)) {
                st_webbookm_url = st_webbookm_url.Replace("http://www.linkvault.example", st_server);
                st_general_url = st_general_url.Replace("http://www.linkvault.example", st_server);
            }
            st_curr_dir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "DranoLix WebBookMarks");
            this.Closing += new System.ComponentModel.CancelEventHandler(this.pr_formclosing);
            this.Load += new EventHandler(this.pr_form_load);
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(this.pr_displaysettingschanged);

            // The workers are created anew here so each has both a DoWork and a RunWorkerCompleted
            // handler. The completion handlers refresh menu icons and language texts.
            this.bg_updateicons = new System.ComponentModel.BackgroundWorker();
            this.bg_updateicons.DoWork += new System.ComponentModel.DoWorkEventHandler(this.pr_updateicons);
            this.bg_updateicons.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.pr_updateiconscomplete);
            this.bg_updatelanguage = new System.ComponentModel.BackgroundWorker();
            this.bg_updatelanguage.DoWork += new System.ComponentModel.DoWorkEventHandler(this.pr_updatelanguage);
            this.bg_updatelanguage.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.pr_updatelanguagecomplete);

            // Must run before every fn_get_image call below, because fn_get_image searches
            // ls_stdicons and returns null for names it cannot find.
            pr_load_stdicons();
            il_icons.ColorDepth = ColorDepth.Depth32Bit;
            // Slot 0 (folder) and slot 1 (blank) are fixed positions that the rest of the code
            // indexes directly. They are added before pr_load_icons appends cached web icons.
            il_icons.Images.Add(fn_get_image("foldr"));
            il_icons.Images.Add(fn_get_image("blank"));
            mnu_bookmarks.ImageList = il_icons;
            pr_load_icons();

            bm_defaultbrowser = fn_get_image("brows");
            bm_defaultbrowserx = fn_get_image("browx");
            im_usernopass = fn_get_image("usnop");
            im_userpass = fn_get_image("uspas");
            im_iroot = fn_get_image("iroot");
            im_eyeenable = fn_get_image("eye_enabled");
            im_eyedisable = fn_get_image("eye_disabled");
            im_badde = fn_get_image("badde");
            im_baddd = fn_get_image("baddd");
            im_bdele = fn_get_image("bdele");
            im_bdeld = fn_get_image("bdeld");
            im_bmode = fn_get_image("bmode");
            im_bmodd = fn_get_image("bmodd");
            im_brbck = fn_get_image("brbck");
            im_brbfo = fn_get_image("brbfo");
            im_brbde = fn_get_image("brbde");
            im_fdele = fn_get_image("fdele");
            im_fdeld = fn_get_image("fdeld");
            im_nflde = fn_get_image("nflde");
            im_nfldd = fn_get_image("nfldd");
            im_sanee = fn_get_image("sanee");
            im_saned = fn_get_image("saned");
            im_cbade = fn_get_image("cbade");
            im_cbafo = fn_get_image("cbafo");
            im_cbaho = fn_get_image("cbaho");
            im_cbalm = fn_get_image("cbalm");
            im_cbahf = fn_get_image("cbahf");
            im_cbapr = fn_get_image("cbapr");

            // Builds ls_browsers and il_browserimages before any bookmarks are loaded into _tel.
            pr_get_browsers();

            // Created last. The earlier loaders check File.Exists, so on a first run they simply
            // find nothing.
            if (!Directory.Exists(st_curr_dir)) { Directory.CreateDirectory(st_curr_dir); }
        }

        /// <summary>
        /// Reads control.dat as XML into _control. A file that fails to deserialize is reported,
        /// replaced by defaults and written back at once. A missing file only gets defaults in
        /// memory; these reach disk only when pr_save_control runs later.
        /// </summary>
        public void pr_load_control() {
            _control = new control();
            if (File.Exists(st_curr_dir + "\\control.dat")) {
                StreamReader sr = new StreamReader(st_curr_dir + "\\control.dat");
                XmlReader reader = XmlReader.Create(sr);
                XmlSerializer xmlS = new XmlSerializer(typeof(control));
                try
                {
                    _control = (control)xmlS.Deserialize(reader);
                    reader.Close();
                    sr.Close();
                }
                catch
                {
                    reader.Close();
                    sr.Close();
                    DranoLixMain.mboxwarn_ok.ShowBox("Settings-file is damaged, and default settings had to be restored."
                        + " Please apologize for this inconvenience.", "Warning");
                    pr_make_default_control();
                    pr_save_control();
                }
            }
            else
            {
                pr_make_default_control();
            }
        }

        /// <summary>
        /// Fills the existing _control object in place, so _control must already exist. refmonitor
        /// takes _monitor_zero, which pr_load_monitors must have set first.
        /// </summary>
        public void pr_make_default_control()
        {
            _control.ontop = true;
            _control.savelastposition = false;
            _control.defaultlanguage = "English";
            _control.lastposition = new Point(0, 0);
            _control.border_x = false;
            _control.border_y = false;
            _control.refmonitor = _monitor_zero;
            _control.showeye = true;
        }

        public void pr_save_control() {
            FileStream fs = File.Create(st_curr_dir + "\\control.dat");
            XmlSerializer xmlS = new XmlSerializer(typeof(control));
            xmlS.Serialize(fs, _control);
            fs.Close();
        }

        /// <summary>
        /// Decrypts bookmarks.dat and deserializes every stored user's sets. With par_index 0 it
        /// only fills _telload and leaves _tel alone. Otherwise it replaces _tel and _telcomm with
        /// the entries whose userindex matches, split by the commercial flag; a later match wins. A
        /// missing or unreadable file returns early with _telload empty, so _tel and _telcomm keep
        /// what they had.
        /// </summary>
        public void pr_load_bookmarks(int par_index) {
            _telload = new treeelementsall();
            treeelementsall tel = new treeelementsall();
            if (!File.Exists(st_curr_dir + "\\bookmarks.dat")) { return; }
            FileStream fs_in = new FileStream(st_curr_dir + "\\bookmarks.dat", FileMode.Open, FileAccess.Read);
            try
            {
                // Key, IV and PKCS7 padding must match pr_save_bookmarks, which writes the file
                // with the same settings.
                DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
                cryptoProvider.Padding = PaddingMode.PKCS7;
                cryptoProvider.Key = Encoding.UTF8.GetBytes("CHANGEME");
                cryptoProvider.IV = Encoding.UTF8.GetBytes("CHANGEME");
                var cs = new CryptoStream(fs_in, cryptoProvider.CreateDecryptor(), CryptoStreamMode.Read);
                var sr = new StreamReader(cs);
                string st_xml = sr.ReadToEnd();
                sr.Close();
                fs_in.Close();
                XmlSerializer xmlS = new XmlSerializer(typeof(treeelementsall));
                using (StringReader reader = new StringReader(st_xml)) {
                    tel = (treeelementsall)xmlS.Deserialize(reader);
                }
            }
            catch
            {
                fs_in.Close();
                return;
            }
            if (par_index == 0) {
                _telload = tel;
                return;
            }
            // Reset first, so a user with no stored entries ends up with an empty _tel rather than
            // another user's set.
            _tel = new treeelements();
            _telcomm = new treeelements();
            if (_tel.items == null) { _tel.items = new List<treeelement>(); }
            foreach (treeelements item in tel.items) {
                if (item.userindex == par_index) {
                    if (item.commercial) {
                        _telcomm = item;
                    }
                    else {
                        _tel = item;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites bookmarks.dat with the active user's sets plus every other user's stored sets.
        /// It rereads the file first with pr_load_bookmarks(0) so the other users' entries survive.
        /// For example, with users 3 and 5 in the file and user 3 active, the new file holds the
        /// current _tel and _telcomm for user 3 followed by user 5's old sets. Needs _activeuser
        /// whenever the file has entries.
        /// </summary>
        private void pr_save_bookmarks() {
            pr_load_bookmarks(0);
            treeelementsall tf = new treeelementsall();
            tf.items = new List<treeelements>();
            if (_tel != null && _tel.items != null && _tel.items.Count > 0) { tf.items.Add(_tel); }
            if (_telcomm != null && _telcomm.items != null && _telcomm.items.Count > 0) {
                // The commercial set is stored under the same user as the personal set, since
                // pr_make_bookmarks never sets its userindex.
                _telcomm.userindex = _tel.userindex;
                tf.items.Add(_telcomm);
            }
            if (_telload != null && _telload.items != null && _telload.items.Count > 0) {
                foreach (treeelements item in _telload.items) {
                    // The active user's old entries are dropped here because their current
                    // versions were added above.
                    if (item.userindex != _activeuser.index) {
                        tf.items.Add(item);
                    }
                }
            }
            // When there is nothing to write, the old file is left in place rather than replaced
            // by an empty one.
            if (tf == null || tf.items == null || tf.items.Count == 0) { return; }
            string st_filename = st_curr_dir + "\\bookmarks.dat";
            var xmlS = new XmlSerializer(typeof(treeelementsall));
            var ss = new StringWriter();
            xmlS.Serialize(ss, tf);
            // The file is deleted first because it is reopened with FileMode.CreateNew, which
            // fails if the file exists.
            if (File.Exists(st_filename)) { File.Delete(st_filename); }
            var fs = new FileStream(st_filename, System.IO.FileMode.CreateNew, FileAccess.Write);
            var cryptoProvider = new DESCryptoServiceProvider();
            cryptoProvider.Padding = PaddingMode.PKCS7;
            cryptoProvider.Key = Encoding.UTF8.GetBytes("CHANGEME");
            cryptoProvider.IV = Encoding.UTF8.GetBytes("CHANGEME");
            var cs = new CryptoStream(fs, cryptoProvider.CreateEncryptor(), CryptoStreamMode.Write);
            Byte[] st_xml = Encoding.UTF8.GetBytes(ss.ToString());
            cs.Write(st_xml, 0, st_xml.Length);
            // Writes the final PKCS7-padded block before the streams are closed.
            cs.FlushFinalBlock();
            cs.Close();
            fs.Close();
        }

        /// <summary>
        /// Loads users.dat into _users, using the same decryption as bookmarks.dat. _users is reset
        /// to an empty list first, so a missing or damaged file leaves no stale users. After a good
        /// load, the last stored user marked autologin becomes _activeuser and the login menus are
        /// rebuilt. The early returns for a missing or damaged file skip that rebuild.
        /// </summary>
        public void pr_load_users() {
            _users = new users();
            _users.items = new List<user>();
            if (!File.Exists(st_curr_dir + "\\users.dat")) { return; }
            FileStream fs_in = new FileStream(st_curr_dir + "\\users.dat", FileMode.Open, FileAccess.Read);
            try
            {
                DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
                cryptoProvider.Padding = PaddingMode.PKCS7;
                cryptoProvider.Key = Encoding.UTF8.GetBytes("CHANGEME");
                cryptoProvider.IV = Encoding.UTF8.GetBytes("CHANGEME");
                var cs = new CryptoStream(fs_in, cryptoProvider.CreateDecryptor(), CryptoStreamMode.Read);
                var sr = new StreamReader(cs);
                string st_xml = sr.ReadToEnd();
                sr.Close();
                fs_in.Close();
                XmlSerializer xmlS = new XmlSerializer(typeof(users));
                using (StringReader reader = new StringReader(st_xml))
                {
                    _users = (users)xmlS.Deserialize(reader);
                }
            }
            catch {
                fs_in.Close();
                DranoLixMain.mboxwarn_ok.ShowBox("Save-file for users is damaged. Please apologize for this inconvenience.",
                    "Warning");
                return;
            }
            ToolStripMenuItem tsii;
            foreach (user item in _users.items) {
                tsii = new ToolStripMenuItem();
                tsii.Text = item.name;
                if (item.savepassword) { tsii.Image = im_userpass; } else { tsii.Image = im_usernopass; }
                if (item.autologin) { _activeuser = item; }
            }
            pr_changeusers();
        }

        /// <summary>
        /// Loads the built-in image set from the embedded stdicons.dat XML resource, and the online
        /// and offline tray icons. The resource names carry the CymeTro namespace prefix.
        /// </summary>
        public void pr_load_stdicons() {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream("CymeTro.stdicons.dat");
            var sr = new StreamReader(stream);
            var reader = XmlReader.Create(sr);
            var n = new XmlSerializer(typeof(stdicons));
            ls_stdicons = (stdicons)n.Deserialize(reader);
            reader.Close();
            sr.Close();
            stream = assembly.GetManifestResourceStream("CymeTro.icon.ico");
            ic_online = new Icon(stream);
            stream = assembly.GetManifestResourceStream("CymeTro.iconoffline.ico");
            ic_offline = new Icon(stream);
        }

        /// <summary>
        /// Loads the favicon cache from webicons.dat and rebuilds the matching slots of il_icons.
        /// Each cached icon keeps the slot index it was given. So il_icons is first padded with
        /// copies of the blank image until every stored index exists, then each slot is overwritten
        /// with its icon. A missing or unreadable file leaves an empty cache.
        /// </summary>
        public void pr_load_icons() {
            ls_webicons.items = new List<webicon>();
            if (!File.Exists(st_curr_dir + "\\webicons.dat")) { return; }
            var file = new StreamReader(st_curr_dir + "\\webicons.dat");
            try
            {
                var reader = XmlReader.Create(file);
                var n = new XmlSerializer(typeof(webicons));
                ls_webicons = (webicons)n.Deserialize(reader);
                reader.Close();
                file.Close();
            }
            catch
            {
                file.Close();
                return;
            }
            int inx = fn_get_max_index(ls_webicons);
            if (inx == 0) { return; }
            // Example: with slots 0 and 1 present and a highest stored index of 5, five blanks are
            // added, giving slots 0 to 6, so slot 5 is valid.
            for (int i = 0; i < inx; i++) { il_icons.Images.Add(il_icons.Images[1]); }

            foreach (webicon item in ls_webicons.items) {
                il_icons.Images[item.index] = item.icon;
            }
        }

        /// <summary>
        /// Writes the cache under the same lock the icon worker holds when it adds entries.
        /// </summary>
        public void pr_save_icons() {
            lock (ls_webicons) {
                FileStream fs = File.Create(st_curr_dir + "\\webicons.dat");
                XmlSerializer xs = new XmlSerializer(ls_webicons.GetType());
                xs.Serialize(fs, ls_webicons);
                fs.Close();
            }
        }

        /// <summary>
        /// Returns the image for a menu entry. An empty link means a folder and gets slot 0.
        /// Otherwise it returns the cached icon for the link's scheme and host, or blank slot 1
        /// when that host has none yet. It never fetches from the web.
        /// </summary>
        public Image fn_get_icon_image_from_list(string par_url) {
            if (par_url == "") { return il_icons.Images[0]; }
            string url = fn_get_main_url(par_url);
            if (ls_webicons != null && ls_webicons.items != null && ls_webicons.items.Count > 0) {
                lock (ls_webicons) {
                    foreach (webicon item in ls_webicons.items) {
                        if (url == item.url) { return item.icon; }
                    }
                }
            }
            return il_icons.Images[1];
        }

        /// <summary>
        /// Returns the il_icons slot for a link's host. A cached host returns its slot, and an
        /// unknown host returns 1 when par_web is false. With par_web true it uses par_image or
        /// fetches /favicon.ico, then appends a new slot. The entry gets status "R" with the image,
        /// or "W" with a blank copy so the icon worker retries it later.
        /// </summary>
        public int fn_get_icon_from_list(string par_url, bool par_web, Image par_image) {
            string url = fn_get_main_url(par_url);
            int inx = 0;
            if (ls_webicons != null && ls_webicons.items != null && ls_webicons.items.Count > 0) {
                lock (ls_webicons) {
                    foreach (webicon item in ls_webicons.items) {
                        if (url == item.url) { return item.index; }
                    }
                }
            }
            if (!par_web) {
                return 1;
            }
            Image img;
            if (par_image == null) {
                img = fn_image_fromweb_light(url);
            }
            else {
                img = par_image;
            }
            webicon webix = new webicon();
            lock (ls_webicons) {
                // past the indexes that the background icon update has given out
                while (il_icons.Images.Count <= fn_get_max_index(ls_webicons)) { il_icons.Images.Add(il_icons.Images[1]); }
                if (img == null) {
                    il_icons.Images.Add(il_icons.Images[1]);
                    webix.status = "W";
                }
                else {
                    il_icons.Images.Add(img);
                    webix.status = "R";
                }
                // After the padding above, this last slot is larger than every index already in
                // ls_webicons.
                inx = il_icons.Images.Count - 1;
                webix.index = inx;
                webix.url = url;
                webix.icon = (Bitmap)il_icons.Images[inx];
                ls_webicons.items.Add(webix);
            }
            return inx;
        }

        public string fn_get_main_url(string par_url) {
            if (par_url == null || par_url == "") { return par_url; }
            if (par_url.IndexOf("//") == -1) { par_url = "http://" + par_url; }
            int inx = par_url.IndexOf("/", 8);
            if (inx == -1) { return par_url; }
            return par_url.Substring(0, inx);
        }

        /// <summary>
        /// Fetches /favicon.ico under the given address with a 5 second timeout and scales it to
        /// 16x16. Any failure, including a response that is not an image, gives null.
        /// </summary>
        public Image fn_image_fromweb_light(string par_webresp) {
            Image img;
            try {
                WebRequest wr = WebRequest.Create(par_webresp + "/favicon.ico");
                wr.Timeout = 5000;
                using (WebResponse wresp = wr.GetResponse()) {
                    img = Image.FromStream(wresp.GetResponseStream());
                    if (img != null) { img = new Bitmap(img, new Size(16, 16)); }
                }
            }
            catch {
                img = null;
            }
            return img;
        }

        public Image fn_image_fromwebsite(string par_webaddress) {
            string st_webaddress = par_webaddress;
            if (st_webaddress.ToUpper().IndexOf("HTTP://") < 0 & st_webaddress.ToUpper().IndexOf("HTTPS://") < 0) {
                st_webaddress = "http://" + st_webaddress;
            }
            Image img = null;
            try {
                img = fn_image_fromweb(st_webaddress);
                if (img == null && st_webaddress.ToUpper().Substring(0, 7) == "HTTP://") {
                    st_webaddress = "https://" + st_webaddress.Substring(7);
                    img = fn_image_fromweb(st_webaddress);
                }
                return img;
            }
            catch {
            }
            return null;
        }

        /// <summary>
        /// Looks for an icon declared in the page first, then falls back to /favicon.ico. The page
        /// is read line by line, and the text so far is rescanned after each line. Reading stops
        /// once a tag is resolved: either with an image, or with status "F" when the declared icon
        /// could not be downloaded. An "F" result goes straight to the favicon fallback.
        /// </summary>
        public Image fn_image_fromweb(string par_webaddress) {
            Image img = null;
            webicon x = new webicon();
            x.status = "";
            x.icon = null;
            string st_response = "";
            // get main page
            try {
                var req = (HttpWebRequest)WebRequest.Create(par_webaddress);
                req.Proxy = null;
                req.Timeout = 5000;
                req.KeepAlive = false;
                using (System.IO.StreamReader sr = new System.IO.StreamReader(((HttpWebResponse)req.GetResponse()).GetResponseStream())) {
                    // The whole accumulated text is passed each time, so a link tag split over
                    // several lines is found once its closing ">" has arrived.
                    while (sr.Peek() >= 0 & x.icon == null & x.status == "") { st_response += sr.ReadLine(); x = fn_get_icon(st_response, par_webaddress); }
                }
            }
            catch {
            }
            if (x != null && x.icon != null) { return x.icon; }
            // fall back to favicon.ico
            var r = WebRequest.Create(par_webaddress + "/favicon.ico");
            r.Timeout = 5000;
            try {
                using (WebResponse wresp = r.GetResponse()) {
                    img = Image.FromStream(wresp.GetResponseStream());
                    if (img != null) {
                        // An icon that is already 16x16 is copied as it is; any other size is
                        // scaled to 16x16.
                        if (img.Size == new Size(16, 16)) { return new Bitmap(img); }
                        return new Bitmap(img, new Size(16, 16));
                    }
                }
            }
            catch {
            }
            return null;
        }

        /// <summary>
        /// Finds a shortcut-icon or icon link tag in page text and downloads its image. The text is
        /// uppercased and double quotes become single quotes, so the tag matches whatever its case
        /// or quote style. The URL itself is cut from the original text to keep its case. Returns
        /// status "" with no icon while no complete tag is present, status "F" when the tag's image
        /// cannot be fetched, and the 16x16 icon otherwise.
        /// </summary>
        public webicon fn_get_icon(string par_response, string par_webadress) {
            webicon ico = new webicon();
            ico.status = "";
            ico.icon = null;
            string st_response = par_response.ToUpper().Replace("\"", "'");
            int in_pointer = st_response.IndexOf("SHORTCUT ICON");
            // rel="icon" appears as 'ICON' after the quote replacement.
            if (in_pointer < 0) { in_pointer = st_response.IndexOf("'ICON'"); ; if (in_pointer < 0) { return ico; } }
            // in_pointer1 and in_pointer2 bound the enclosing tag, and HREF is searched only
            // inside it, so an href from a neighbouring tag is not picked up.
            int in_pointer1 = st_response.Substring(0, in_pointer).LastIndexOf("<");
            if (in_pointer1 < 0) { return ico; }
            int in_pointer2 = st_response.IndexOf(">", in_pointer);
            if (in_pointer2 < 0) { return ico; }
            int in_pointer3 = st_response.Substring(0, in_pointer2).IndexOf("HREF", in_pointer1);
            if (in_pointer3 < 0) { return ico; }
            int in_pointer4 = st_response.IndexOf("'", in_pointer3);
            if (in_pointer4 < 0) { return ico; }
            int in_pointer5 = st_response.IndexOf("'", in_pointer4 + 1);
            if (in_pointer5 < 0) { return ico; }
            // Example: for <link rel="icon" href="/img/fav.png"> this yields /img/fav.png, the
            // text between the two single quotes that follow HREF.
            string st_url = par_response.Substring(in_pointer4 + 1, in_pointer5 - (in_pointer4 + 1));
            // A protocol-relative address such as //cdn.example.org/i.ico gets "http:" put in
            // front.
            if (st_url.Substring(0, 2) == "//") { st_url = "http:" + st_url; }

            if (!fn_check_url_for_main(st_url, par_webadress)) {
                if (st_url.Substring(0, 1) != "/") { st_url = "/" + st_url; }
                st_url = par_webadress + st_url;
            }
            Image img = null;
            try {
                using (WebResponse wresp = WebRequest.Create(st_url).GetResponse()) {
                    img = Image.FromStream(wresp.GetResponseStream());
                    if (img != null) {
                        if (img.Size != new Size(16, 16)) { ico.icon = new Bitmap(img, new Size(16, 16)); }
                        else { ico.icon = new Bitmap(img); }
                        return ico;
                    }
                }
            }
            catch {
            }
            ico.icon = null;
            ico.status = "F";
            return ico;
        }
        /// <summary>
        /// True when the URL is already absolute (it starts with "http" in any case) or when it
        /// contains the site address.
        /// </summary>
        public bool fn_check_url_for_main(string par_url, string par_webadress) {
            if (par_url.ToUpper().Substring(0, 4) == "HTTP") { return true; }
            if (par_url.ToUpper().IndexOf(par_webadress.ToUpper()) >= 0) { return true; }
            return false;
        }

        /// <summary>
        /// Returns the active user's personal set from bookmarks.dat. It returns null when the file
        /// does not exist, and an empty set when no entry matches or no user is active. Unlike
        /// pr_load_bookmarks it has no catch, so a damaged file throws to the caller.
        /// </summary>
        public treeelements fn_load_bookmarks() {
            treeelements t = new treeelements();
            if (!File.Exists(st_curr_dir + "\\bookmarks.dat")) { return null; }
            FileStream fs_in = new FileStream(st_curr_dir + "\\bookmarks.dat", FileMode.Open, FileAccess.Read);
            var cryptoProvider = new DESCryptoServiceProvider();
            cryptoProvider.Padding = PaddingMode.PKCS7;
            cryptoProvider.Key = Encoding.UTF8.GetBytes("CHANGEME");
            cryptoProvider.IV = Encoding.UTF8.GetBytes("CHANGEME");
            var cs = new CryptoStream(fs_in, cryptoProvider.CreateDecryptor(), CryptoStreamMode.Read);
            var sr = new StreamReader(cs);
            string st_xml = sr.ReadToEnd();
            sr.Close();
            fs_in.Close();
            XmlSerializer xmlS = new XmlSerializer(typeof(treeelementsall));
            using (StringReader reader = new StringReader(st_xml))
            {
                foreach (treeelements item in ((treeelementsall)xmlS.Deserialize(reader)).items) { if (_activeuser != null && item.userindex == _activeuser.index && !item.commercial) { t = item; } }
                return t;
            }
        }

        /// <summary>
        /// Signs par_user in on the service. On success it fills _activeuser from the reply,
        /// rebuilds bookmarks and menu, switches language and updates the stored user list. A user
        /// with a nonzero index logs in by index; otherwise by name, sent with par1=-1. An
        /// unreachable service marks the program offline and returns. A rejected login clears
        /// _activeuser and shows the matching message.
        /// </summary>
        public void pr_login(user par_user, bool par_saveuser)  {
            string st_result;
            string st_webdata = "";
            // Only the login options and the password come from par_user; the name, index and
            // other fields are filled from the server reply.
            _activeuser = new user();
            _activeuser.autologin = par_user.autologin;
            _activeuser.savepassword = par_user.savepassword;
            _activeuser.password = par_user.password;
            bl_no_db = false;

            try  {
                if (par_user.index != 0) {
                    st_webdata = "userloginwbm.php?par1=" + par_user.index.ToString() + "&par2=" + "" + "&par3=" + fn_text2ascii(par_user.password);
                }
                else {
                    st_webdata = "userloginwbm.php?par1=-1&par2=" + fn_text2ascii(par_user.name) + "&par3=" + fn_text2ascii(par_user.password);
                }
                st_result = fn_webrequest(st_webdata, false);
                // A reply without the end-of-transaction marker counts as a failure. That includes
                // the error text fn_webrequest returns when the call itself fails.
                if (fn_check_timeout(st_result)) {
                    _activeuser = null;
                    bl_no_db = true;
                    ni_minimized.Icon = ic_offline;
                    ni_minimized.Text = "DranoLix WebBookMarks\r\n" + fn_get_control_text("txttrayoffline");
                }
            }
            catch {
                st_result = "Error in DB";
                bl_no_db = true;
                ni_minimized.Icon = ic_offline;
                ni_minimized.Text = "DranoLix WebBookMarks\r\n" + fn_get_control_text("txttrayoffline");
            }

            if (bl_no_db) { return; }
            ni_minimized.Icon = ic_online;
            ni_minimized.Text = "DranoLix WebBookMarks\r\n" + fn_get_control_text("txttrayonline");
            if (st_result.IndexOf("LOGON OK") != -1)  {
                // Each field sits between a "(  name)" and a "(/  name)" marker. The number added
                // is the length of the opening marker, for example 12 for "(  medlname)", so
                // Substring starts right after it.
                int inx = st_result.IndexOf(@"(  medlname)") + 12;
                int exx = st_result.IndexOf(@"(/  medlname)");
                _activeuser.name = st_result.Substring(inx, exx - inx);
                inx = st_result.IndexOf(@"(  medlindex)") + 13;
                exx = st_result.IndexOf(@"(/  medlindex)");
                _activeuser.index = Convert.ToInt32(st_result.Substring(inx, exx - inx));
                inx = st_result.IndexOf(@"(  email)") + 9;
                exx = st_result.IndexOf(@"(/  email)");
                _activeuser.email = st_result.Substring(inx, exx - inx);
                inx = st_result.IndexOf(@"(  language)") + 12;
                exx = st_result.IndexOf(@"(/  language)");
                _activeuser.language = st_result.Substring(inx, exx - inx);
                inx = st_result.IndexOf(@"(  medlversion)") + 15;
                exx = st_result.IndexOf(@"(/  medlversion)");
                _activeuser.dbversion = st_result.Substring(inx, exx - inx);
                inx = st_result.IndexOf(@"(  medlshowlink)") + 16;
                exx = st_result.IndexOf(@"(/  medlshowlink)");
                _activeuser.showlink = fn_txt2bool(st_result.Substring(inx, exx - inx));
                inx = st_result.IndexOf(@"(  medlopenall)") + 15;
                exx = st_result.IndexOf(@"(/  medlopenall)");
                _activeuser.openalloption = fn_txt2bool(st_result.Substring(inx, exx - inx));
                // The bookmarks must be parsed before they are saved and turned into the menu.
                // _teledit then refers to the same set as _tel.
                pr_make_bookmarks(st_result);
                pr_save_bookmarks();
                pr_make_menu();
                _teledit = _tel;
                pr_set_curr_language(_activeuser.language);
                pr_set_language();
            }
            else {
                _activeuser = null;
                fn_get_control_text("txtdberror");
                // Each server failure marker maps to its own message key, and the user name
                // replaces ¤ in the not-found text.
                if (st_result.IndexOf("MEDLEM FINDES IKKE") != -1) { DranoLixMain.mboxwarn_ok.ShowBox(fn_get_control_text("txtnotexist").Replace("¤", par_user.name), st_typeinfo); }
                else if (st_result.IndexOf("PASSWORD FEJL") != -1) { DranoLixMain.mboxwarn_ok.ShowBox(fn_get_control_text("txtnopassword"), st_typeinfo); }
                else if (st_result.IndexOf("BLOCKED") != -1) {
                    pr_handle_block(st_result); return;
                }
                else {
                    DranoLixMain.mboxwarn_ok.ShowBox(fn_get_control_text("txtdberror"), st_typeinfo);
                }
                return;
            }
            pr_changeusers();
            // With bl_onlywaiting true, the icon worker retries only icons still waiting, plus any
            // hosts not yet cached.
            if (!bg_updateicons.IsBusy) { bl_onlywaiting = true; bg_updateicons.RunWorkerAsync(); }
            bool bl_save = false;
            // Walks the stored users backwards so that RemoveAt does not shift entries still to be
            // visited.
            int inx_user = _users.items.Count;

            while (inx_user > 0)  {
                inx_user--;
                if (_users.items[inx_user].index == _activeuser.index) {
                    // When the caller does not want the user stored, an existing entry is removed
                    // and the list saved.
                    if (!par_saveuser) { _users.items.RemoveAt(inx_user); bl_save = true; break; }
                    // new data from server
                    if (!fn_compare_user(_users.items[inx_user], _activeuser)) { _users.items[inx_user] = _activeuser.Clone(); bl_save = true; }
                    // Cleared so the user is not appended again at the end of the method.
                    par_saveuser = false;
                } else if (_activeuser.autologin) {
                    // An active user with autologin takes that flag away from the other stored
                    // users the loop visits.
                    _users.items[inx_user].autologin = false;
                }
            }
            // A user who was not found in the list is appended when par_saveuser asks for it.
            if (!bl_save & par_saveuser) { _users.items.Add(_activeuser); bl_save = true; }
            if (bl_save) { pr_save_users(); }
        }

        /// <summary>
        /// Shows the message for a blocked login. For the exceed variant the minutes shown are
        /// (count - 5 + 1) * 10, so a count of 7 shows 30. Otherwise it shows the whole minutes
        /// between the server's now and timeleft values, truncated, so 4.7 minutes shows 4; under
        /// one minute it shows "&gt; 1". Dates are parsed with the current culture.
        /// </summary>
        public void pr_handle_block(string par_result) {
            DateTime dt_alarm = Convert.ToDateTime(fn_getlabeldata(par_result, @"(  timeleft)").text);
            DateTime dt_now = Convert.ToDateTime(fn_getlabeldata(par_result, @"(  now)").text);
            int in_count = Convert.ToInt32(fn_getlabeldata(par_result, @"(  count)").text) - 5;
            int in_time = in_count * 10;
            if (par_result.IndexOf("MEDLEM EXCEED BLOCKED") != -1) {
                in_time = (in_count + 1) * 10;
                DranoLixMain.mboxwarn_ok.ShowBox(fn_get_control_text("txtblocked").Replace("¤", in_time.ToString()), st_typeinfo);
            } else {
                string st_time;
                TimeSpan ts = dt_alarm - dt_now;
                double time = ts.TotalMinutes;
                if (time < 1) { st_time = "> 1"; } else { st_time = ((int)time).ToString(); }
                DranoLixMain.mboxwarn_ok.ShowBox(fn_get_control_text("txtblock").Replace("¤", st_time), st_typeinfo);
            }
        }
        
        /// <summary>
        /// Ends the session: clears the user, the bookmark sets and the menu, and disables the
        /// bookmark bar. A plain log out (bl_change false) first asks a yes/no question; any answer
        /// other than "NO" sets bl_close and closes the program. pr_changeuser sets bl_change to
        /// skip that question.
        /// </summary>
        public void pr_logout() {
            if (!bl_change) if (DranoLixMain.mboxwarn_yn.ShowBox(fn_get_control_text("txtsignout"), st_typeinfo) != "NO") {
                bl_close = true;
                this.Close();
            }
            _activeuser = null;
            _tel = null;
            _teledit = null;
            mnu_main.DropDownItems.Clear();
            mnu_bookmarks.Enabled = false;
            pr_changeusers();
        }

        /// <summary>
        /// Replaces a stored user that has par_user's index but a different name, then saves the
        /// list. A user whose name is unchanged, or who is not in the list, causes no write.
        /// </summary>
        public void pr_check_and_update_user_to_file(user par_user) {
            if (_users == null || _users.items.Count == 0) { return; }
            int inx = 0;
            int inx_ch = -1;
            for (; inx < _users.items.Count; inx++) {
                if (_users.items[inx].index == par_user.index) {
                    if (_users.items[inx].name == par_user.name)
                    {
                        return;
                    }
                    inx_ch = inx;
                    break;
                }
            }
            if (inx_ch > -1) { _users.items[inx_ch] = par_user; pr_save_users(); return; }
        }

        /// <summary>
        /// Writes users.dat the same way as bookmarks.dat: delete, CreateNew, then DES with PKCS7.
        /// Afterwards it rebuilds the user menus and clears bl_userchanged. A null _users writes
        /// nothing.
        /// </summary>
        public void pr_save_users() {
            if (_users == null) { return; }
            string st_filename = st_curr_dir + "\\users.dat";
            var xmlS = new XmlSerializer(typeof(users));
            var ss = new StringWriter();
            xmlS.Serialize(ss, _users);
            if (File.Exists(st_filename)) { File.Delete(st_filename); }
            var fs = new FileStream(st_filename, System.IO.FileMode.CreateNew, FileAccess.Write);
            var cryptoProvider = new DESCryptoServiceProvider();
            cryptoProvider.Padding = PaddingMode.PKCS7;
            cryptoProvider.Key = Encoding.UTF8.GetBytes("CHANGEME");
            cryptoProvider.IV = Encoding.UTF8.GetBytes("CHANGEME");
            var cs = new CryptoStream(fs, cryptoProvider.CreateEncryptor(), CryptoStreamMode.Write);
            Byte[] st_xml = Encoding.UTF8.GetBytes(ss.ToString());
            cs.Write(st_xml, 0, st_xml.Length);
            cs.FlushFinalBlock();
            cs.Close();
            fs.Close();
            pr_changeusers();
            bl_userchanged = false;
        }

        /// <summary>
        /// Rebuilds the Log in and Change user submenus from _users. With no stored users, only the
        /// enabled state of Log in and Log out is set, according to whether a user is signed in.
        /// Otherwise it makes one item per user, sorted by name, and disables the signed-in user's
        /// own item. The items go under Change user when someone is signed in and more than one
        /// user is stored, or under Log in when nobody is signed in.
        /// </summary>
        public void pr_changeusers() {
            mnu_tools_login.DropDownItems.Clear();
            mnu_tools_change_user.DropDownItems.Clear();
            if (_users == null || _users.items == null || _users.items.Count == 0) {
                mnu_tools_change_user.Enabled = false;
                if (_activeuser == null || _activeuser.index == 0) {
                    mnu_tools_login.Enabled = true;
                    mnu_tools_logout.Enabled = false;
                }
                else {
                    mnu_tools_login.Enabled = false;
                    mnu_tools_logout.Enabled = true;
                }
                return;
            }
            
            ToolStripMenuItem tsi;
            ToolStripItem[] tss = new ToolStripItem[_users.items.Count];
            for (int inx = 0; inx < _users.items.Count; inx++) {
                user item = _users.items[inx];
                tsi = new ToolStripMenuItem();
                tsi.Text = item.name;
                tsi.BackColor = Color.White;
                if (_activeuser != null && _activeuser.name == item.name) { tsi.Enabled = false; }
                if (item.savepassword) { tsi.Image = im_userpass; } else { tsi.Image = im_usernopass; }
                tsi.Click += new System.EventHandler(pr_changeuser);
                tss[inx] = tsi;
            }
            // Sorting uses string.CompareTo, which follows the current culture.
            Array.Sort(tss, (ta, tb) => ta.Text.CompareTo(tb.Text));

            if (_activeuser != null && _activeuser.index != 0) {
                if (_users.items.Count > 1) { mnu_tools_change_user.DropDownItems.AddRange(tss); ; mnu_tools_change_user.Enabled = true; }
                else { mnu_tools_change_user.Enabled = false; }
                mnu_tools_login.Enabled = false;
                mnu_tools_logout.Enabled = true;
            }
            else
            {
                mnu_tools_login.DropDownItems.AddRange(tss);
                mnu_tools_change_user.Enabled = false;
                mnu_tools_login.Enabled = true;
                mnu_tools_logout.Enabled = false;
            }
        }

        /// <summary>
        /// Switches to the user whose name matches the clicked item's text. Users with a saved
        /// password log in directly; the others get the settings dialog in LOGIN mode with the name
        /// filled in. If the service is unreachable, the stored user becomes active with the
        /// bookmarks cached for that user's index.
        /// </summary>
        public void pr_changeuser(object sender, EventArgs e) {
            bl_change = true;
            pr_logout();
            bl_change = false;
            user nu = new user();
            foreach (user item in _users.items) {
                // ToString on a ToolStripItem returns its Text, here the user name.
                if (item.name == sender.ToString()) {
                    nu = item;
                }
            }
            if (nu.savepassword) {
                pr_login(nu, true);
            }
            else {
                pr_handle_form2("LOGIN", nu.name, false);
            }
            if (_activeuser == null || _activeuser.index == 0) {
                if (bl_no_db) {
                    _activeuser = nu;
                    pr_load_bookmarks(nu.index);
                    pr_make_menu();
                    pr_changeusers();
                }
            }
        }

        /// <summary>
        /// Parses bookmark records from a login reply into fresh _tel and _telcomm sets. Each
        /// record holds linx, pntr, fold, link, text and brws fields in that order, each between "(
        /// tag)" and "(/  tag)". Records before the commercial-section marker go to _tel and those
        /// after it to _telcomm. With no personal-section marker all records go to _telcomm, with
        /// no commercial marker all go to _tel, and with neither marker both sets stay empty.
        /// </summary>
        public void pr_make_bookmarks(string par_web) {
            _tel = new treeelements();
            _tel.items = new List<treeelement>();
            _telcomm = new treeelements();
            _telcomm.commercial = true;
            _telcomm.items = new List<treeelement>();
            _tel.userindex = _activeuser.index;
            int ind_cm = par_web.IndexOf("(  commbookmark)");
            int ind_bm = par_web.IndexOf("(  bookmark)");
            if (ind_bm == -1 & ind_cm == -1) { return; }
            // The 8 added is the length of "(  linx)". When no further record exists, IndexOf
            // gives -1 and inx becomes 7, which ends the loop.
            int inx = par_web.IndexOf("(  linx)") + 8;
            int exx = par_web.IndexOf("(/  linx)");
            while (inx > 7) {
                treeelement te = new treeelement();
                te.index = Convert.ToInt32(par_web.Substring(inx, exx - inx));
                inx = par_web.IndexOf("(  pntr)", exx) + 8;
                exx = par_web.IndexOf("(/  pntr)", exx);
                te.pointer = Convert.ToInt32(par_web.Substring(inx, exx - inx));
                inx = par_web.IndexOf("(  fold)", exx) + 8;
                exx = par_web.IndexOf("(/  fold)", exx);
                te.folder = Convert.ToInt32(par_web.Substring(inx, exx - inx));
                inx = par_web.IndexOf("(  link)", exx) + 8;
                exx = par_web.IndexOf("(/  link)", exx);
                te.link = par_web.Substring(inx, exx - inx);
                inx = par_web.IndexOf("(  text)", exx) + 8;
                exx = par_web.IndexOf("(/  text)", exx);
                te.text = par_web.Substring(inx, exx - inx);
                inx = par_web.IndexOf("(  brws)", exx) + 8;
                exx = par_web.IndexOf("(/  brws)", exx);
                te.browser = par_web.Substring(inx, exx - inx);
                if (ind_bm == -1) { _telcomm.items.Add(te); }
                else {
                    // inx points into the record's brws field here, so the record is placed by its
                    // position in the reply. For example, with the commercial marker at 500, a
                    // record read at 300 is personal and one at 620 is commercial.
                    if (ind_cm == -1 | inx < ind_cm) { _tel.items.Add(te); }
                    else { _telcomm.items.Add(te); }
                }
                inx = par_web.IndexOf("(  linx)", exx) + 8;
                exx = par_web.IndexOf("(/  linx)", exx);
            }
        }

        /// <summary>
        /// Collects every entry of _languages with the given language name into _currlanguages. An
        /// unknown name leaves it empty, so text lookups return "" and pr_set_language does
        /// nothing.
        /// </summary>
        public void pr_set_curr_language(string par_language) {
            _currlanguages = new languages();
            _currlanguages.items = new List<language>();
            foreach (language item in _languages.items) {
                if (item.languagename == par_language) {
                    _currlanguages.items.Add(item);
                }
            }
        }

        /// <summary>
        /// Applies the current language to the menu captions and the message titles. Nothing
        /// changes when no language entries are selected.
        /// </summary>
        public void pr_set_language() {
            if (_currlanguages == null || _currlanguages.items.Count == 0) { return; }            
            mnu_main.Text = fn_get_control_text(@"mnu_main");
            mnu_tools_settings.Text = fn_get_control_text(@"mnu_tools_settings");
            mnu_tools_login.Text = fn_get_control_text(@"mnu_tools_login");            
            mnu_tools_logout.Text = fn_get_control_text(@"mnu_tools_logout");
            mnu_tools_change_user.Text = fn_get_control_text(@"mnu_tools_change_user");            
            mnu_tools_exit.Text = fn_get_control_text(@"mnu_tools_exit");
            st_typeinfo = fn_get_control_text(@"typeinfo");
            st_typewarn = fn_get_control_text(@"typewarn");
            st_openallintabs = fn_get_control_text(@"txtopenallintabs");
            // Resizes the frame picture after the captions change, keeping it 8 pixels wider than
            // the bookmark menu bar.
            pbx_frame.Size =  new Size(mnu_bookmarks.Size.Width + 8, 28);
        }

        /// <summary>
        /// Adds each language name once; names already in ls_languages are skipped, so repeated
        /// calls add no duplicates.
        /// </summary>
        public void pr_list_languages() {
            foreach (language item in _languages.items) {
                if (!fn_languageexist(ls_languages, item.languagename)) { ls_languages.Add(item.languagename); }
            }
        }

        public bool fn_languageexist(List<string> par_list, string par_language) {
            if (par_list == null) { return false; }
            foreach (string item in par_list) {
                if (item == par_language) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Decides where the language texts come from. It asks the service for the current language
        /// version and marks the program offline if that fails. Without a readable languages.dat it
        /// downloads the texts when online, and offline keeps the embedded set loaded earlier.
        /// Offline, the user is asked whether to go on, and any answer other than "YES" quits.
        /// Online, a version that differs from the file's makes bg_updatelanguage refresh the
        /// texts.
        /// </summary>
        public void pr_load_language_file() {
            try {
                string st_result = fn_webrequest("lstversion.php", false);
                // The false argument suppresses the error box; the offline case is handled by the
                // question further down.
                if (fn_check_timeout(st_result, false)) {
                    bl_no_db = true;
                    ni_minimized.Icon = ic_offline;
                    ni_minimized.Text = "DranoLix WebBookMarks\r\n" + fn_get_control_text("txttrayoffline");
                }
                else {
                    st_version = fn_get_version(st_result);
                    ni_minimized.Icon = ic_online;
                    ni_minimized.Text = "DranoLix WebBookMarks\r\n" + fn_get_control_text("txttrayonline");
                }
            }
            catch {
                bl_no_db = true;
                ni_minimized.Icon = ic_offline;
                ni_minimized.Text = "DranoLix WebBookMarks\r\n" + fn_get_control_text("txttrayoffline");
            }
            if (!File.Exists(st_curr_dir + "\\languages.dat")) {
                if (!bl_no_db) {
                    pr_load_language_db();
                    return;
                }
            }
            else {
                var file = new StreamReader(st_curr_dir + "\\languages.dat");
                try
                {
                    var reader = XmlReader.Create(file);
                    var n = new XmlSerializer(typeof(languages));
                    _languages = (languages)n.Deserialize(reader);
                    reader.Close();
                    file.Close();
                }
                catch
                {
                    file.Close();
                    if (!bl_no_db) {
                        pr_load_language_db();
                        return;
                    }
                }
            }
            if (bl_no_db) {
                pr_set_curr_language(_control.defaultlanguage);
                if(DranoLixMain.mboxwarn_yn.ShowBox(fn_get_control_text("txtnoconn"), st_typewarn) != "YES") {
                    bl_close = true;
                    Application.Exit();
                }
                return;
            }
            // An equal version means the stored file is current.
            if (st_version == _languages.version) { return; }
            if (!bg_updatelanguage.IsBusy) {
                bg_updatelanguage.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Returns the six characters after "(version)", which is 9 characters long; for example
        /// "002.15" from "(version)002.15". Without the marker IndexOf returns -1, inx becomes 8,
        /// and the default "001.00" is returned.
        /// </summary>
        public string fn_get_version(string par_result) {
            int inx = par_result.IndexOf("(version)") + 9;
            if (inx > 8) { return par_result.Substring(inx, 6); } else { return "001.00"; }
        }

        public void pr_save_language_file() {
            FileStream fs = File.Create(st_curr_dir + "\\languages.dat");
            XmlSerializer xs = new XmlSerializer(typeof(languages));
            xs.Serialize(fs, _languages);
            fs.Close();
        }

        /// <summary>
        /// Loads the language set built into the program. pr_form_load calls it first so that texts
        /// exist before any file or network access.
        /// </summary>
        public void pr_load_language_emb() {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var resourceStream = assembly.GetManifestResourceStream("CymeTro.languages.xml");
            var reader = XmlReader.Create(resourceStream);
            var serializer = new XmlSerializer(typeof(languages));
            _languages = (languages)serializer.Deserialize(reader);
            reader.Close();
        }

        /// <summary>
        /// Downloads all language texts, replaces _languages stamped with st_version, and writes
        /// languages.dat. A reply without the end marker shows an error and keeps the current set.
        /// A thrown exception switches to offline and reloads the embedded set.
        /// </summary>
        public void pr_load_language_db() {
            string st_result = "";
            try
            {
                st_result = fn_webrequest("lstlanguage.php", false);
                if (fn_check_timeout(st_result))
                {
                    DranoLixMain.mboxwarn_ok.ShowBox(fn_get_control_text("txtdberror"), st_typewarn);
                    return;
                }
            }
            catch {
                bl_no_db = true;
                ni_minimized.Icon = ic_offline;
                ni_minimized.Text = "DranoLix WebBookMarks\r\n" + fn_get_control_text("txttrayoffline");
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                var resourceStream = assembly.GetManifestResourceStream("CymeTro.languages.xml");
                var reader = XmlReader.Create(resourceStream);
                var serializer = new XmlSerializer(typeof(languages));
                _languages = (languages)serializer.Deserialize(reader);
                reader.Close();
                pr_set_language();
                ni_minimized.Icon = ic_offline;
                ni_minimized.Text = "DranoLix WebBookMarks\r\n" + fn_get_control_text("txttrayoffline");
                return;
            }
            _languages = new languages();
            _languages.version = st_version;
            _languages.items = new List<language>();
            int inx = st_result.IndexOf("(language)") + 10;
            int exx;
            // In each record the name runs to the next "(", the control key sits inside the next
            // parenthesis pair after that one, and the text runs to the next "(/". For
            // "(language)English(/language)(mnu_main)BookMarks(/mnu_main)" this yields English,
            // mnu_main and BookMarks. The loop ends when no "(language)" remains, since -1 + 10
            // gives 9.
            while (inx > 9) {
                _language = new language();
                exx = st_result.IndexOf(@"(", inx);
                _language.languagename = st_result.Substring(inx, exx - inx);
                inx = st_result.IndexOf("(", exx + 1) + 1;
                exx = st_result.IndexOf(@")", inx);
                _language.control = st_result.Substring(inx, exx - inx);
                inx = exx + 1;
                exx = st_result.IndexOf(@"(/", inx);
                _language.text = st_result.Substring(inx, exx - inx);
                _languages.items.Add(_language);
                inx = st_result.IndexOf("(language)", exx) + 10;
            }
            pr_save_language_file();
        }

        /// <summary>
        /// With "SET" it records the start time and returns true. Any other action returns true
        /// only once par_milliseconds have passed since then.
        /// </summary>
        public bool fn_timer(string par_action, int par_milliseconds) {
            if (par_action == "SET") { dt_start = DateTime.Now; return true; }
            if ((DateTime.Now - dt_start).TotalMilliseconds < par_milliseconds) { return false; }
            return true;
        }

        /// <summary>
        /// Lists installed browsers from the StartMenuInternet registry keys, trying the
        /// WOW6432Node view first. In each key the default value is the display name, and
        /// shell\open\command gives the executable. Surrounding quotes are stripped, and only
        /// existing files are kept, each with a 16x16 icon padded to 20x20. Edge is found by its
        /// SystemApps folder and stored with the path "EDGE". Browsers named by bookmarks but not
        /// found get an entry with an empty path and image 1. Sorting then orders the entries by
        /// display name.
        /// </summary>
        public void pr_get_browsers() {
            il_browserimages.ImageSize = new System.Drawing.Size(20, 20);
            RegistryKey installed_browsers = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Clients\StartMenuInternet");
            if (installed_browsers == null) {
                installed_browsers = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet");
            }
            string[] browser_names = installed_browsers == null ? new string[0] : installed_browsers.GetSubKeyNames();
            string st_name;
            string st_path;
            for (int i = 0; i < browser_names.Length; i++) {
                RegistryKey browserKey = installed_browsers.OpenSubKey(browser_names[i]);
                st_name = (string)(browserKey.GetValue(null));
                // get the path for browser
                if (browserKey.OpenSubKey(@"shell\open\command") == null) { continue; }
                st_path = (string)(browserKey.OpenSubKey(@"shell\open\command").GetValue(null));
                // A value quoted like "C:\B\b.exe" loses both quotes before the File.Exists check.
                if (st_path.Substring(0, 1) == "\"") { st_path = st_path.Substring(1); }
                if (st_path.Length > 1)
                {
                    if (st_path.Substring(st_path.Length - 1) == "\"") {
                        st_path = st_path.Substring(0, st_path.Length - 1);
                    }
                }
                if (System.IO.File.Exists(st_path))
                {
                    Bitmap bitm = new Bitmap(System.Drawing.Icon.ExtractAssociatedIcon(st_path).ToBitmap(), new Size(16, 16));
                    il_browserimages.Images.Add(fn_modify_icon(bitm));
                    int inx = il_browserimages.Images.Count - 1;
                    if (File.Exists(st_path)) { ls_browsers.Add(st_name + "\n" + st_path + "\n" + inx.ToString()); }
                }
            }
            string st_d = Environment.SystemDirectory == "" ? "" : System.IO.Path.GetPathRoot(Environment.SystemDirectory); // empty under Mono
            if (Directory.Exists(st_d + "Windows\\SystemApps\\")) {
                DirectoryInfo dir = new DirectoryInfo(st_d + "Windows\\SystemApps\\");
                foreach (DirectoryInfo d in dir.GetDirectories())
                {
                    string st_dir = d.Name;
                    // 23 is the length of the folder-name prefix compared here.
                    if (st_dir.Length >= 23 && st_dir.Substring(0, 23) == "Microsoft.MicrosoftEdge") {
                        string st_edge = st_d + "Windows\\SystemApps\\" + st_dir + "\\MicrosoftEdge.exe";
                        if (File.Exists(st_edge)) {
                            Bitmap bitm = System.Drawing.Icon.ExtractAssociatedIcon(st_edge).ToBitmap();
                            bitm = new Bitmap(bitm, new Size(16, 16));
                            il_browserimages.Images.Add(fn_modify_icon(bitm));
                            int inx = il_browserimages.Images.Count - 1;
                            ls_browsers.Add("Microsoft Edge" + "\n" + "EDGE" + "\n" + inx.ToString());
                        }
                    }
                }
            }
            if (_tel != null && _tel.items != null && _tel.items.Count > 0) {
                foreach (treeelement item in _tel.items) {
                    if (!fn_browser_exist(item.browser)) { ls_browsers.Add(item.browser + "\n" + "\n" + "1"); }
                }
            }
            ls_browsers.Sort();
        }

        /// <summary>
        /// "STANDARD" and "" mean the system default and always count as present. For any other
        /// name, it is compared with the text before the first newline of each entry.
        /// </summary>
        public bool fn_browser_exist(string par_browser) {
            if (par_browser == "STANDARD" | par_browser == "") { return true; }
            foreach (string item in ls_browsers) {
                if (item.Substring(0, item.IndexOf('\n')) == par_browser) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Requests the base URL plus par_url_data and returns the whole body with its line breaks
        /// removed. Any failure returns a fixed error text. That text lacks the end-of-transaction
        /// marker, so fn_check_timeout treats it as a failed call.
        /// </summary>
        public string fn_webrequest(string par_url_data, bool par_general) {
            try
            {
              var st_url = st_webbookm_url;
                if (par_general) { st_url = st_general_url; }
                st_url = st_url + par_url_data;
                string st_result = "";
                using (System.IO.StreamReader sr = new System.IO.StreamReader(
                  ((HttpWebResponse)((HttpWebRequest)WebRequest.Create(st_url)).GetResponse()).GetResponseStream())) {
                  while (sr.Peek() >= 0) { st_result += sr.ReadLine(); }
                }
                return st_result;
            }
            catch {
                return "FEJL I KALD TIL WEB";
            }
        }

        public bool fn_check_timeout(string par_result) { return fn_check_timeout(par_result, true); }
        /// <summary>
        /// Returns true when the reply is incomplete or failed, meaning it has no
        /// "(END-OF-TRANSACT)" marker. The one-argument overload also shows the database error box.
        /// </summary>
        public bool fn_check_timeout(string par_result, bool par_errormsg) {
            if (par_result.IndexOf("(END-OF-TRANSACT)") == -1) {
                if (par_errormsg) { DranoLixMain.mboxwarn_ok.ShowBox(fn_get_control_text("txtdberror"), st_typewarn); }
                return true;
            }
            return false;
        }

        #region Mainform events

        /// <summary>
        /// Start-up sequence, where the order matters. Monitors come first because default settings
        /// use _monitor_zero, and settings come before languages because they name the default
        /// language. The embedded language set is loaded before anything that shows text, then
        /// users are loaded, which may select an autologin user. Without such a user the login
        /// dialog opens. With one, the program logs in online, or offline shows that user's cached
        /// bookmarks with dropping turned off.
        /// </summary>
        private void pr_form_load(object sender, EventArgs e)  {
            pr_load_monitors();
            pr_load_control();
            pr_load_language_emb();
            pr_set_curr_language(_control.defaultlanguage);
            pr_set_language();
            pr_load_language_file();
            pr_list_languages();
            pr_load_users();
            if (_activeuser == null || _activeuser.index == 0) {
                pr_handle_form2("LOGIN", "", true);
            } else {
                pr_set_curr_language(_activeuser.language);
                pr_set_language();
                
                if (bl_no_db) { pr_load_bookmarks(_activeuser.index); pr_make_menu(); pr_set_curr_language(_activeuser.language); pr_set_language(); this.AllowDrop = false; }
                else { pr_login(_activeuser, true); this.AllowDrop = true; }
                
            }
            if (_activeuser != null && _activeuser.index != 0) { tt_menuitems.Active = _activeuser.showlink; }
            if (_activeuser == null) {
                // Any answer other than "NO" quits. BeginInvoke runs Close after the Load event
                // has finished.
                if (DranoLixMain.mboxwarn_yn.ShowBox(fn_get_control_text("txtnologin"), st_typeinfo) != "NO") {
                    bl_close = true;
                    this.BeginInvoke((MethodInvoker)this.Close);
                }
            }
            else if (_activeuser.language != _control.defaultlanguage)
            {
                pr_set_curr_language(_activeuser.language);
                pr_set_language();
            }
            pr_changeusers();
            // With bl_onlywaiting false, the first icon pass after start-up refetches every cached
            // icon.
            if (!bg_updateicons.IsBusy) { bl_onlywaiting = false; bg_updateicons.RunWorkerAsync(); }

            TopMost = _control.ontop;
            pr_place_form();
        }

        /// <summary>
        /// Only a close with bl_close set goes through; it hides the tray icon and saves the
        /// position when asked to. Any other close is cancelled and the window minimized, which
        /// Form1_Resize then turns into hiding the window.
        /// </summary>
        private void pr_formclosing(object sender, System.ComponentModel.CancelEventArgs e) {
            if (bl_close) {
                ni_minimized.Visible = false;
                if (bl_save_position | _control.savelastposition) {
                    pr_set_ref();
                    pr_save_control();
                }
                return;
            }
            WindowState = FormWindowState.Minimized;
            e.Cancel = true;
        }

        protected override void WndProc(ref Message m)
        {
            // Session end sets bl_close so the close below is not turned into a minimize.
            if (m.Msg == 17) //WM_QUERYENDSESSION = 0x0011
            {
                bl_close = true;
                this.Close();
            }
            if (m.Msg == 0x0112) // WM_SYSCOMMAND
            {
                // As a result, the title-bar close button and Alt+F4 have no effect; only Exit or
                // session end quit.
                if (m.WParam.ToInt32() == 0xF060) // Ignore close command
                    return;
            }
            // A double click on the title bar is swallowed, so it cannot maximize or restore the
            // fixed-size bar.
            if (m.Msg == 0x00A3) // WM_NCLBUTTONDBLCLK
                return;
            base.WndProc(ref m);
        }

        /// <summary>
        /// Rebuilds the bookmark menu: commercial entries first, then a separator, then the
        /// personal ones. The bar is enabled only when at least one item was added.
        /// </summary>
        public void pr_make_menu() {
            mnu_main.DropDownItems.Clear();
            if (_telcomm != null && _telcomm.items != null && _telcomm.items.Count > 0) {
                pr_set_nextlevel(mnu_main, true);
                mnu_main.DropDownItems.Add(new ToolStripSeparator());
            }
            pr_set_nextlevel(mnu_main, false);
            mnu_bookmarks.Enabled = false;
            if (mnu_main.DropDownItems.Count > 0) { mnu_bookmarks.Enabled = true; }
        }

        /// <summary>
        /// Adds the children of a folder item, then recurses into each child that is itself a
        /// folder. The folder number comes from the Tag before "|", and Math.Abs undoes the
        /// negative sign of commercial indices. Siblings form a chain: the first child has pointer
        /// 0, and each next child's pointer equals the previous sibling's index. Example: A (index
        /// 3, pointer 0) and B (index 7, pointer 3) in folder 0 are added as A, B; the search for
        /// pointer 7 then returns null and ends the loop.
        /// </summary>
        public void pr_set_nextlevel(ToolStripMenuItem par_menuitem, bool par_comm) {
            ToolStripItem tsi;
            int inx = Math.Abs(Convert.ToInt32(par_menuitem.Tag.ToString().Substring(0, par_menuitem.Tag.ToString().IndexOf("|"))));
            int p_inx = 0;
            ToolStripMenuItem tsmi = fn_get_element(inx, 0, par_comm);

            while (tsmi != null) {
                tsi = tsmi;
                par_menuitem.DropDownItems.Add(tsi);
                // A Tag ending in "|" has an empty link, which marks a folder.
                if (tsi.Tag.ToString().IndexOf("|") == tsi.Tag.ToString().Length - 1) { pr_set_nextlevel(tsmi, par_comm); }
                p_inx = Math.Abs(Convert.ToInt32(tsmi.Tag.ToString().Substring(0, tsmi.Tag.ToString().IndexOf("|"))));
                tsmi = fn_get_element(inx, p_inx, par_comm);
            }
            // The "open all" entry is added only in submenus (the top item has no OwnerItem), only
            // when the user enabled the option, and only when the folder has more than one link.
            // Its Tag is a single newline so it is never taken for a link.
            if (fn_count_links(par_menuitem) & _activeuser.openalloption & par_menuitem.OwnerItem != null) {
                par_menuitem.DropDownItems.Add(new ToolStripSeparator());
                tsmi = new ToolStripMenuItem();
                tsmi.Text = st_openallintabs;
                tsmi.Tag = '\n'.ToString();
                tsmi.Click += new System.EventHandler(pr_open_all_links);
                tsi = tsmi;
                par_menuitem.DropDownItems.Add(tsi);
            }
        }

        /// <summary>
        /// Returns a new menu item for the first element in the chosen set with the given folder
        /// and pointer, or null when there is none. Its Tag is "index|link", with the index negated
        /// for commercial entries so pr_open_link knows which set to search. Only link items get
        /// the tooltip and click handlers.
        /// </summary>
        public ToolStripMenuItem fn_get_element(int par_folder, int par_pointer, bool par_comm) {
            ToolStripMenuItem tsmi = new ToolStripMenuItem();
            treeelements tel;
            if (par_comm) { tel = _telcomm; } else { tel = _tel; }
            foreach (treeelement item in tel.items) {
                if (item.folder == par_folder & item.pointer == par_pointer) {
                    tsmi.Text = item.text;
                    tsmi.Image = fn_get_icon_image_from_list(item.link);
                    if (item.link != "") {
                        tsmi.MouseHover += new System.EventHandler(this.pr_menuitemtooltip);
                        tsmi.MouseLeave += delegate { tt_menuitems.Hide(this); };
                        tsmi.Click += new System.EventHandler(this.pr_openlink);
                    }
                    if (par_comm) { tsmi.Tag = (item.index * -1).ToString() + "|" + item.link; } else { tsmi.Tag = item.index.ToString() + "|" + item.link; }
                    return tsmi;
                }
            }
            return null;
        }

        /// <summary>
        /// True when more than one child item carries a link.
        /// </summary>
        public bool fn_count_links(ToolStripMenuItem par_menuitem) {
            int in_count = 0;
            foreach (Object item in par_menuitem.DropDownItems) {
                if (item is ToolStripMenuItem && fn_get_data_from_tag(((ToolStripMenuItem)item).Tag.ToString())[1] != "") { in_count++; }
            }
            if (in_count > 1) { return true; } else { return false; }
        }

        private void pr_menuitemtooltip(object sender, System.EventArgs e) {
            var menuItem = (ToolStripMenuItem)sender;
            // shown on the bar: under Mono a ToolStripDropDown (menuItem.Owner) can't own a tooltip (hidden again when the mouse leaves the link)
            tt_menuitems.Show(fn_get_data_from_tag(menuItem.Tag.ToString())[1], this, PointToClient(Cursor.Position) + new Size(16, 16));
        }

        private void pr_openlink(object sender, System.EventArgs e) {
            pr_open_link((ToolStripMenuItem)sender, false);
        }

        /// <summary>
        /// Opens every link among the siblings of the clicked "open all" item, skipping the item
        /// itself. Each sibling's element is looked up in _tel by the index in its Tag. After the
        /// first link for each browser the loop pauses 2 seconds; further links for the same
        /// browser follow without a pause. Errors are not shown because par_multi is true.
        /// </summary>
        private void pr_open_all_links(object sender, System.EventArgs e) {
            List<string> ls_started = new List<string>();
            ToolStripMenuItem parent = (ToolStripMenuItem)((ToolStripMenuItem)sender).OwnerItem;
            treeelement item = new treeelement();

            foreach (Object item1 in parent.DropDown.Items) {
                if (item1 is ToolStripMenuItem) { if (((ToolStripMenuItem)item1).Tag.ToString() != '\n'.ToString()) {
                        
                        foreach (treeelement item2 in _tel.items) { if (item2.index == Convert.ToInt32(((ToolStripMenuItem)item1).Tag.ToString().Substring(0, ((ToolStripMenuItem)item1).Tag.ToString().IndexOf("|")))) { item = item2; } }
                        if (item != null && item.link != "") {
                            pr_open_link((ToolStripMenuItem)item1, true);
                            if (!ls_started.Contains(item.browser)) { this.pr_wait(2000); ls_started.Add(item.browser); }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the element behind a menu item, and a negative Tag index selects the commercial
        /// set. The shell's default handler opens "STANDARD" links and links whose browser is not
        /// in ls_browsers or has an empty or missing path. "EDGE" uses the microsoft-edge:
        /// protocol, with a scheme added if missing. Other browsers are started with the link as
        /// one quoted argument. With par_multi set, no message box is shown on failure.
        /// </summary>
        public void pr_open_link(ToolStripMenuItem par_menuitem, bool par_multi) {
            treeelement item = null;
            int inx = Convert.ToInt32(par_menuitem.Tag.ToString().Substring(0, par_menuitem.Tag.ToString().IndexOf("|")));
            treeelements tel;
            if (inx < 0) { tel = _telcomm; inx = -inx; } else { tel = _tel; }

            foreach (treeelement item1 in tel.items) {
                if (item1.link != "" && item1.index == inx) { item = item1; }
            }
            if (item == null) {
                if (!par_multi) { DranoLixMain.mboxwarn_ok.ShowBox(fn_get_control_text("txtnobookmark"), st_typewarn); }
                return;
            }

            if (item.browser == "STANDARD") {                
                try {
                    System.Diagnostics.Process.Start(item.link);
                }
                catch {
                    if (!par_multi) { DranoLixMain.mboxwarn_ok.ShowBox(fn_get_control_text("txtbookminv").Replace("¤1", item.text).Replace("¤2", item.link), st_typewarn); }
                }
            }
            else {
                string st_browserpath = "";
                foreach (string item1 in ls_browsers) {
                    if (item.browser == fn_get_data_from_browsers(item1)[0]) {
                        st_browserpath = fn_get_data_from_browsers(item1)[1];
                    }
                }
                if (st_browserpath == "") {
                    try {
                        System.Diagnostics.Process.Start(item.link);
                    }
                    catch {
                        if (!par_multi) { DranoLixMain.mboxwarn_ok.ShowBox(fn_get_control_text("txtbookminv").Replace("¤1", item.text).Replace("¤2", item.link), st_typewarn); }
                    }
                }
                else {
                    if (st_browserpath != "EDGE" && !File.Exists(st_browserpath)) {
                        try {
                            System.Diagnostics.Process.Start(item.link);
                        }
                        catch {
                            if (!par_multi) { DranoLixMain.mboxwarn_ok.ShowBox(fn_get_control_text("txtbookminv").Replace("¤1", item.text).Replace("¤2", item.link), st_typewarn); }
                        }

                    } else {
                        try {
                            if (st_browserpath == "EDGE") {
                                string st_l = item.link;
                                if (st_l.ToUpper().IndexOf("HTTP://") < 0 & st_l.ToUpper().IndexOf("HTTPS://") < 0) {
                                    st_l = "http://" + st_l;
                                }
                                System.Diagnostics.Process.Start("microsoft-edge:" + st_l);
                            }
                            else {
                                // Embedded double quotes are replaced by %22 so the link stays a
                                // single quoted argument.
                                System.Diagnostics.Process.Start(st_browserpath, "\"" + item.link.Replace("\"", "%22") + "\"");
                            }
                        }
                        catch {
                            if (!par_multi) { DranoLixMain.mboxwarn_ok.ShowBox(fn_get_control_text("txtbookminv").Replace("¤1", item.text).Replace("¤2", item.link), st_typewarn); }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Busy-waits on the clock for par_ms milliseconds. The calling thread, here the UI thread,
        /// processes no messages meanwhile.
        /// </summary>
        public void pr_wait(int par_ms) {
            DateTime dt = DateTime.Now;
            TimeSpan ts = DateTime.Now - dt;
            while (ts.TotalMilliseconds < par_ms)
            {
                ts = DateTime.Now - dt;
            }
        }

        public List<string> fn_get_data_from_tag(string par_nodetag) {
            string[] st;
            if (par_nodetag.IndexOf("|") == -1) {
                st = (par_nodetag.Trim() + '\n' + '\n').Split(new char[] { '\n' });
            }
            else {
                st = (par_nodetag.Trim() + '|' + '|').Split(new char[] { '|' });
            }
            return new List<string>() { st[0], st[1], st[2] };
        }

        /// <summary>
        /// Returns the number before the first newline, or 0 when that text is not an integer.
        /// </summary>
        public int fn_get_index_from_tag(string par_nodetag) {
            string[] st = (par_nodetag.Trim() + '\n' + '\n').Split(new char[] { '\n' });
            try { return Convert.ToInt32(st[0]); } catch { }
            return 0;
        }

        /// <summary>
        /// Returns the name and path from a browser entry. The appended newline ensures a second
        /// part exists, so "name\n\n1" gives an empty path.
        /// </summary>
        public List<string> fn_get_data_from_browsers(string par_browserdata) {
            string[] st = (par_browserdata.Trim() + '\n').Split(new char[] { '\n' });
            return new List<string>() { st[0], st[1] };
        }

        public xmlresult fn_getlabeldata(string par_text, string par_label) { return fn_getlabeldata(par_text, par_label, 0); }
        /// <summary>
        /// Returns the text between par_label and its closing form, searching from par_position;
        /// the closing form is made by turning "(" into "(/", so "(  count)" pairs with "(/
        /// count)". position is where the text starts. When either marker is missing, position is
        /// -1 and the text is empty.
        /// </summary>
        public xmlresult fn_getlabeldata(string par_text, string par_label, int par_position) {
            xmlresult xml = new xmlresult();
            int inx = par_text.IndexOf(par_label, par_position) + par_label.Length;
            // IndexOf returned -1 here, so inx is par_label.Length - 1.
            if (inx < par_label.Length) {
                xml.text = "";
                xml.position = -1;
                return xml;
            }
            int exx = par_text.IndexOf(par_label.Replace("(", "(/"), inx);
            if (exx < 0) {
                xml.text = "";
                xml.position = -1;
                return xml;
            }
            xml.position = inx;
            xml.text = par_text.Substring(inx, exx - inx);
            return xml;
        }

        /// <summary>
        /// Returns the number at par_level of a "|"-separated path that ends with "|", or -1 past
        /// the last level. For "0|4|9|" the split has four parts, so levels 0 to 2 are valid and
        /// level 3 gives -1.
        /// </summary>
        public int fn_get_index_by_level(string par_treepath, int par_level) {
            if (par_treepath.Split(new char[] { '|' }).Length - 2 < par_level) { return -1; }
            return Convert.ToInt32(par_treepath.Split(new char[] { '|' })[par_level]);
        }

        /// <summary>
        /// True when par_level is the last number of such a path, for example level 2 of "0|4|9|".
        /// </summary>
        public bool fn_check_last_level(string par_treepath, int par_level) {
            if (par_treepath.Split(new char[] { '|' }).Length - 2 == par_level) { return true; }
            return false;
        }

        public string fn_isnull(string par_string) {
            if (par_string == null) { return ""; }
            return par_string;
        }

        public string fn_isnullreplace(string par_string, string par_replace) {
            if (par_string == null || par_string == "") { return par_replace; }
            return par_string;
        }

        /// <summary>
        /// Before the text goes into a query string, replaces #, &amp;, ', + and / with two spaces
        /// and the character's decimal code; for example "a&amp;b" becomes "a  38b". The
        /// replacements add only spaces and digits, so later ones never touch earlier output.
        /// </summary>
        public string fn_text2ascii(string par_txt) {
            par_txt = par_txt.Replace("#", "  35");
            par_txt = par_txt.Replace("&", "  38");
            par_txt = par_txt.Replace("'", "  39");
            par_txt = par_txt.Replace("+", "  43");
            par_txt = par_txt.Replace("/", "  47");
            return par_txt;
        }

        public string fn_bool2txt(bool par_bool) { if (par_bool) { return "T"; } else { return "F"; } }
        /// <summary>
        /// Only "T" is true; any other text, including null, gives false.
        /// </summary>
        public bool fn_txt2bool(string par_txt) { if (par_txt == "T") { return true; } else { return false; } }

        /// <summary>
        /// Returns the current language's text for a control key, or "" when there is none.
        /// _currlanguages must already be set.
        /// </summary>
        public string fn_get_control_text(string par_ctrl) {
            foreach (language item in _currlanguages.items) { if (item.control == par_ctrl) { return item.text; } }
            return "";
        }

        public Bitmap fn_get_image(string par_name) {
            foreach (stdicon item in ls_stdicons.items) {
                if (item.name == par_name) { return item.icon; }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Compares the edited set with the current one and returns the changes to upload. It
        /// returns null when nothing changed or no user is bound to the edit. Elements only in the
        /// edited set are marked "I", and elements only in the current set "D", so an edited
        /// element shows up as a delete of its old form and an insert of its new one. When the
        /// current set is empty, the edited set is returned whole. The action marks are written
        /// onto the element objects themselves.
        /// </summary>
        public treeelements fn_check_teledit() {
            if (_teledit == null || _teledit.items == null || _teledit.userindex == 0) { return null; }
            if (_tel.items == null || _tel.items.Count == 0) { return _teledit; }
            if (_teledit.items.Count == 0 & _tel.items.Count == 0) { return null; }
            treeelements nt = new treeelements();
            nt.items = new List<treeelement>();
            bool bl_exist = false;
            foreach (treeelement item1 in _teledit.items) { bl_exist = false;
                foreach (treeelement item in _tel.items) {
                    if (fn_compare_treeel(item1, item)) { bl_exist = true; break; }
                }
                if (!bl_exist) { item1.action = "I"; nt.items.Add(item1); }
            }
            foreach (treeelement item1 in _tel.items)
            {
                bl_exist = false;
                foreach (treeelement item in _teledit.items)
                {
                    if (fn_compare_treeel(item1, item)) { bl_exist = true; break; }
                }
                if (!bl_exist) { item1.action = "D"; nt.items.Add(item1); }
            }
            if (nt == null || nt.items.Count == 0) { return null; }
            return nt;
        }

        /// <summary>
        /// True when none of the compared settings differ. The border flags and the reference
        /// monitor are not compared.
        /// </summary>
        public bool fn_check_controledit() {
            if (_control.defaultlanguage != _controledit.defaultlanguage) { return false; }
            if (_control.lastposition != _controledit.lastposition) { return false; }
            if (_control.ontop != _controledit.ontop) { return false; }
            if (_control.savelastposition != _controledit.savelastposition) { return false; }
            if (_control.showeye != _controledit.showeye) { return false; }
            return true;
        }

        /// <summary>
        /// Resets the shared progress fields, starts the upload thread, and shows the modal update
        /// form, passing it this form. When the dialog returns, an empty st_errormsg means success;
        /// otherwise the message is shown and false returned.
        /// </summary>
        public bool fn_update_links() {
            in_upload_prgrs = 0;
            bl_upload_finish = false;
            st_errormsg = "";
            Thread upload_links = new Thread(new ThreadStart(this.pr_update_links_thread));
            upload_links.Start();
            update frm_update = new update(this);
            frm_update.ShowDialog();
            if (st_errormsg == "") { return true; }
            DranoLixMain.mboxwarn_ok.ShowBox(st_errormsg, st_typewarn);
            return false;
        }

        /// <summary>
        /// Uploads _telupdate on a worker thread in three steps. It clears the server's temporary
        /// table, sends each change with its action, text, link, browser, index, pointer and
        /// folder, then commits. Each reply must contain its success marker; a version-conflict
        /// marker gives the txtversion message and anything else gives txtdberror. dbversion is
        /// taken from the replies, and bl_upload_finish is set on every exit.
        /// </summary>
        public void pr_update_links_thread() {
            int j = 0; int in_ant = _telupdate.items.Count;
            string st_webdata = "deltempwbm.php?par1=" + _activeuser.index.ToString() +
            "&par2=" + "" + "&par3=" + fn_text2ascii(_activeuser.password) + "&par4=" + _activeuser.dbversion;
            string st_result = fn_webrequest(st_webdata, false);
            if (!fn_check_response(st_result, "TABEL SLETTET")) {
                if (fn_check_response(st_result, "VERSIONSFEJL")) { st_errormsg = fn_get_control_text("txtversion"); } else { st_errormsg = fn_get_control_text("txtdberror"); }
                bl_upload_finish = true;
                return;
            }
            int inx = st_result.IndexOf(@"(  medlversion)") + 15;
            int exx = st_result.IndexOf(@"(/  medlversion)");
            _activeuser.dbversion = st_result.Substring(inx, exx - inx);

            foreach(treeelement item in _telupdate.items) {
                st_webdata = "oprtempwbm.php?par1=" + _activeuser.index.ToString() + "&par2=" + "" + "&par3=" + fn_text2ascii(_activeuser.password) +
                    "&par5=" + item.action + "&par6=" + fn_text2ascii(item.text) + "&par7=" + fn_text2ascii(item.link) +
                    "&par8=" + fn_text2ascii(item.browser) + "&par9=" + item.index.ToString() +
                    "&par10=" + item.pointer.ToString() + "&par11=" + item.folder.ToString();
                st_result = fn_webrequest(st_webdata, false);
                if (!fn_check_response(st_result, "LINK OPRETTET")) {
                    if (fn_check_response(st_result, "VERSIONSFEJL")) { st_errormsg = fn_get_control_text("txtversion"); bl_upload_finish = true; return; }
                    st_errormsg = fn_get_control_text("txtdberror");
                    bl_upload_finish = true; return;
                }
                j++;
                // Progress uses an integer scale of 500. For 3 changes each step adds 500 / 3 =
                // 166, giving 166, 332 and 498, and the final step sets 500. With more than 500
                // changes the step is 0 until the end.
                in_upload_prgrs = (500 / in_ant) * j;
            }
            st_webdata = "oprwbm.php?par1=" + _activeuser.index.ToString() +
                "&par2=" + "" + "&par3=" + fn_text2ascii(_activeuser.password) + "&par4=" + _activeuser.dbversion;
            st_result = fn_webrequest(st_webdata, false);
            // The commit needs "OK" in the reply and no "FEJL".
            if (!fn_check_response(st_result, "OK") | fn_check_response(st_result, "FEJL")) {
                if (fn_check_response(st_result, "VERSIONSFEJL")) { st_errormsg = fn_get_control_text("txtversion"); } else { st_errormsg = fn_get_control_text("txtdberror"); }
                bl_upload_finish = true;
                return;
            }
            inx = st_result.IndexOf(@"(  medlversion)") + 15;
            exx = st_result.IndexOf(@"(/  medlversion)");
            _activeuser.dbversion = st_result.Substring(inx, exx - inx);
            in_upload_prgrs = 500;
            bl_upload_finish = true;
        }
        public bool fn_check_response(string par_string, string par_word) { if (par_string.IndexOf(par_word) != -1) { return true; } return false; }

        /// <summary>
        /// Compares the fields that matter for the stored user list. dbversion is not among them,
        /// so a change in version alone does not make pr_login rewrite users.dat.
        /// </summary>
        public bool fn_compare_user (user par_user1, user par_user2)
        {
            if (par_user1.index != par_user2.index) { return false; }
            if (par_user1.autologin != par_user2.autologin) { return false; }
            if (par_user1.email != par_user2.email) { return false; }
            if (par_user1.language != par_user2.language) { return false; }
            if (par_user1.name != par_user2.name) { return false; }
            if (par_user1.password != par_user2.password) { return false; }
            if (par_user1.savepassword != par_user2.savepassword) { return false; }
            if (par_user1.showlink != par_user2.showlink) { return false; }
            if (par_user1.openalloption != par_user2.openalloption) { return false; }
            return true;
        }

        /// <summary>
        /// Two nulls are equal and one null is not. action is not compared, so marking an element
        /// does not change its equality.
        /// </summary>
        public bool fn_compare_treeel(treeelement par_treeel1, treeelement par_treeel2) {
            if (par_treeel1 == null & par_treeel2 == null) { return true; }
            if (par_treeel1 == null | par_treeel2 == null) { return false; }
            if (par_treeel1.index != par_treeel2.index) { return false; }
            if (par_treeel1.pointer != par_treeel2.pointer) { return false; }
            if (par_treeel1.folder != par_treeel2.folder) { return false; }
            if (par_treeel1.browser != par_treeel2.browser) { return false; }
            if (par_treeel1.link != par_treeel2.link) { return false; }
            if (par_treeel1.text != par_treeel2.text) { return false; }
            return true;
        }

        /// <summary>
        /// Draws a 16x16 image into a new 20x20 bitmap at y = 2. This matches the 20x20 size of
        /// il_browserimages without stretching the icon.
        /// </summary>
        public Bitmap fn_modify_icon(Bitmap par_bitmap) {
           Bitmap bmp_instance = new Bitmap(20, 20);
           Graphics graphics = Graphics.FromImage(bmp_instance);
           graphics.DrawImage(par_bitmap, new Rectangle(0, 2, 16, 16), new Rectangle(0, 0, 16, 16), GraphicsUnit.Pixel);
           graphics.Dispose();
           return bmp_instance;
        }

        private delegate void dg_icons(bool par_update_l, int par_inx, Image par_im);
        /// <summary>
        /// Refreshes the menu item images once the icon worker finishes.
        /// </summary>
        public void pr_updateiconscomplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            pr_outsideupdateicons(false, 0, null);
        }
        private delegate void dg_language(bool par_finish);
        public void pr_updatelanguagecomplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            pr_outsideupdatelanguage(true);
        }
        /// <summary>
        /// Moves the bar for the new screen layout and starts tm_setposition. The timer repeats the
        /// placement every 500 ms until the position stops changing.
        /// </summary>
        public void pr_displaysettingschanged(object sender, EventArgs e) {
            pr_place_form();
            tm_setposition.Enabled = true;
        }

        /// <summary>
        /// When called from the icon worker, Invoke runs the same method again on the UI thread and
        /// waits for it. There, par_update_list true appends a blank slot when no image is given,
        /// or puts par_image into slot par_index; false refreshes the menu icons. Exceptions are
        /// swallowed.
        /// </summary>
        private void pr_outsideupdateicons(bool par_update_list, int par_index, Image par_image) { //this function can be used by threads to run actions on form
            try
            {
                if (this.InvokeRequired) {
                    dg_icons d = new dg_icons(pr_outsideupdateicons);
                    this.Invoke(d, new object[] { par_update_list, par_index, par_image });
                } else {
                    if (par_update_list) {
                        if (par_image == null) { il_icons.Images.Add(il_icons.Images[1]); } else { il_icons.Images[par_index] = par_image; }
                    } else {
                        pr_make_menuicons(mnu_main);
                    }
                }
            } catch {
                return;
            }

        }

        /// <summary>
        /// Same marshalling for languages: false downloads the texts on the UI thread, and true
        /// reapplies the active user's language or the default one.
        /// </summary>
        private void pr_outsideupdatelanguage(bool par_finish) { //this function can be used by threads to run actions on form
            try
            {
                if (this.InvokeRequired) {
                    dg_language d = new dg_language(pr_outsideupdatelanguage);
                    this.Invoke(d, new object[] { par_finish });
                } else {
                    if (par_finish) {
                        if (_activeuser == null) { pr_set_curr_language(_control.defaultlanguage); } else pr_set_curr_language(_activeuser.language);
                        pr_set_language();
                    } else {
                        pr_load_language_db();
                    }
                }
            } catch {
                return;
            }

        }

        /// <summary>
        /// Icon worker. It iterates over Clone() results of _tel and _telcomm. It refetches stored
        /// icons (only "W" ones when bl_onlywaiting is set), then fetches icons for hosts in either
        /// set that have no cache entry yet. Each icon found is added with the next free index
        /// under the lock; failed fetches add nothing. Changes are saved, and il_icons is then
        /// padded and filled slot by slot through the UI thread.
        /// </summary>
        public void pr_updateicons(object sender, System.ComponentModel.DoWorkEventArgs e) {
            bl_changeicons = false;
            bool bl_exist = false;
            Bitmap img;
            treeelements tel = null;
            treeelements telc = null;
            if (_tel != null) { tel = _tel.Clone(); }
            if (_telcomm != null) { telc = _telcomm.Clone(); }
            int inx = 0;
            for (; inx < ls_webicons.items.Count; inx++) {
                if (ls_webicons.items[inx].status == "W" | !bl_onlywaiting) {
                    img = (Bitmap)fn_image_fromwebsite(ls_webicons.items[inx].url);
                    if (img != null) { ls_webicons.items[inx].icon = img; ls_webicons.items[inx].status = "R"; bl_changeicons = true; }
                }
            }
            if (tel != null && tel.items != null) {
                inx = 0;
                for (; inx < tel.items.Count; inx++) {
                    if(tel.items[inx].link != "") {
                        bl_exist = false;
                        int inx2 = 0;
                        for (; inx2 < ls_webicons.items.Count; inx2++) {
                            if (fn_get_main_url(tel.items[inx].link) == ls_webicons.items[inx2].url) { bl_exist = true;  break; } // exist already
                        }
                        if (!bl_exist) {
                            webicon item1 = new webicon();
                            item1.url = fn_get_main_url(tel.items[inx].link);
                            img = (Bitmap)fn_image_fromwebsite(item1.url);
                            if (img != null) {
                                item1.icon = img;
                                item1.status = "R";
                                lock (ls_webicons) {
                                    item1.index = fn_get_max_index(ls_webicons) + 1;
                                    ls_webicons.items.Add(item1);
                                }
                                bl_changeicons = true;
                            }
                        }
                    }
                }
            }
            if (telc != null && telc.items != null) {
                inx = 0;
                for (; inx < telc.items.Count; inx++) {
                    if (telc.items[inx].link != "") {
                        bl_exist = false;
                        int inx2 = 0;
                        for (; inx2 < ls_webicons.items.Count; inx2++) {
                            if (fn_get_main_url(telc.items[inx].link) == ls_webicons.items[inx2].url) { bl_exist = true; break; } // exist already
                        }
                        if (!bl_exist) {
                            webicon item1 = new webicon();
                            item1.url = fn_get_main_url(telc.items[inx].link);
                            img = (Bitmap)fn_image_fromwebsite(item1.url);
                            if (img != null) {
                                item1.icon = img;
                                item1.status = "R";
                                lock (ls_webicons) {
                                    item1.index = fn_get_max_index(ls_webicons) + 1;
                                    ls_webicons.items.Add(item1);
                                }
                                bl_changeicons = true;
                            }
                        }
                    }
                }
            }
            if (bl_changeicons) { pr_save_icons(); }
            // Number of blank slots to add so il_icons reaches max index + 2 images. For 7 images
            // and a highest index of 8 it adds 3; a negative count adds none.
            int in_cnt = fn_get_max_index(ls_webicons) - il_icons.Images.Count + 2;
            if (in_cnt == 0 & !bl_changeicons) { return; }
            for (inx = 0; inx < in_cnt; inx++) {
                pr_outsideupdateicons(true, 0, null);
            }
            inx = 0;
            for (; inx < ls_webicons.items.Count; inx++) {
                webicon item = ls_webicons.items[inx];
                pr_outsideupdateicons(true, item.index, item.icon);
            }
        }

        /// <summary>
        /// Does no work itself on the worker thread; the download runs on the UI thread through
        /// pr_outsideupdatelanguage.
        /// </summary>
        public void pr_updatelanguage(object sender, System.ComponentModel.DoWorkEventArgs e) {
            pr_outsideupdatelanguage(false);
        }

        /// <summary>
        /// Walks the menu recursively and sets each link item's image from the cache without
        /// fetching. Hosts not yet cached get blank slot 1.
        /// </summary>
        public void pr_make_menuicons(ToolStripMenuItem par_tsi) {
            string st_url;
            foreach (Object item in par_tsi.DropDownItems) {
                if (item.GetType() != typeof(ToolStripSeparator)) {
                    if (fn_get_data_from_tag(((ToolStripMenuItem)item).Tag.ToString())[1] != "") {
                        st_url = fn_get_main_url(fn_get_data_from_tag(((ToolStripMenuItem)item).Tag.ToString())[1]);
                        ((ToolStripMenuItem)item).Image = il_icons.Images[fn_get_icon_from_list(st_url, false, null)];
                    }
                    pr_make_menuicons((ToolStripMenuItem)item);
                }
            }
        }

        /// <summary>
        /// Returns the highest icon index in the cache, at least 1 because slots 0 and 1 hold the
        /// folder and blank images.
        /// </summary>
        public int fn_get_max_index(webicons par_webicons) {
            int in_res = 1;
            lock (par_webicons) {
                foreach (webicon item in par_webicons.items) {
                    if (item.index > in_res) { in_res = item.index; }
                }
            }
            return in_res;
        }

        /// <summary>
        /// Opens the settings dialog in the mode given by par_action with par_data, then applies
        /// what changed. While the dialog is open, drag and drop is off and the bar is not topmost.
        /// Afterwards a changed showlink or open-all option is sent to the service. An "OK" result
        /// uploads the bookmark differences and adopts the edited set only if the upload succeeds.
        /// Changed settings are saved and an icon refresh starts, and any exception is shown as a
        /// message.
        /// </summary>
        public void pr_handle_form2(string par_action, string par_data, bool par_initial) {
            
            this.AllowDrop = false;
            bool bl_show = true, bl_option = true;
            bl_userchanged = false;
            if (_activeuser != null)
            {
                bl_show = _activeuser.showlink;
                bl_option = _activeuser.openalloption;
            }
            try
            {
                st_action_form2 = par_action;
                st_data_form2 = par_data;
                _teledit = _tel;
                _controledit = _control.Clone();
                TopMost = false;
                var fm = new settings(this);
                fm.ShowDialog();
                TopMost = _control.ontop;
                if (_activeuser != null && _activeuser.index != 0)
                {
                    // The options captured before the dialog are compared with the active user's
                    // options after it.
                    if (bl_show != _activeuser.showlink | bl_option != _activeuser.openalloption) { pr_update_user(); }
                    if (st_settings == "OK")
                    {
                        _telupdate = fn_check_teledit();
                        if (_telupdate != null && fn_update_links())
                        {
                            _tel = _teledit;
                            pr_save_bookmarks();
                        }
                    }
                    pr_make_menu();
                }
                if (!par_initial) { TopMost = _control.ontop; }
                if (!fn_check_controledit())
                {
                    _control = _controledit;
                    TopMost = _control.ontop;
                    pr_save_control();
                }
                // Only the "LOGON" action makes the refresh cover every cached icon.
                if (!bg_updateicons.IsBusy) { bl_onlywaiting = true; if (par_action == "LOGON") { bl_onlywaiting = false; } bg_updateicons.RunWorkerAsync(); }

            }
            catch (Exception ex)
            {
                DranoLixMain.mboxwarn_ok.ShowBox(ex.Message, st_typewarn);
            }
            this.AllowDrop = true;
            // bl_userchanged was cleared at the start, so this save follows only changes made
            // while the dialog was open.
            if (bl_userchanged) { pr_save_users(); }
        }

        /// <summary>
        /// Sends the active user's showlink and open-all options to the service as T or F.
        /// </summary>
        public void pr_update_user()
        {
            try {
                fn_webrequest("userchangewbm.php?par1=" + _activeuser.index.ToString() + "&par2=" + "" + "&par3=" + fn_text2ascii(_activeuser.password) +
                    "&par4=" + fn_bool2txt(_activeuser.showlink) + "&par5=" + fn_bool2txt(_activeuser.openalloption), false);
            }
            catch {
                bl_change = false;
            }
        }

        /// <summary>
        /// Rebuilds the monitor list with one entry per screen, named M0, M1 and so on. The screen
        /// at the origin is copied into _monitor_zero. The desktop extent is the largest right and
        /// bottom edge; two 1920x1080 screens side by side give a width of 3840 and a height of
        /// 1080.
        /// </summary>
        public void pr_load_monitors() {
            _monitor_zero = new monitor();
            _monitors = new monitors();
            _monitors.items = new List<monitor>();
            int inx = 0;
            foreach (var screen in Screen.AllScreens)
            {
                _monitor = new monitor();
                _monitor.name = @"M" + inx.ToString();
                _monitor.x = screen.Bounds.X;
                _monitor.width = screen.Bounds.Width;
                _monitor.y = screen.Bounds.Y;
                _monitor.height = screen.Bounds.Height;
                if (screen.Bounds.X == 0 & screen.Bounds.Y == 0) { _monitor_zero.name = @"MZERO"; _monitor_zero.x = 0; _monitor_zero.width = screen.Bounds.Width; _monitor_zero.y = 0; _monitor_zero.height = screen.Bounds.Height; }
                if (screen.Bounds.X + screen.Bounds.Width > _monitors.width) { _monitors.width = screen.Bounds.X + screen.Bounds.Width; }
                if (screen.Bounds.Y + screen.Bounds.Height > _monitors.height) { _monitors.height = screen.Bounds.Y + screen.Bounds.Height; }
                _monitors.items.Add(_monitor);
                inx++;
            }
        }

        /// <summary>
        /// Finds the monitor for a form position, using a probe point 70 to the right and 60 below
        /// it, which lies inside the bar. With par_realpos it returns the monitor containing the
        /// probe, or null. Otherwise the stored border flags decide: both set, or no monitor lined
        /// up with the probe, gives the monitor picked as furthest right or lower. border_x gives
        /// the rightmost monitor in the probe's row and border_y the lowest in its column. Without
        /// flags it returns the monitor containing the probe, else the single lined-up one, else
        /// the origin monitor.
        /// </summary>
        public monitor fn_find_monitor(Point par_pos, bool par_realpos) {
            monitor mn = new monitor();
            monitor mnx = new monitor();
            monitor mnym = new monitor();
            monitor mny = new monitor();
            monitor mnmax = new monitor();
            monitor mnret = new monitor();
            mn.x = -1; mn.y = -1;
            mnx.x = -1; mnx.y = -1;
            mnym.x = -1; mnym.y = -1;
            mny.x = -1; mny.y = -1;
            mnmax.x = -1; mnmax.y = -1;
            mnret.x = -1; mnret.y = -1;
            foreach (monitor mns in _monitors.items) {
                // A probe at or before 0 on an axis also counts for a monitor that starts at 0 on
                // that axis.
                if ((par_pos.X + 70 > mns.x && par_pos.X + 70 < mns.x + mns.width) | (par_pos.X + 70) <= 0 & mns.x == 0) {
                    if ((par_pos.Y + 60 > mns.y && par_pos.Y + 60 <  mns.y + mns.height) | (par_pos.Y + 60) <= 0 & mns.y == 0) { if (par_realpos) { return mns; } else { mnx = mns; } }
                    if (mns.y > mny.y) { mny = mns; }
                }
                if ((par_pos.Y + 60 > mns.y && par_pos.Y + 60 < mns.y + mns.height) | (par_pos.Y + 60) <= 0 & mns.y == 0 && mns.x > mnym.x) { mnym = mns; }
                if (mns.x > mnmax.x | mns.y > mnmax.y) { mnmax = mns; }
                if (mns.x == 0 & mns.y == 0) { mn = mns; }
            }
            if (par_realpos) { return null; }
            if (_control.border_x & _control.border_y | mnym.x == -1 & mny.x == -1) { return mnmax; }
            if (_control.border_x) { if (mnym.x == -1) { return mnmax; } else return mnym; }
            if (_control.border_y) { if (mny.x == -1) { return mnmax; } else return mny; }
            if (mnx.x == -1) { if (mnym.x == -1) { mnret = mny; } else if (mny.x == -1) { mnret = mnym; } } else { mnret = mnx; }
            if (mnret.x == -1) { return mn; }
            return mnret;
        }

        /// <summary>
        /// Places the bar on the monitor chosen for the saved position. If that monitor has the
        /// same geometry as the saved reference monitor, the position is used as it is. Otherwise
        /// each axis is mapped: a position before the reference start keeps its offset, one
        /// overlapping the far edge keeps its distance from that edge, and anything else is scaled
        /// within the free span. Example: reference x 0 and width 1920, form width 320, saved X
        /// 800, target x 1920 and width 1280 give (1280 - 320) * 800 / 1600 + 1920 = 2400.
        /// </summary>
        public void pr_place_form() {
            pr_load_monitors();
            monitor mns = fn_find_monitor(_control.lastposition, false);
            if (fn_compare_monitors(mns, _control.refmonitor)) { pr_set_location(_control.lastposition); return; }
            Point lp = _control.lastposition;
            Point sz = new Point (this.Bounds.Width, this.Bounds.Height);
            int x;
            if (lp.X < _control.refmonitor.x) { x = mns.x + lp.X - _control.refmonitor.x; }
            else if (lp.X + sz.X > _control.refmonitor.x + _control.refmonitor.width) { x = mns.x + mns.width - (_control.refmonitor.x + _control.refmonitor.width - lp.X); }
            else { x = ((mns.width - sz.X) * (lp.X - _control.refmonitor.x) / (_control.refmonitor.width - sz.X)) + mns.x; }
            int y;
            if (lp.Y < _control.refmonitor.y) { y = mns.y + lp.Y - _control.refmonitor.y; }
            else if (lp.Y + sz.Y > _control.refmonitor.y + _control.refmonitor.height) { y = mns.y + mns.height - (_control.refmonitor.y + _control.refmonitor.height - lp.Y); }
            else { y = ((mns.height - sz.Y) * (lp.Y - _control.refmonitor.y) / (_control.refmonitor.height - sz.Y)) + mns.y; }
            // The bar may end up at most 5 pixels past the left or top edge.
            if (x < -5) { x = -5; }
            if (y < -5) { y = -5; }
            pr_set_location(new Point(x, y));            
        }

        /// <summary>
        /// Stops tm_setposition once the form already stands at the requested point, so the timer
        /// ends when a placement repeats itself.
        /// </summary>
        public void pr_set_location(Point par_location) {
            if (this.Location.X == par_location.X & this.Location.Y == par_location.Y) { tm_setposition.Enabled = false; }
            this.Location = par_location;
        }
        /// <summary>
        /// Compares geometry only; monitor names are ignored.
        /// </summary>
        public bool fn_compare_monitors(monitor par_mon1, monitor par_mon2) {
            if (par_mon1.x != par_mon2.x) { return false; }
            if (par_mon1.y != par_mon2.y) { return false; }
            if (par_mon1.width != par_mon2.width) { return false; }
            if (par_mon1.height != par_mon2.height) { return false; }
            return true;
        }

        /// <summary>
        /// Records the current position, the monitor containing it, and whether the bar reaches the
        /// right or bottom edge of the whole desktop. fn_find_monitor uses these flags to pick the
        /// rightmost or lowest monitor.
        /// </summary>
        public void pr_set_ref() {
            pr_load_monitors();
            _control.refmonitor = fn_find_monitor(new Point(this.Bounds.X, this.Bounds.Y), true);
            _control.lastposition = new Point(this.Bounds.X, this.Bounds.Y);
            _control.border_x = false; if (_monitors.width <= this.Bounds.X + this.Bounds.Width) { _control.border_x = true; }
            _control.border_y = false; if (_monitors.height <= this.Bounds.Y + this.Bounds.Height) { _control.border_y = true; }
        }

        #region Eventhandlers

        /// <summary>
        /// Opens the service's home page with the shell's default handler.
        /// </summary>
        private void pbx_logo_Click(object sender, EventArgs e) {
            System.Diagnostics.Process.Start("http://www.linkvault.example");
        }

        private void Form1_MouseEnter(object sender, EventArgs e) {
            // Setting TopMost to true and back raises the bar above other windows even when the
            // always-on-top option is off.
            this.Activate(); this.TopMost = true;
            if (!_control.ontop) { this.TopMost = false; }
        }

        private void Form1_MouseClick(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) { mnu_tools.Show(Cursor.Position); }
        }

        private void mnu_tools_exit_Click(object sender, EventArgs e) {
            bl_close = true;
            this.Close();
        }

        private void mnu_tools_settings_Click(object sender, EventArgs e) {
            pr_handle_form2("", "", false);
        }        

        private void Form1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
            if (_activeuser == null || _activeuser.index == 0) { return; }
            // BeginInvoke opens the settings dialog after the drop event has returned, with the
            // dropped text as the link to add.
            this.BeginInvoke((Action)(() => { pr_handle_form2("ADDLINK", e.Data.GetData(DataFormats.Text).ToString(), false); }));
        }

        private void Form1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e) {
            if (_activeuser == null || _activeuser.index == 0) { return; }
            // Only text is accepted, and only for a signed-in user.
            if (e.Data.GetDataPresent(DataFormats.Text)) { e.Effect = DragDropEffects.Link; } else { e.Effect = DragDropEffects.None; }
        }

        private void mnu_tools_logout_Click(object sender, EventArgs e) {
            pr_logout();
            pr_changeusers();
        }

        private void mnu_tools_login_Click(object sender, EventArgs e) {
            if (_activeuser == null || _activeuser.index == 0) { pr_handle_form2("LOGIN", "", true); }
        }

        private void Form1_Resize(object sender, EventArgs e) {
            // A minimized bar is hidden, leaving only the tray icon.
            if (FormWindowState.Minimized == this.WindowState) { this.Hide(); }
        }

        private void ni_minimized_Click(object sender, EventArgs e) {
            // The handler is detached while the window is shown and restored, so a Resize raised
            // while WindowState is still Minimized cannot hide it again.
            this.Resize -= new EventHandler(this.Form1_Resize);
            this.Show(); this.WindowState = FormWindowState.Normal;
            this.Resize += new EventHandler(this.Form1_Resize);
        }
        #endregion

        /// <summary>
        /// Repeats the placement until pr_set_location stops the timer.
        /// </summary>
        private void tm_setposition_Tick(object sender, EventArgs e) {
            pr_place_form();
        }

    }
}
