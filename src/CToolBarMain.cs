using System;
using System.Windows.Forms;

namespace FenroLia
{
    /// <summary>
    /// The main tool bar. Its alarm sound button switches the alarm sounds like Setting > Voice
    /// Alarm Control; both show the state.
    /// </summary>
    class CToolBarMain : ToolStrip
    {
        internal ToolStripButton toolButtonAlarmSound;

        public CToolBarMain(ToolStripPanel container)
        {
            // The tool bar is made before the menu, and the panel keeps its rows in the order the
            // strips join, so the tool bar joins once the menu is in: the menu row stays on top.
            // Mono's panel sizes itself to one row only, so its least height holds both rows.
            container.ControlAdded += delegate(object sender, ControlEventArgs e)
            {
                if ((e.Control is MenuStrip) && (Parent == null))
                {
                    container.Controls.Add(this);
                    container.MinimumSize = new System.Drawing.Size(0, e.Control.Height + Height);
                }
            };

            GripStyle = ToolStripGripStyle.Visible;

            toolButtonAlarmSound = new ToolStripButton("Voice Alarm",
                CAppKernel.ImgList16x16.Images[(int)CAppKernel.AppImgList16x16Names.MenuImageWarning], toolButtonAlarmSound_Click);
            toolButtonAlarmSound.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            toolButtonAlarmSound.ToolTipText = "Voice Alarm Control";
            toolButtonAlarmSound.Checked = CAppKernel.AlarmSoundEn;
            Items.Add(toolButtonAlarmSound);
        }

        private void toolButtonAlarmSound_Click(object sender, EventArgs e)
        {
            // The setter switches the state, whatever the value given.
            CAppKernel.AlarmSoundEn = true;
        }
    }
}
