/*
 * Shows a small always-on-top dialog whose progress bar follows the main form's upload progress
 * counter, polled every 100 ms by a timer. The dialog closes itself once the main form's finish
 * flag is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CymeTro {
    // progress of the upload in pr_update_links_thread; closes itself when bl_upload_finish is set
    public class update : Form {
        private main frm_main;
        private ProgressBar pgb_upload;
        private Timer tm_upload;

        public update(main par_main) {
            frm_main = par_main;
            pgb_upload = new ProgressBar();
            // The bar's range is 0 to 500, and each tick clamps the counter into it.
            pgb_upload.Maximum = 500;
            pgb_upload.Location = new Point(12, 12);
            pgb_upload.Size = new Size(300, 23);
            Controls.Add(pgb_upload);
            ClientSize = new Size(324, 47);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Text = frm_main.fn_get_control_text("form4");
            tm_upload = new Timer();
            tm_upload.Interval = 100;
            tm_upload.Tick += new EventHandler(tm_upload_Tick);
            tm_upload.Enabled = true;
        }

        private void tm_upload_Tick(object sender, EventArgs e) {
            // Clamping keeps Value inside the bar's range. A counter of 620 shows a full bar and
            // -3 an empty one.
            pgb_upload.Value = Math.Max(0, Math.Min(frm_main.in_upload_prgrs, pgb_upload.Maximum));
            if (!frm_main.bl_upload_finish) { return; }
            // The timer stops before Close, so no further tick reads a closing form.
            tm_upload.Enabled = false;
            Close();
        }
    }
}
