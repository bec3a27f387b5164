using System.Collections.Generic;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Docking;

namespace FenroLia
{
    /// <summary>
    /// Docks the main window's views around the device area: the device tree on the left, the
    /// common properties and the description on the right, the system log and the alarm records at
    /// the bottom. Each view's View menu item holds its Content in Tag, and its check mark shows
    /// whether the view is shown.
    /// </summary>
    class CDockingMgr
    {
        private DockingManager _DockingManager;
        private List<ToolStripMenuItem> _MenuItems = new List<ToolStripMenuItem>();

        public CDockingMgr(Control container, CViewDevGroups groups, VisualStyle style)
        {
            _DockingManager = new DockingManager(container, groups, style);
        }

        public void AddViewOperLog(Control view, ToolStripMenuItem item)
        {
            AddView(view, item, DockStyle.Bottom);
        }

        public void AddViewTrapLog(Control view, ToolStripMenuItem item)
        {
            AddView(view, item, DockStyle.Bottom);
        }

        public void AddViewDevTree(Control view, ToolStripMenuItem item)
        {
            AddView(view, item, DockStyle.Left);
        }

        public void AddViewCommPrpty(Control view, ToolStripMenuItem item)
        {
            AddView(view, item, DockStyle.Right);
        }

        public void AddViewDevRemark(Control view, ToolStripMenuItem item)
        {
            AddView(view, item, DockStyle.Right);
        }

        /// <summary>
        /// The view is docked shown, captioned with its menu item's text, and the item starts
        /// checked.
        /// </summary>
        private void AddView(Control view, ToolStripMenuItem item, DockStyle side)
        {
            item.Tag = _DockingManager.Add(view, item.Text, side);
            item.Checked = true;
            _MenuItems.Add(item);
        }

        public void ShowContent(Content content)
        {
            _DockingManager.ShowContent(content);
        }

        public void HideContent(Content content)
        {
            _DockingManager.HideContent(content);
        }

        public void ShowAllContents()
        {
            _DockingManager.ShowAllContents();
            foreach (ToolStripMenuItem item in _MenuItems)
                item.Checked = true;
        }

        public void HideAllContents()
        {
            _DockingManager.HideAllContents();
            foreach (ToolStripMenuItem item in _MenuItems)
                item.Checked = false;
        }
    }
}
