using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace FenroLia
{
    /// <summary>
    /// The central device area, filling what the docked views leave. It shows the view of the
    /// device selected in the tree; when there is none, its background (image) shows.
    /// </summary>
    public class CViewDevGroups : Panel
    {
        private CViewDevBase _DeviceView = null;

        public CViewDevGroups(Control container, VisualStyle style)
        {
            container.Controls.Add(this);
            Dock = DockStyle.Fill;
            BackColor = (style == VisualStyle.Plain) ? SystemColors.Control : SystemColors.AppWorkspace;
            BackgroundImageLayout = ImageLayout.Stretch;
        }

        /// <summary>
        /// Shows the device's view: a WOS3000 gets its own view, polled while shown; any other
        /// device, or null, leaves the area empty. The previous view stops polling and is disposed.
        /// </summary>
        public void AddDeviceViewObject(CDeviceBase dev)
        {
            if (_DeviceView != null)
            {
                // The same device keeps its view, so reselecting it does not restart its polling.
                if (_DeviceView.DeviceBaseRef == dev)
                    return;
                _DeviceView.IfHaveActiveTabPage = false;
                Controls.Remove(_DeviceView);
                _DeviceView.Dispose();
                _DeviceView = null;
            }
            if ((dev == null) || (dev.HFCType != HFCTypes.Wos3000))
                return;

            CViewWos3K view = new CViewWos3K();
            view.DeviceBaseRef = dev;
            view.Dock = DockStyle.Fill;
            Controls.Add(view);
            _DeviceView = view;
            view.IfHaveActiveTabPage = true;
        }
    }
}
