using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CymeTro {
    // scrolls a tree view while a drag is near its top or bottom edge; the bottom edge is higher while the tree shows its horizontal scroll bar
    internal static class NativeMethods {
        private const int WM_VSCROLL = 277;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int in_sendmessage(IntPtr hWnd, int wMsg, int wParam, int lParam);

        public static void ScrollWithScrollBar(TreeView par_tree) { pr_scroll(par_tree, 36); }
        public static void ScrollWithoutScrollBar(TreeView par_tree) { pr_scroll(par_tree, 20); }

        private static void pr_scroll(TreeView par_tree, int par_bottom) {
            int y = par_tree.PointToClient(Cursor.Position).Y;
            // wParam 1 scrolls one line down, 0 one line up. With the 36 margin on a
            // 200-pixel-high tree, scrolling down starts once the cursor passes y 164.
            if (y + par_bottom > par_tree.Height) { in_sendmessage(par_tree.Handle, WM_VSCROLL, 1, 0); }
            else if (y < 10) { in_sendmessage(par_tree.Handle, WM_VSCROLL, 0, 0); }
        }
    }
}
