using System.Windows.Forms;

namespace FenroLia
{
    /// <summary>
    /// The main status bar: the program state and whether it is registered.
    /// </summary>
    class CStatusBarMain : StatusStrip
    {
        public CStatusBarMain(ToolStripPanel container)
        {
            container.Controls.Add(this);

            ToolStripStatusLabel labelState = new ToolStripStatusLabel("Ready");
            labelState.Spring = true;
            labelState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            ToolStripStatusLabel labelRegister = new ToolStripStatusLabel(CAppKernel.IsRegistered ? "Registered" : "Unregistered");
            Items.AddRange(new ToolStripItem[] { labelState, labelRegister });
        }
    }
}
