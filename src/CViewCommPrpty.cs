/*
 * A two-column property and value list that adds itself to the given container. Each ShowDevice
 * call refills it completely. It remembers the device last shown, so UpdateDevice redraws only
 * when the changed device is that one; the device tree calls UpdateDevice after registering or
 * unregistering.
 */
using System;
using System.Windows.Forms;

namespace FenroLia
{
    /// <summary>
    /// Lists the common properties of the device selected in the tree.
    /// </summary>
    class CViewCommPrpty : ListView
    {
        private CDeviceBase _Device = null;

        public CViewCommPrpty(Control container)
        {
            container.Controls.Add(this);

            View = View.Details;
            FullRowSelect = true;
            GridLines = true;

            ColumnHeader header1 = new ColumnHeader();
            header1.Width = 120;
            header1.Text = "Property";

            ColumnHeader header2 = new ColumnHeader();
            header2.Width = 200;
            header2.Text = "Value";

            Columns.AddRange(new ColumnHeader[] { header1, header2 });
        }

        /// <summary>
        /// Shows the device's properties; null clears the view.
        /// </summary>
        public void ShowDevice(CDeviceBase dev)
        {
            // The reference is kept even when it is null, so UpdateDevice does nothing for any
            // device until another one is shown.
            _Device = dev;
            // BeginUpdate and EndUpdate wrap the clear and the eleven rows, so the list redraws
            // once rather than once per row.
            BeginUpdate();
            Items.Clear();
            if (dev != null)
            {
                AddRow("Net address", dev.NetAddress);
                AddRow("Net type", dev.NetType.ToString());
                AddRow("HFC type", dev.HFCType.ToString());
                AddRow("Logical ID", dev.ID);
                AddRow("Model", dev.MD);
                AddRow("Serial number", dev.SN);
                AddRow("Device ID", dev.DEVICEID);
                AddRow("Read community", dev.ROCommunity);
                AddRow("Write community", dev.RWCommunity);
                AddRow("Registered", dev.IsRegister ? "Yes" : "No");
                AddRow("Online", dev.IsOnline ? "Yes" : "No");
            }
            EndUpdate();
        }

        /// <summary>
        /// Shows the device again when it is the one shown.
        /// </summary>
        public void UpdateDevice(CDeviceBase dev)
        {
            // The comparison is by reference, so a different object for the same device does not
            // refresh the view.
            if ((dev != null) && (dev == _Device))
                ShowDevice(dev);
        }

        private void AddRow(string name, string value)
        {
            Items.Add(new ListViewItem(new string[] { name, value }));
        }
    }
}
