/*
 * A tree with two fixed group nodes, in which each node is read as a device through its Tag; a
 * node whose Tag is no CDeviceBase, such as either group, counts as no selection. A change of
 * selected device is passed on to the property list, the description panel and the device area.
 * The context menu enables whichever action fits the device's state. Both actions check the user's
 * right before calling Register or Unregister, then refresh the property list.
 */
using System;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;

namespace FenroLia
{
    /// <summary>
    /// Device tree: the registered and the unregistered group with the devices' nodes. Selecting
    /// a device shows it in the property, description and device views; its menu registers and
    /// unregisters it.
    /// </summary>
    class CViewDevTree : TreeControl
    {
        public Node MainGroupRegister;
        public Node MainGroupUnregister;

        private CDeviceBase _SelectedDevice = null;

        public CViewDevTree(Control container)
        {
            container.Controls.Add(this);

            ImageList = CAppKernel.ImgList16x16;
            HideSelection = false;

            MainGroupRegister = new Node("Registered equipment");
            // Setting both image indexes keeps the group icon the same when the group is selected.
            MainGroupRegister.ImageIndex = MainGroupRegister.SelectedImageIndex = (int)CAppKernel.AppImgList16x16Names.GroupRegister;
            MainGroupUnregister = new Node("Unregistered equipment");
            MainGroupUnregister.ImageIndex = MainGroupUnregister.SelectedImageIndex = (int)CAppKernel.AppImgList16x16Names.GroupUnregister;
            Nodes.AddRange(new TreeNode[] { MainGroupRegister, MainGroupUnregister });
            MainGroupRegister.Expand();

            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("Register equipment", null, new EventHandler(RegisterDevice_Click));
            ContextMenuStrip.Items.Add("Unregister equipment", null, new EventHandler(UnregisterDevice_Click));
            ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(ContextMenuStrip_Opening);

            MouseDown += new MouseEventHandler(CViewDevTree_MouseDown);
            AfterSelect += new TreeViewEventHandler(CViewDevTree_AfterSelect);
        }

        private CDeviceBase SelectedDevice
        {
            get { return (SelectedNode == null) ? null : SelectedNode.Tag as CDeviceBase; }
        }

        private void CViewDevTree_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click selects the node under the mouse before the menu opens.
            if (e.Button == MouseButtons.Right)
            {
                TreeNode node = GetNodeAt(e.X, e.Y);
                if (node != null)
                    SelectedNode = node;
            }
        }

        private void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CDeviceBase dev = SelectedDevice;
            if (dev == null)
            {
                // Cancelling keeps the menu from opening at all when the selected node holds no
                // device.
                e.Cancel = true;
                return;
            }
            // Items are addressed by position, index 0 Register and index 1 Unregister, in the
            // order the constructor added them.
            ContextMenuStrip.Items[0].Enabled = !dev.IsRegister;
            ContextMenuStrip.Items[1].Enabled = dev.IsRegister;
        }

        private void CViewDevTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            CDeviceBase dev = SelectedDevice;
            // Moving between nodes that give the same device, or between the two groups (both
            // null), does nothing, so the views are not rebuilt.
            if (dev == _SelectedDevice)
                return;
            _SelectedDevice = dev;
            CAppKernel.ViewCommPrpty.ShowDevice(dev);
            CAppKernel.ViewDevRemark.ShowDevice(dev);
            CAppKernel.ViewDevGroups.AddDeviceViewObject(dev);
        }

        private bool HasRegisterRight()
        {
            // Zero means no right; any other value allows both actions.
            if (CAppKernel.ViewAppMain.AuthRegDeviceApp == 0)
            {
                MessageBox.Show("Your user group has no right to register or unregister equipment！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            return true;
        }

        private void RegisterDevice_Click(object sender, EventArgs e)
        {
            CDeviceBase dev = SelectedDevice;
            // The state is checked again here because the menu state may be stale, and the right
            // is checked last, so its message shows only for an action that would otherwise run.
            if ((dev == null) || dev.IsRegister || !HasRegisterRight())
                return;
            if (!dev.Register())
                MessageBox.Show("Registering equipment " + dev.NetAddress + " failed！", "Register equipment", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // The list is refreshed whether or not the call succeeded, so its Registered row shows
            // the state the device ended in.
            CAppKernel.ViewCommPrpty.UpdateDevice(dev);
        }

        private void UnregisterDevice_Click(object sender, EventArgs e)
        {
            CDeviceBase dev = SelectedDevice;
            if ((dev == null) || !dev.IsRegister || !HasRegisterRight())
                return;
            if (!dev.Unregister())
                MessageBox.Show("Unregistering equipment " + dev.NetAddress + " failed！", "Unregister equipment", MessageBoxButtons.OK, MessageBoxIcon.Error);
            CAppKernel.ViewCommPrpty.UpdateDevice(dev);
        }
    }
}
