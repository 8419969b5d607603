/*
 * Handles the bookmark tree on the settings form: adding folders, renaming nodes, moving nodes by
 * drag and drop, dropping links from outside the form, and importing a bookmark-export HTML file
 * into the tree. A drag works through shared state. DragEnter sets the allowed effect. Each
 * DragOver turns the mouse position into an index path stored in st_nodemap, which is built in
 * sb_nodemap and written as "i|j|k", and draws a marker for it. DragDrop then walks that path to
 * insert the moved node, so the map must be current when the drop happens. The import walks the
 * HTML text with string searches, recursing into each folder level through fn_handle_levels, and
 * collects nodes in li_treenodes before it replaces the tree's root nodes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Net;
using System.IO;
using System.IO.IsolatedStorage;
using CymeTro;

namespace CymeTro
{
    public partial class settings : Form
    {
        /// <summary>
        /// Creates a folder node (ImageIndex 0 marks a folder) and places it by the selection. With
        /// no selection it goes at the root. With a folder selected it goes inside that folder.
        /// With a root-level bookmark selected it goes at the root. With a bookmark inside a folder
        /// it becomes a sibling in that folder. Every branch then selects the new node and opens
        /// its label for editing, so AfterLabelEdit sees it as the SelectedNode.
        /// </summary>
        private void btn_newfolder_Click(object sender, EventArgs e) // ADDNEWFOLDER
        {
            TreeNode tn = new TreeNode(fn_new_folder()) { ImageIndex = 0, SelectedImageIndex = 0, Tag = fn_get_next_index().ToString() };
            // Each early branch repeats the select-and-edit steps because it returns before the
            // shared tail below.
            if (trv_bookmarks.SelectedNode == null) { trv_bookmarks.Nodes.Add(tn); trv_bookmarks.LabelEdit = true; trv_bookmarks.SelectedNode = tn; tn.BeginEdit(); return; }
            if (trv_bookmarks.SelectedNode.ImageIndex == 0) { trv_bookmarks.SelectedNode.Nodes.Add(tn); trv_bookmarks.SelectedNode.Expand(); trv_bookmarks.LabelEdit = true; trv_bookmarks.SelectedNode = tn; tn.BeginEdit(); return; }
            if (trv_bookmarks.SelectedNode.Parent == null) { trv_bookmarks.Nodes.Add(tn); trv_bookmarks.LabelEdit = true; trv_bookmarks.SelectedNode = tn; tn.BeginEdit(); return; }
            // Only a bookmark with a parent folder reaches here, so the new folder joins the
            // bookmark's parent collection.
            trv_bookmarks.SelectedNode.Parent.Nodes.Add(tn);
            trv_bookmarks.SelectedNode.Expand();
            trv_bookmarks.LabelEdit = true;
            trv_bookmarks.SelectedNode = tn;
            tn.BeginEdit();
        }

        /// <summary>
        /// Sets lbl_folder to the folder a new item would belong to. For a folder that is the
        /// folder itself, for a nested bookmark it is the parent's text, and for a root bookmark it
        /// is empty.
        /// </summary>
        private void trv_bookmarks_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (trv_bookmarks.SelectedNode == null) { return; }
            if (trv_bookmarks.SelectedNode.ImageIndex == 0) { lbl_folder.Text = trv_bookmarks.SelectedNode.Text; }
            else { if (trv_bookmarks.SelectedNode.Parent == null) { lbl_folder.Text = ""; } else { lbl_folder.Text = trv_bookmarks.SelectedNode.Parent.Text; } }
            // Button states depend on the new selection, so they are refreshed after the label is
            // set.
            pr_check_bookm_buttons();
        }

        /// <summary>
        /// The bl_first_ae flag is cleared here, so further AfterLabelEdit calls do nothing until
        /// other code sets it again.
        /// </summary>
        private void trv_bookmarks_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (bl_first_ae == false) { return; }
            bl_first_ae = false;
            // A cancelled edit gives a null Label, which fn_clean turns into "" so that the empty
            // check below rejects it.
            string st_edit = fn_clean(e.Label);
            // At this point the node's Text still holds the old label. Re-entering the same name
            // therefore counts as a duplicate of the node itself and takes the else branch, which
            // keeps the current text.
            if (st_edit != null && st_edit.Trim() != "" && fn_duplicate(trv_bookmarks.SelectedNode.Parent, st_edit, trv_bookmarks.SelectedNode.ImageIndex) == false)
            {
                if (trv_bookmarks.SelectedNode.ImageIndex == 0) { lbl_folder.Text = st_edit; }
                else { tbx_description.Text = st_edit; }
                // st_nodetext_old carries the accepted text, or the unchanged old text, into
                // pr_afteredit.
                st_nodetext_old = st_edit;
            }
            else { st_nodetext_old = trv_bookmarks.SelectedNode.Text; }
            // BeginInvoke postpones pr_afteredit until this handler has returned and the tree has
            // finished processing the edit.
            BeginInvoke(new Action(() => { pr_afteredit(e.Node); }));
        }

        /// <summary>
        /// Handles two kinds of drop. Text from outside the form becomes a new link entry. A
        /// TreeNode from this tree is moved to the position that DragOver last stored in
        /// st_nodemap.
        /// </summary>
        private void trv_bookmarks_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)) == false)
            {
                // External drops need an active user whose index is not 0, and plain text data.
                if (frm_main._activeuser == null || frm_main._activeuser.index == 0 || !e.Data.GetDataPresent(DataFormats.Text)) { return; }
                this.tbx_link.Text = e.Data.GetData(DataFormats.Text).ToString();
                // The description is cleared because pr_updatetext only fills an empty
                // description, so a title fetched in the background can take its place.
                this.tbx_description.Text = "";
                // tn_folder_treenode is the folder DragOver last found under the mouse, or null
                // when none was found, and it picks the target selection.
                if (tn_folder_treenode != null) { trv_bookmarks.SelectedNode = tn_folder_treenode; }
                else { trv_bookmarks.SelectedNode = null; }
                this.bg_loadpage.RunWorkerAsync();
                return;
            }
            // An empty st_nodemap means DragOver rejected the position, such as a folder dropped
            // into its own subtree or a duplicate name, so nothing moves.
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false) && st_nodemap != "")
            {
                TreeNode tndd = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
                // All path parts except the last select child collections, and the last part is
                // the insert index. Example: "2|0|3" walks to Nodes[2].Nodes[0].Nodes and inserts
                // at 3.
                string[] st_map = st_nodemap.Split('|');
                TreeNodeCollection tnc = trv_bookmarks.Nodes;
                for (int av = 0; av < st_map.Length - 1; av++)
                {
                    tnc = tnc[int.Parse(st_map[av])].Nodes;
                }
                if (tnc != null)
                {
                    // A clone is inserted before the original is removed, so the path, which was
                    // computed while the dragged node was still in place, indexes the tree as it
                    // was measured.
                    tnc.Insert(int.Parse(st_map[st_map.Length - 1]), (TreeNode)tndd.Clone());
                    trv_bookmarks.SelectedNode = tnc[int.Parse(st_map[st_map.Length - 1])];
                    tndd.Remove();
                }
            }
            // Rebuilds derived elements, then enables Save only when the edited tree differs from
            // the saved one.
            pr_make_elements();
            btn_save.Enabled = !fn_compare_tree(frm_main._teledit, frm_main._tel);
        }

        /// <summary>
        /// Internal node drags are offered as Move and anything else as Link. For external drags
        /// tn_folder_treenode is reset so a stale folder from an earlier drag is not reused.
        /// </summary>
        private void trv_bookmarks_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.Link;
                tn_folder_treenode = new TreeNode();
            }
        }

        /// <summary>
        /// Runs repeatedly while the mouse moves. It auto-scrolls, tracks the target folder for
        /// external drops, and for every drag over a node computes the drop position and draws its
        /// marker. tndd is null when the data is not a TreeNode.
        /// </summary>
        private void trv_bookmarks_DragOver(object sender, DragEventArgs e)
        {
            // The scroll helper is chosen by fn_scrollbarvisible, which reads a window style bit
            // of the tree.
            if (fn_scrollbarvisible() == true) { NativeMethods.ScrollWithScrollBar(trv_bookmarks); }
            else { NativeMethods.ScrollWithoutScrollBar(trv_bookmarks); }

            TreeNode tn_over = this.trv_bookmarks.GetNodeAt(this.trv_bookmarks.PointToClient(Cursor.Position));
            TreeNode tndd = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
            TreeNode tn_parent;
            if (e.Data.GetDataPresent(typeof(TreeNode)) == false)
            {
                // For external drags only a folder under the mouse becomes the target. Anything
                // else clears the label and the target.
                if (tn_over != null && tn_over.ImageIndex == 0 ) { lbl_folder.Text = tn_over.Text; tn_folder_treenode = tn_over; }
                else { this.lbl_folder.Text = ""; tn_folder_treenode = null; }
            }
            if (tn_over != null  )
            {
                // Hovering over the dragged node itself is allowed only when it is the last child
                // of a parent, so it can still be dragged out a level with the mouse moved left.
                if ((tn_over != tndd) || (tn_over.Parent != null && tn_over.Index == tn_over.Parent.Nodes.Count - 1))
                {
                    // ypos_mouse is measured from the top of the hovered node's row, which is the
                    // basis for the above/below split.
                    int ypos_mouse = trv_bookmarks.PointToClient(Cursor.Position).Y - tn_over.Bounds.Top;
                    // For a bookmark the upper half of the row means insert before it and the
                    // lower half means insert after it.
                    if (tn_over.ImageIndex > 0)
                    {
                        tn_parent = tn_over.Parent;
                        if (ypos_mouse < (tn_over.Bounds.Height / 2))
                        {
                            TreeNode tn_p;
                            // The walk up through the ancestors stops a folder from being dropped
                            // into its own subtree. Clearing the map makes DragDrop ignore the
                            // drop.
                            for (tn_p = tn_over; tn_p.Parent != null; tn_p = tn_p.Parent)
                            {
                                if (tn_p.Parent == tndd)
                                {
                                    st_nodemap = "";
                                    return;
                                }
                            }
                            // A same-named node of the same kind in the target parent blocks the
                            // drop. fn_duplicate has already set the effect to None.
                            if (fn_duplicate(tn_parent, tndd, e) == true) { st_nodemap = ""; return; }
                            // The path is taken at tn_over's own index, so the node is inserted
                            // before it.
                            pr_setnewnm(tn_over, false);
                            // Redrawing happens only when the path changed, which avoids
                            // repainting on every mouse-move event at the same spot.
                            if (pr_setmapsequal() == true) { return; }
                            // Refresh erases the marker drawn earlier, because markers are painted
                            // directly on the control and are not part of its normal paint.
                            this.Refresh();
                            pr_drawtopplaceholder(tn_over);
                            return;
                        }
                        //line under the node that is pointed to
                        TreeNode tn_p1;
                        for (tn_p1 = tn_over; tn_p1.Parent != null; tn_p1 = tn_p1.Parent)
                        {
                            if (tn_p1.Parent == tndd)
                            {
                                st_nodemap = "";
                                return;
                            }
                        }
                        if (fn_duplicate(tn_parent, tndd, e) == true) { st_nodemap = ""; return; }
                        TreeNode tn_parentdd = null;
                        // Under the last child of a folder, the x position picks the level. Left
                        // of the node's text, the node is dropped after the parent folder. Further
                        // left than the parent's icon, it is dropped after the grandparent, if
                        // there is one.
                        if (tn_over.Parent != null && tn_over.Index == tn_over.Parent.Nodes.Count - 1)
                        {
                            int xpos_mouse = trv_bookmarks.PointToClient(Cursor.Position).X;
                            if (xpos_mouse < tn_over.Bounds.Left)
                            {
                                tn_parentdd = tn_over.Parent;
                                // Example: the parent's label starts at x=60 with a 16-pixel icon.
                                // The mouse at x=40 is left of 44, so the grandparent level is
                                // used.
                                if (xpos_mouse < (tn_parentdd.Bounds.Left - trv_bookmarks.ImageList.Images[tn_parentdd.ImageIndex].Size.Width))
                                {
                                    if (tn_parentdd.Parent != null) { tn_parentdd = tn_parentdd.Parent; }
                                }
                            }
                        }
                        // The path points just after tn_parentdd in its collection when a level
                        // change was chosen, and otherwise just after tn_over.
                        pr_setnewnm(tn_parentdd == null ? tn_over : tn_parentdd, true);
                        if (pr_setmapsequal() == true) { return; }
                        this.Refresh();
                        pr_drawbottomline(tn_over, tn_parentdd);
                        return;
                    }
                    //folder
                    tn_parent = tn_over.Parent;
                    // For a folder the row is split into thirds. The top third means before it,
                    // the bottom third means after it, and the middle means into it.
                    if (ypos_mouse < (tn_over.Bounds.Height / 3))
                    {
                        TreeNode tn_p2;
                        for (tn_p2 = tn_over; tn_p2.Parent != null; tn_p2 = tn_p2.Parent)
                        {
                            if (tn_p2.Parent == tndd)
                            {
                                st_nodemap = "";
                                return;
                            }
                        }
                        if (fn_duplicate(tn_parent, tndd, e) == true) { st_nodemap = ""; return; }
                        // The path is taken at the folder's own index, so the node is inserted
                        // before the folder.
                        pr_setnewnm(tn_over, false);
                        if (pr_setmapsequal() == true) { return; }
                        this.Refresh();
                        pr_drawtopline(tn_over);
                        return;
                    }
                    //line under the node that is pointed to
                    if (ypos_mouse > (tn_over.Bounds.Height - (tn_over.Bounds.Height / 3)))
                    {
                        // Same own-subtree check as above, for dropping below a folder.
                        TreeNode tn_p3;
                        for (tn_p3 = tn_over; tn_p3.Parent != null; tn_p3 = tn_p3.Parent)
                        {
                            if (tn_p3.Parent == tndd)
                            {
                                st_nodemap = "";
                                return;
                            }
                        }
                        if (fn_duplicate(tn_parent, tndd, e) == true) { st_nodemap = ""; return; }
                        // The path is taken one past the folder's index, so the node goes directly
                        // after the folder at the same level.
                        pr_setnewnm(tn_over, true);
                        if (pr_setmapsequal() == true) { return; }
                        this.Refresh();
                        pr_drawbottomline(tn_over, tn_over);
                        return;
                    }
                    //else node in middle of folder
                    if (tn_over.Nodes.Count > 0)
                    {
                        // tn_gem and dt_gem record which folder the mouse has been over and since
                        // when. They are reset only when the hovered folder changes.
                        if (tn_gem == null || tn_gem != tn_over) { tn_gem = tn_over; dt_gem = DateTime.Now; } //voorkomt dat node steeds opent en dicht gaat
                        // A folder with children expands after more than 1000 ms of continuous
                        // hovering in its middle third, so its children become drop targets.
                        if ((DateTime.Now - dt_gem).TotalMilliseconds > 1000)
                        {
                            tn_over.Expand();
                            return;
                        }
                    }
                    else
                    {
                        // An empty folder cannot take itself, and below the drop goes in as its
                        // first child.
                        if (tn_over == tndd) { return; }
                        TreeNode tn_p;
                        for (tn_p = tn_over; tn_p.Parent != null; tn_p = tn_p.Parent)
                        {
                            if (tn_p.Parent == tndd)
                            {
                                st_nodemap = "";
                                return;
                            }
                        }
                        // The effect is set here directly because no duplicate check runs, and an
                        // empty folder has no children to clash with.
                        e.Effect = DragDropEffects.Move;
                        pr_setnewnm(tn_over, false);
                        // Appending "|0" turns the folder's own path into a collection path with
                        // insert index 0. Example: a root folder at index 2 gives "2|0".
                        sb_nodemap.Insert(sb_nodemap.Length, "|0");
                        if (pr_setmapsequal() == true) { return; }
                        this.Refresh();
                        pr_drawtriangle(tn_over);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a 2-pixel black line along the top edge of the node's row. It starts left of the
        /// node's icon (icon width plus 8) and runs to 4 pixels short of the tree's right edge. The
        /// line is drawn through CreateGraphics, so the next Refresh erases it.
        /// </summary>
        private void pr_drawtopplaceholder(TreeNode par_nodeover)
        {
            Graphics grp = this.trv_bookmarks.CreateGraphics();
            int xs_taken = trv_bookmarks.ImageList.Images[par_nodeover.ImageIndex].Size.Width + 8;
            int x = par_nodeover.Bounds.Left - xs_taken;
            int x2 = trv_bookmarks.Width - 4;
            using (Pen pn = new Pen(Color.Black, 2)) { grp.DrawLine(pn, new Point(x, par_nodeover.Bounds.Top), new Point(x2, par_nodeover.Bounds.Top)); }
            grp.Dispose();
        }
        /// <summary>
        /// Draws the same kind of line along the bottom edge of par_nodeover. When the drop moves
        /// out a level, the line starts at par_parentdd's icon, so its indent shows the level the
        /// node will land on.
        /// </summary>
        private void pr_drawbottomline(TreeNode par_nodeover, TreeNode par_parentdd)
        {
            Graphics grp = this.trv_bookmarks.CreateGraphics();
            int xs_taken = trv_bookmarks.ImageList.Images[par_nodeover.ImageIndex].Size.Width + 8;
            int x;
            if (par_parentdd != null) { x = par_parentdd.Bounds.Left - (trv_bookmarks.ImageList.Images[par_parentdd.ImageIndex].Size.Width + 8); }
            else { x = par_nodeover.Bounds.Left - xs_taken; }
            int x2 = trv_bookmarks.Width - 4;
            using (Pen pn = new Pen(Color.Black, 2)) { grp.DrawLine(pn, new Point(x, par_nodeover.Bounds.Bottom), new Point(x2, par_nodeover.Bounds.Bottom)); }
            grp.Dispose();
        }

        /// <summary>
        /// Draws the same top-edge line as pr_drawtopplaceholder. DragOver calls this one for the
        /// top third of a folder.
        /// </summary>
        private void pr_drawtopline(TreeNode par_nodeover)
        {
            Graphics grp = this.trv_bookmarks.CreateGraphics();
            int xs_taken = trv_bookmarks.ImageList.Images[par_nodeover.ImageIndex].Size.Width + 8;
            int x = par_nodeover.Bounds.Left - xs_taken;
            int x2 = trv_bookmarks.Width - 4;
            using (Pen pn = new Pen(Color.Black, 2)) { grp.DrawLine(pn, new Point(x, par_nodeover.Bounds.Top), new Point(x2, par_nodeover.Bounds.Top)); }
            grp.Dispose();
        }

        /// <summary>
        /// Draws a small left-pointing black arrow 6 pixels right of the folder's label to show a
        /// drop into the empty folder. Refresh runs inside the method, before the fill, to clear
        /// the earlier marker.
        /// </summary>
        private void pr_drawtriangle(TreeNode par_nodeover)
        {
            Graphics grp = this.trv_bookmarks.CreateGraphics();
            int x = par_nodeover.Bounds.Right + 6;
            Point[] arr = new Point[5];
            // The points go from 4 pixels below the row's middle, to the tip 4 pixels to the left,
            // and up to 5 pixels above the middle.
            arr[0] = new Point(x, par_nodeover.Bounds.Y + (par_nodeover.Bounds.Height / 2) + 4);
            arr[1] = new Point(x, par_nodeover.Bounds.Y + (par_nodeover.Bounds.Height / 2) + 4);
            arr[2] = new Point(x - 4, par_nodeover.Bounds.Y + (par_nodeover.Bounds.Height / 2));
            arr[3] = new Point(x - 4, par_nodeover.Bounds.Y + (par_nodeover.Bounds.Height / 2) - 1);
            arr[4] = new Point(x, par_nodeover.Bounds.Y + (par_nodeover.Bounds.Height / 2) - 5);
            this.Refresh();
            grp.FillPolygon(Brushes.Black, arr);
            grp.Dispose();
        }

        /// <summary>
        /// Builds the index path from the root down to par_node into sb_nodemap. The last part is
        /// par_node's index, plus 1 when inserting below it, and each ancestor's index is put in
        /// front with a "|". Example: a node at index 1 inside a root folder at index 3 gives
        /// "3|1", or "3|2" with par_below set.
        /// </summary>
        private void pr_setnewnm(TreeNode par_node, bool par_below)
        {
            sb_nodemap.Length = 0;
            if (par_below == true) { sb_nodemap.Insert(0, par_node.Index + 1); }
            else { sb_nodemap.Insert(0, par_node.Index); }
            TreeNode tn = par_node;
            while (tn.Parent != null)
            {
                tn = tn.Parent;
                if (sb_nodemap.Length == 0 && par_below != false) { sb_nodemap.Insert(0, (tn.Index + 1).ToString() + "|"); }
                else { sb_nodemap.Insert(0, (tn.Index).ToString() + "|"); }
            }
        }

        /// <summary>
        /// Returns true when the new path equals the stored one. Otherwise it stores the new path
        /// and returns false, so the caller redraws.
        /// </summary>
        private bool pr_setmapsequal()
        {
            if (sb_nodemap.ToString() == st_nodemap) { return true; }
            else { st_nodemap = sb_nodemap.ToString(); return false; }
        }

        /// <summary>
        /// Looks for a node with the same text as the moving node, ignoring case and outer spaces,
        /// and of the same kind (folder or not), among the children of par_parent, or among the
        /// roots when par_parent is null. The moving node itself is skipped, so reordering it
        /// inside its own parent is allowed. A null moving node, as in an external drag, returns
        /// false and leaves the effect unchanged. Otherwise the effect is set to None on a match
        /// and Move when there is none.
        /// </summary>
        public bool fn_duplicate(TreeNode par_parent, TreeNode par_moving, DragEventArgs par_e)
        {
            //cannot have duplicates
            if (par_moving == null) { return false; }
            if (par_parent == null)
            {
                foreach (TreeNode tn_comp in trv_bookmarks.Nodes)
                {
                    if ((tn_comp != par_moving) && (tn_comp.Text.ToUpper().Trim() == par_moving.Text.ToUpper().Trim()) && (fn_zeroone(tn_comp.ImageIndex) == fn_zeroone(par_moving.ImageIndex)))
                    {
                        par_e.Effect = DragDropEffects.None;
                        return true;
                    }
                }
            }
            else
            {
                foreach (TreeNode tn_comp in par_parent.Nodes)
                {
                    if ((tn_comp != par_moving) && (tn_comp.Text.ToUpper().Trim() == par_moving.Text.ToUpper().Trim()) && (fn_zeroone(tn_comp.ImageIndex) == fn_zeroone(par_moving.ImageIndex)))
                    {
                        par_e.Effect = DragDropEffects.None;
                        return true;
                    }
                }
            }
            par_e.Effect = DragDropEffects.Move;
            return false;
        }

        /// <summary>
        /// Same comparison for a proposed text and image index. Nothing is excluded, so a node that
        /// is being renamed is compared against its own current text too.
        /// </summary>
        public bool fn_duplicate(TreeNode par_parent, string par_text, int par_imageindex)
        {
            //cannot have duplicates
            if (par_parent == null)
            {
                foreach (TreeNode tn_comp in trv_bookmarks.Nodes)
                {
                    if ((tn_comp.Text.ToUpper().Trim() == fn_isnull(par_text).ToUpper().Trim()) && (fn_zeroone(tn_comp.ImageIndex) == fn_zeroone(par_imageindex))) { return true; }
                }
            }
            else
            {
                foreach (TreeNode tn_comp in par_parent.Nodes)
                {
                    if ((tn_comp.Text.ToUpper().Trim() == fn_isnull(par_text).ToUpper().Trim()) && (fn_zeroone(tn_comp.ImageIndex) == fn_zeroone(par_imageindex))) { return true; }
                }
            }
            return false;
        }

        /// <summary>
        /// Reduces an image index to a kind: 0 is a folder and any other value is a bookmark.
        /// Bookmarks with different icons therefore compare as the same kind.
        /// </summary>
        public int fn_zeroone(int par_int)
        {
            if (par_int != 0) { return 1; }
            return 0;
        }

        /// <summary>
        /// Trims the text and collapses each run of spaces to one. The loop is needed because a
        /// single Replace pass handles pairs: "a   b" becomes "a  b" and only then "a b". Tabs and
        /// other whitespace inside the text are kept.
        /// </summary>
        public string fn_clean(string par_text)
        {
            if (par_text == null) { return ""; }
            string st_return = par_text.Trim();
            int n = st_return.IndexOf("  ");
            while (n != -1)
            {
                st_return = st_return.Replace("  ", " ");
                n = st_return.IndexOf("  ");
            }
            return st_return;
        }

        /// <summary>
        /// Cleans a TextBox while the user types. Double spaces become single and leading spaces
        /// are removed, while the caret is kept near its place. Trailing single spaces stay, unlike
        /// fn_clean. Example: "a  " with the caret at 3 becomes "a " with the caret at 2.
        /// </summary>
        public void pr_onlyonespace(TextBox par_textbox)
        {
            if (par_textbox.Text == "" | par_textbox.Enabled == false) { return; }
            int intpos = par_textbox.SelectionStart;
            if (par_textbox.Text.IndexOf("  ") > -1)
            {
                par_textbox.Text = par_textbox.Text.Replace("  ", " ");
                // The caret moves back by one for the whole Replace pass, however many pairs were
                // replaced. The clamps below keep it inside 0..Length.
                intpos -= 1;
            }
            while (par_textbox.Text.Length > 0 && par_textbox.Text.Substring(0, 1) == " ")
            {
                par_textbox.Text = par_textbox.Text.Substring(1);
                intpos -= 1;
            }
            if (intpos > par_textbox.Text.Length) { intpos = par_textbox.Text.Length; }
            if (intpos < 0) { intpos = 0; }
            par_textbox.SelectionStart = intpos;
        }

        /// <summary>
        /// Applies the same typing cleanup to cbx_user. It is skipped in DropDownList style, where
        /// the text cannot be typed.
        /// </summary>
        public void pr_onlyonespace()
        {
            if (cbx_user.Text == "" | cbx_user.Enabled == false | cbx_user.DropDownStyle == ComboBoxStyle.DropDownList) { return; }
            int intpos = cbx_user.SelectionStart;
            if (cbx_user.Text.IndexOf("  ") > -1)
            {
                cbx_user.Text = cbx_user.Text.Replace("  ", " ");
                intpos -= 1;
            }
            while (cbx_user.Text.Length > 0 && cbx_user.Text.Substring(0, 1) == " ")
            {
                cbx_user.Text = cbx_user.Text.Substring(1);
                intpos -= 1;
            }
            if (intpos > cbx_user.Text.Length) { intpos = cbx_user.Text.Length; }
            if (intpos < 0) { intpos = 0; }
            cbx_user.SelectionStart = intpos;
        }

        /// <summary>
        /// Shows or hides lvi_browserlist like the drop-down of a combo box. Hiding returns focus
        /// to tbx_browser and, when par_arrow is set, restores the arrow image. Showing selects the
        /// first item whose text matches the selected browser label, ignoring case, before
        /// pr_handle_browserlist runs.
        /// </summary>
        public void pr_click_browser(bool par_arrow)
        {
            if (lvi_browserlist.Visible == true)
            {
                lvi_browserlist.Visible = false;
                tbx_browser.Focus();
                if (par_arrow == true) { this.pbx_comboboxarrow.Image = frm_main.im_cbafo; }
            }
            else
            {
                this.lvi_browserlist.Visible = true;
                foreach (ListViewItem lvi in lvi_browserlist.Items)
                {
                    if (lvi.Text.ToUpper() == this.lbl_selected_browser.Text.ToUpper()) { lvi.Selected = true; break; }
                }
                lvi_browserlist.Focus();
                this.pr_handle_browserlist(false, false, true, true);
            }
        }

        /// <summary>
        /// Starts a drag with the TreeNode itself as the data, which is the object DragOver and
        /// DragDrop read back by type.
        /// </summary>
        private void trv_bookmarks_ItemDrag(object sender, ItemDragEventArgs e)
        {
            this.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        /// <summary>
        /// Runs on a background thread. It requests the page for the link in tbx_link without a
        /// proxy and reads it line by line until it finds a title or the stream ends. Any failure,
        /// such as a bad URL or a network error, ends the method without a message.
        /// </summary>
        public void pr_bgdowork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            dlg_updatetext dlg_title = pr_updatetext;
            int in_titlestart = -1;
            int in_titleend = -1;
            string strpage = "";
            try
            {
                System.Net.HttpWebRequest loHttp = (System.Net.HttpWebRequest)HttpWebRequest.Create(frm_main.fn_get_main_url(this.tbx_link.Text));
                loHttp.Proxy = null;
                using (System.IO.StreamReader sr = new StreamReader(((HttpWebResponse)loHttp.GetResponse()).GetResponseStream()))
                {
                    // Reading stops as soon as the description is non-empty, which happens once a
                    // title has been written through pr_updatetext.
                    while (sr.Peek() >= 0 & this.tbx_description.Text == "")
                    {
                        // ReadLine drops line breaks, so a title split over lines is joined
                        // without a separator.
                        strpage = strpage + sr.ReadLine();
                        // The 7 added here is the length of "<TITLE>". A missing tag gives -1 + 7
                        // = 6, hence the test > 6. Example: "<html><title>Home</title>" gives a
                        // start of 13 and an end of 17, and "Home" is extracted.
                        in_titlestart = strpage.ToUpper().IndexOf("<TITLE>") + 7;
                        if (in_titlestart <= strpage.Length & in_titlestart > 6)
                        {
                            in_titleend = strpage.ToUpper().IndexOf("</TITLE>", in_titlestart);
                            if (in_titleend > in_titlestart)
                            {
                                // The TextBox is updated on the UI thread through Invoke. A title
                                // that is blank after cleaning leaves the description empty, so
                                // reading continues.
                                this.Invoke(dlg_title, new object[] { strpage.Substring(in_titlestart, in_titleend - in_titlestart) });
                            }
                        }
                    }
                }
            }
            catch { return; }
        }

        /// <summary>
        /// Sets the caption from the text table and centres the form on the monitor that holds the
        /// main form's top-left corner.
        /// </summary>
        private void pr_form_load(object sender, EventArgs e)
        {
            this.Text = frm_main.fn_get_control_text("form2");
            monitor mon_screenl = fn_find_monitor(new Point(frm_main.Bounds.X, frm_main.Bounds.Y));
            // Example: a monitor 1920 wide starting at x=1920 and a form 600 wide give
            // (1920-600)/2+1920 = 2580.
            int x = ((mon_screenl.width) - this.Bounds.Width) / 2 + mon_screenl.x;
            int y = ((mon_screenl.height) - this.Bounds.Height) / 2 + mon_screenl.y;
            this.Location = new Point(x, y);
            this.Activate();
        }

        public monitor fn_find_monitor(Point par_pos)
        {
            return frm_main.fn_find_monitor(par_pos, true);
        }
        /// <summary>
        /// Imports bookmarks from st_bookmarks, which holds bookmark-export HTML. The existing root
        /// nodes are first cloned into li_treenodes, unless bl_form3_clear is set. Items go into
        /// that list, or under the node found by the tag in st_form3_ftag. The tree's roots are
        /// then replaced by the list. A file with no http link, or any exception during parsing,
        /// shows a warning and returns false.
        /// </summary>
        public bool pr_import_bookmarks()
        {
            li_treenodes = new List<TreeNode>();
            if (bl_form3_clear == false)
            {
                foreach (TreeNode tn in trv_bookmarks.Nodes)
                {
                    li_treenodes.Add((TreeNode)tn.Clone());
                }
            }
            TreeNode tn_parent = new TreeNode();
            try
            {
                if (st_form3_ftag != "") { tn_parent = fn_get_node_from_tag(st_form3_ftag); }
                // Parsing starts at the first "<DL>", or at the start of the text when there is
                // none.
                int intnext = st_bookmarks.ToUpper().IndexOf("<DL>");
                if (intnext < 0) { intnext = 0; }
                // Only links whose href begins with "http", in any case, are imported, which
                // includes https links.
                int intlin = st_bookmarks.ToUpper().IndexOf("<DT><A HREF=\"HTTP", intnext);
                if (intlin < 0) { DranoLixMain.mboxwarn_ok.ShowBox(frm_main.fn_get_control_text("txtimper"), frm_main.st_typewarn); return false; }
                // intetaglin is the length from "<DT><A" up to just before "</A>", so the slice
                // holds the opening tag and the display name.
                int intetaglin = st_bookmarks.ToUpper().IndexOf("</A>", intlin) - intlin;
                int intfold = st_bookmarks.ToUpper().IndexOf("<DT><H", intnext);
                int intetagfold = -1;
                if (intfold > 0) { intetagfold = st_bookmarks.ToUpper().IndexOf("</H", intfold) - intfold; }
                while (intlin > 0 | intfold > 0)
                {
                    // Whichever comes first in the text is handled next: a link, or a folder
                    // heading when a heading comes first.
                    if ((intlin < intfold && intlin > 0) | intfold == -1)
                    {
                        tn_work = new TreeNode();
                        string st_namecalc = fn_get_bmf_name(st_bookmarks.Substring(intlin, intetaglin));
                        // fn_import_nodename returns the name itself when it is free, and
                        // otherwise a name with a " (n)" suffix.
                        if (st_form3_ftag == "") { tn_work.Text = fn_import_nodename(null, li_treenodes, st_namecalc, false); }
                        else { tn_work.Text = fn_import_nodename(tn_parent, li_treenodes, st_namecalc, false); }
                        // A link whose name clashes is dropped unless bl_form3_name_rename allows
                        // the suffixed name.
                        if (st_namecalc == tn_work.Text | bl_form3_name_rename == true)
                        {
                            string st_link = fn_get_bmf_link(st_bookmarks.Substring(intlin, intetaglin));
                            tn_work.Tag = fn_build_tag(fn_get_next_index_list(), st_link, "STANDARD");
                            tn_work.ImageIndex = fn_get_bmf_icon(st_bookmarks.Substring(intlin, intetaglin), st_link);
                            tn_work.SelectedImageIndex = tn_work.ImageIndex;
                            // When bl_form3_link_skip is off every link is added. When it is on, a
                            // link is added only if the second element returned by
                            // fn_check_link_exists is empty.
                            if (bl_form3_link_skip == false | fn_check_link_exists(st_link, false)[1] == "")
                            {
                                if (st_form3_ftag == "") { li_treenodes.Add(tn_work); }
                                else { tn_parent.Nodes.Add(tn_work); }
                            }
                        }
                        // The search resumes after this link, so the next search finds the
                        // following entry.
                        intnext = intlin + intetaglin;
                    }
                    else
                    {
                        tn_work = new TreeNode();
                        string st_namecalc = fn_get_bmf_name(st_bookmarks.Substring(intfold, intetagfold));
                        tn_work.Tag = fn_get_next_index_list().ToString();
                        tn_work.ImageIndex = 0;
                        tn_work.SelectedImageIndex = tn_work.ImageIndex;
                        if (st_form3_ftag == "") { tn_work.Text = fn_import_nodename(null, li_treenodes, st_namecalc, true); }
                        else { tn_work.Text = fn_import_nodename(tn_parent, li_treenodes, st_namecalc, true); }
                        // On a clash with an existing folder, either the renamed folder is added,
                        // or fn_get_node_from_name is given the original name and its result
                        // receives the imported contents.
                        if (st_namecalc != tn_work.Text) //zit de folder al in de tree
                        {
                            if (bl_form3_folder_rename)
                            {
                                if (st_form3_ftag == "") { li_treenodes.Add(tn_work); }
                                else { tn_parent.Nodes.Add(tn_work); }
                            }
                            else
                            {
                                if (st_form3_ftag == "") { tn_work = fn_get_node_from_name(null, li_treenodes, st_namecalc); }
                                else { tn_work = fn_get_node_from_name(tn_parent, li_treenodes, st_namecalc); }
                            }
                        }
                        else
                        {
                            if (st_form3_ftag == "") { li_treenodes.Add(tn_work); }
                            else { tn_parent.Nodes.Add(tn_work); }
                        }
                        // The folder's own contents are parsed recursively. The return value is
                        // the position after that folder's "</DL>", or -1.
                        intnext = fn_handle_levels(st_bookmarks, intfold + intetagfold, tn_work);
                    }
                    // -1 means the text ran out inside a level, so the import ends with what has
                    // been collected.
                    if (intnext < 0) { break; }
                    intlin = st_bookmarks.ToUpper().IndexOf("<DT><A HREF=\"HTTP", intnext);
                    if (intlin > 0) { intetaglin = st_bookmarks.ToUpper().IndexOf("</A>", intlin) - intlin; }
                    intfold = st_bookmarks.ToUpper().IndexOf("<DT><H", intnext);
                    if (intfold > 0) { intetagfold = st_bookmarks.ToUpper().IndexOf("</H", intfold) - intfold; }
                }
            }
            catch { DranoLixMain.mboxwarn_ok.ShowBox(frm_main.fn_get_control_text("txtimper"), frm_main.st_typewarn); return false; }
            // The root nodes are replaced only after the whole parse has succeeded.
            TreeNode[] arrTreeNode = li_treenodes.ToArray();
            this.trv_bookmarks.Nodes.Clear();
            this.trv_bookmarks.Nodes.AddRange(arrTreeNode);

            return true;
        }

        public int fn_handle_levels(string st_bookmarks, int par_next, TreeNode par_treenode)
        {
            int intnext = st_bookmarks.ToUpper().IndexOf("<DL>", par_next);
            int intlin = st_bookmarks.ToUpper().IndexOf("<DT><A HREF=\"HTTP", intnext);
            int intetaglin = -1;
            if (intlin > 0) { intetaglin = st_bookmarks.ToUpper().IndexOf("</A>", intlin) - intlin; }
            int intfold = st_bookmarks.ToUpper().IndexOf("<DT><H", intnext);
            int intetagfold = -1;
            if (intfold > 0) { intetagfold = st_bookmarks.ToUpper().IndexOf("</H", intfold) - intfold; }
            int intnextback = st_bookmarks.ToUpper().IndexOf("</DL>", intnext);
            // An empty folder, whose "</DL>" comes before any entry, returns at once.
            if (intnextback > 0 & (intnextback < intlin | intlin < 0) & (intnextback < intfold | intfold < 0)) { return intnextback + 1; }
            while ((intlin > 0 | intfold > 0) & intnextback > 0)
            {
                if ((intlin < intfold && intlin > 0) | intfold == -1)
                {
                    tn_work = new TreeNode();
                    string st_namecalc = fn_get_bmf_name(st_bookmarks.Substring(intlin, intetaglin));
                    // Name uniqueness is checked among par_treenode's own children only.
                    tn_work.Text = fn_import_nodename(par_treenode, li_treenodes, st_namecalc, false);
                    if (st_namecalc == tn_work.Text | bl_form3_name_rename == true)
                    {
                        string st_link = fn_get_bmf_link(st_bookmarks.Substring(intlin, intetaglin));
                        tn_work.Tag = fn_build_tag(fn_get_next_index_list(), st_link, "STANDARD");
                        tn_work.ImageIndex = fn_get_bmf_icon(st_bookmarks.Substring(intlin, intetaglin), st_link);
                        tn_work.SelectedImageIndex = tn_work.ImageIndex;
                        if (bl_form3_link_skip == false | fn_check_link_exists(st_link, false)[1] == "") { par_treenode.Nodes.Add(tn_work); }
                    }
                    intnext = intlin + intetaglin;
                }
                else
                {
                    tn_work = new TreeNode();
                    string st_namecalc = fn_get_bmf_name(st_bookmarks.Substring(intfold, intetagfold));
                    tn_work.Tag = fn_get_next_index_list().ToString();
                    tn_work.ImageIndex = 0;
                    tn_work.SelectedImageIndex = tn_work.ImageIndex;
                    tn_work.Text = fn_import_nodename(par_treenode, li_treenodes, st_namecalc, true);
                    if (st_namecalc != tn_work.Text) //zit de folder al in de tree
                    {
                        if (bl_form3_folder_rename) { par_treenode.Nodes.Add(tn_work); }
                        else { tn_work = fn_get_node_from_name(par_treenode, li_treenodes, st_namecalc); }
                    }
                    else { par_treenode.Nodes.Add(tn_work); }
                    // A nested folder continues from where its own level ended.
                    intnext = fn_handle_levels(st_bookmarks, intfold + intetagfold, tn_work);
                }
                if (intnext < 0) { return -1; }
                intlin = st_bookmarks.ToUpper().IndexOf("<DT><A HREF=\"HTTP", intnext);
                if (intlin > 0) { intetaglin = st_bookmarks.ToUpper().IndexOf("</A>", intlin) - intlin; }
                intfold = st_bookmarks.ToUpper().IndexOf("<DT><H", intnext);
                if (intfold > 0) { intetagfold = st_bookmarks.ToUpper().IndexOf("</H", intfold) - intfold; }
                intnextback = st_bookmarks.ToUpper().IndexOf("</DL>", intnext);
                if (intnextback > 0 & (intnextback < intlin | intlin < 0) & (intnextback < intfold | intfold < 0)) { return intnextback + 1; }
            }
            return -1;
        }

        public string fn_get_bmf_name(string par_string)
        {
            int x = par_string.LastIndexOf(">") + 1;
            return par_string.Substring(x);
        }

        public string fn_get_bmf_link(string par_string)
        {
            int x = par_string.IndexOf("\"") + 1;
            int eind = par_string.IndexOf("\"", x);
            return par_string.Substring(x, eind - x);
        }

        /// <summary>
        /// Picks an icon index for a link. If the tag has an ICON attribute holding a data URI, the
        /// part after its comma up to the closing quote is decoded as base64 and passed on.
        /// Otherwise the icon is looked up by link alone.
        /// </summary>
        public int fn_get_bmf_icon(string par_string, string st_link)
        {
            int x;
            // Adding 1 turns a failed search (-1) into 0, so a value below 1 means there is no
            // ICON attribute.
            int inticonpos = par_string.ToUpper().IndexOf(" ICON=\"") + 1;
            if (inticonpos < 1) { x = frm_main.fn_get_icon_from_list(st_link, false, null); }
            else
            {
                inticonpos = par_string.IndexOf(",", inticonpos) + 1;
                int inticonpos2 = par_string.IndexOf("\"", inticonpos);
                // An empty payload, with the closing quote right after the comma, falls back to
                // the lookup by link.
                if (inticonpos2 <= inticonpos) { x = frm_main.fn_get_icon_from_list(st_link, false, null); }
                else { x = frm_main.fn_get_icon_from_list(st_link, true, fn_base64toimage(par_string.Substring(inticonpos, inticonpos2 - inticonpos))); }
            }
            return x;
        }

        /// <summary>
        /// Decodes base64 into an Image and returns null when the string or the image data cannot
        /// be read. The stream is not disposed, because an Image made by Image.FromStream needs its
        /// stream for as long as the image lives.
        /// </summary>
        public Image fn_base64toimage(string par_base64string)
        {
            try
            {
                byte[] bytearr = Convert.FromBase64String(par_base64string);
                MemoryStream ms = new MemoryStream(bytearr, 0, bytearr.Length);
                ms.Write(bytearr, 0, bytearr.Length);
                return Image.FromStream(ms, true);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Makes par_text unique among nodes of the same kind (ImageIndex 0 for folders, anything
        /// else for links). It checks par_treenode's children, or the root list when par_treenode
        /// is null, and appends " (1)", " (2)" and so on until no match remains. Example: with
        /// "News" and "News (1)" present the result is "News (2)". Unlike fn_duplicate, the
        /// comparison is exact and case-sensitive.
        /// </summary>
        public string fn_import_nodename(TreeNode par_treenode, List<TreeNode> par_treenodes, string par_text, bool par_folder)
        {
            int intiteration = 0;
            string st_return = par_text;
            bool blduplicate = true;
            while (blduplicate)
            {
                blduplicate = false;
                if (par_treenode == null)
                {
                    foreach (TreeNode tn in par_treenodes)
                    {
                        if (tn.Text == st_return && (par_folder && tn.ImageIndex == 0 || par_folder == false && tn.ImageIndex != 0))
                        {
                            blduplicate = true;
                            intiteration++;
                            st_return = par_text + " (" + intiteration.ToString() + ")";
                            break;
                        }
                    }
                }
                else
                {
                    foreach (TreeNode tn in par_treenode.Nodes)
                    {
                        if (tn.Text == st_return && (par_folder && tn.ImageIndex == 0 || par_folder == false && tn.ImageIndex != 0))
                        {
                            blduplicate = true;
                            intiteration++;
                            st_return = par_text + " (" + intiteration.ToString() + ")";
                            break;
                        }
                    }
                }
            }
            return st_return;
        }

        /// <summary>
        /// Reads the tree's window style with GetWindowLong(GWL_STYLE = -16) and tests bit
        /// 0x00100000, the Win32 WS_HSCROLL style.
        /// </summary>
        public bool fn_scrollbarvisible()
        {
            if ((GetWindowLong(trv_bookmarks.Handle, -16) & 0x00100000) != 0) { return true; }
            else { return false; }
        }

        /// <summary>
        /// Lets the background reader hand the title to the UI thread through Invoke.
        /// </summary>
        private delegate void dlg_updatetext(string par_text);
        /// <summary>
        /// Writes the cleaned title only into an empty description, so text the user already
        /// entered is never overwritten.
        /// </summary>
        private void pr_updatetext(string par_text)
        {
            if (this.tbx_description.Text == "") { this.tbx_description.Text = fn_clean(par_text); }
        }

    }
}
