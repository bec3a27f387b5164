using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroLia
{
    /// <summary>
    /// Fills the main window: the top panel holds the tool bar and the menu, the bottom panel the
    /// status bar, and the content panel the docked views and the device area.
    /// </summary>
    class CStripContainer : ToolStripContainer
    {
        public CStripContainer(Form mainform)
        {
            Dock = DockStyle.Fill;
            mainform.Controls.Add(this);
        }

        /// <summary>
        /// Asks for an image file and shows it as the device area's background. Cancel changes
        /// nothing; a file that is no image is reported.
        /// </summary>
        public void GetBackgroundImageFromFile()
        {
            using (OpenFileDialog diag = new OpenFileDialog())
            {
                diag.Title = "Select the background image";
                diag.InitialDirectory = Application.StartupPath;
                diag.Filter = "Image files (*.bmp;*.jpg;*.jpeg;*.gif;*.png)|*.bmp;*.jpg;*.jpeg;*.gif;*.png|All files (*.*)|*.*";
                if (diag.ShowDialog(CAppKernel.ViewAppMain) != DialogResult.OK)
                    return;
                try
                {
                    Image image;
                    // A copy is kept, so the file is not held open while it is shown.
                    using (Image fileimage = Image.FromFile(diag.FileName))
                        image = new Bitmap(fileimage);
                    Image old = CAppKernel.ViewDevGroups.BackgroundImage;
                    CAppKernel.ViewDevGroups.BackgroundImage = image;
                    if (old != null)
                        old.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Loading image error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
