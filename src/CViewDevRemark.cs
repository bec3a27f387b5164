/*
 * A panel with a multiline text box above a save button. ShowDevice loads the device's Name into
 * the box and enables both controls only while a device is selected. The save handler writes the
 * box back to that device object and, for a registered device, on to the database.
 */
using System;
using System.Windows.Forms;

namespace FenroLia
{
    /// <summary>
    /// Shows the selected device's description (its Name) for editing; Save stores it.
    /// </summary>
    class CViewDevRemark : Panel
    {
        private CDeviceBase _Device = null;

        private TextBox textBoxRemark;
        private Button buttonSave;

        public CViewDevRemark(Control container)
        {
            container.Controls.Add(this);

            textBoxRemark = new TextBox();
            textBoxRemark.Name = "textBoxRemark";
            textBoxRemark.Multiline = true;
            textBoxRemark.ScrollBars = ScrollBars.Vertical;
            textBoxRemark.Dock = DockStyle.Fill;
            textBoxRemark.Enabled = false;

            buttonSave = new Button();
            buttonSave.Name = "buttonSave";
            buttonSave.Text = "Save description";
            buttonSave.Dock = DockStyle.Bottom;
            buttonSave.Enabled = false;
            buttonSave.Click += new EventHandler(buttonSave_Click);

            Controls.AddRange(new Control[] { textBoxRemark, buttonSave });
        }

        /// <summary>
        /// Shows the device's description; null clears the view.
        /// </summary>
        public void ShowDevice(CDeviceBase dev)
        {
            _Device = dev;
            textBoxRemark.Text = (dev == null) ? string.Empty : dev.Name;
            // Both controls share one enabled state: with no device there is nothing to edit or
            // save.
            textBoxRemark.Enabled = buttonSave.Enabled = (dev != null);
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (_Device == null)
                return;
            // Name changes on the object before the database step, so after a failed store the new
            // text still stays in memory and on screen.
            _Device.Name = textBoxRemark.Text;
            // An unregistered device keeps the description until it is registered.
            if (_Device.IsRegister && !_Device.UpdateDatabase())
                MessageBox.Show("Storing the description of " + _Device.NetAddress + " failed！", "Equipment description", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
