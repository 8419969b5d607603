/*
 * A message filter that sees left-button-down messages before dispatch. It fires ev_formclicked
 * only when the clicked window belongs to frm_form.
 */
using System;
using System.Windows.Forms;

namespace CymeTro {
    // raises ev_formclicked when the left mouse button goes down anywhere in the form
    public class mousedownfilter : IMessageFilter {
        private const int WM_LBUTTONDOWN = 0x0201;
        private Form frm_form;
        public event EventHandler ev_formclicked;

        public mousedownfilter(Form par_form) {
            frm_form = par_form;
        }

        public bool PreFilterMessage(ref Message m) {
            if (m.Msg == WM_LBUTTONDOWN && ev_formclicked != null) {
                // FromHandle gives null for windows that are not WinForms controls.
                Control ctl = Control.FromHandle(m.HWnd);
                if (ctl != null && ctl.FindForm() == frm_form) { ev_formclicked(frm_form, EventArgs.Empty); }
            }
            // Returning false lets the click still reach its control.
            return false;
        }
    }
}
