using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Docking
{
    /// <summary>
    /// A view docked by a DockingManager: the control under a caption bar, in one side's zone.
    /// </summary>
    public class Content
    {
        internal readonly Panel Host = new Panel();
        internal readonly DockStyle Side;
        internal bool Shown = true;

        internal Content(Control control, string title, DockStyle side, VisualStyle style)
        {
            Side = side;
            Label caption = new Label();
            caption.Text = title;
            caption.Dock = DockStyle.Top;
            caption.Height = 20;
            caption.TextAlign = ContentAlignment.MiddleLeft;
            caption.BackColor = (style == VisualStyle.Plain) ? SystemColors.Control : SystemColors.ActiveCaption;
            caption.ForeColor = (style == VisualStyle.Plain) ? SystemColors.ControlText : SystemColors.ActiveCaptionText;
            control.Dock = DockStyle.Fill;
            // The fill control goes first so that the caption is docked before it.
            Host.Controls.Add(control);
            Host.Controls.Add(caption);
        }
    }

    /// <summary>
    /// Docks contents to the left, right and bottom of a container with Windows Forms docking: each
    /// side is a zone with a splitter, its shown contents share it evenly, and the inner control
    /// fills what the zones leave. A zone with no shown content is hidden with its splitter.
    /// </summary>
    public class DockingManager
    {
        private class Zone : Panel
        {
            internal readonly Splitter Splitter = new Splitter();
            internal readonly List<Content> Contents = new List<Content>();

            internal Zone(DockStyle side, int size)
            {
                Dock = side;
                Splitter.Dock = side;
                Splitter.MinSize = 50;
                Splitter.MinExtra = 100;
                if (side == DockStyle.Bottom)
                    Height = size;
                else
                    Width = size;
                Visible = false;
                Splitter.Visible = false;
            }

            internal void UpdateShown()
            {
                bool any = Contents.Exists(c => c.Shown);
                Visible = any;
                Splitter.Visible = any;
                PerformLayout();
            }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                base.OnLayout(levent);
                List<Content> shown = Contents.FindAll(c => c.Shown);
                Rectangle r = DisplayRectangle;
                for (int i = 0; i < shown.Count; i++)
                {
                    // The bottom zone lays its contents side by side, the others one above another;
                    // the last one takes the remainder.
                    if (Dock == DockStyle.Bottom)
                    {
                        int w = r.Width / shown.Count;
                        shown[i].Host.Bounds = new Rectangle(r.X + i * w, r.Y, (i == shown.Count - 1) ? r.Width - i * w : w, r.Height);
                    }
                    else
                    {
                        int h = r.Height / shown.Count;
                        shown[i].Host.Bounds = new Rectangle(r.X, r.Y + i * h, r.Width, (i == shown.Count - 1) ? r.Height - i * h : h);
                    }
                }
            }
        }

        private readonly VisualStyle _Style;
        private readonly Dictionary<DockStyle, Zone> _Zones = new Dictionary<DockStyle, Zone>();
        private readonly List<Content> _Contents = new List<Content>();

        public DockingManager(Control container, Control innerControl, VisualStyle style)
        {
            _Style = style;
            _Zones[DockStyle.Left] = new Zone(DockStyle.Left, 200);
            _Zones[DockStyle.Right] = new Zone(DockStyle.Right, 200);
            _Zones[DockStyle.Bottom] = new Zone(DockStyle.Bottom, 150);
            // The last control added is docked first: the bottom zone spans the whole width, then
            // the left and right zones, each followed by its splitter; the inner control fills.
            foreach (DockStyle side in new DockStyle[] { DockStyle.Right, DockStyle.Left, DockStyle.Bottom })
            {
                container.Controls.Add(_Zones[side].Splitter);
                container.Controls.Add(_Zones[side]);
            }
            innerControl.Dock = DockStyle.Fill;
            innerControl.BringToFront();
        }

        /// <summary>
        /// Docks the control, shown, under a caption with the title in the zone of that side
        /// (Left, Right or Bottom).
        /// </summary>
        public Content Add(Control control, string title, DockStyle side)
        {
            Content content = new Content(control, title, side, _Style);
            Zone zone = _Zones[side];
            zone.Contents.Add(content);
            zone.Controls.Add(content.Host);
            _Contents.Add(content);
            zone.UpdateShown();
            return content;
        }

        public void ShowContent(Content content)
        {
            SetShown(content, true);
        }

        public void HideContent(Content content)
        {
            SetShown(content, false);
        }

        public void ShowAllContents()
        {
            foreach (Content content in _Contents)
                SetShown(content, true);
        }

        public void HideAllContents()
        {
            foreach (Content content in _Contents)
                SetShown(content, false);
        }

        private void SetShown(Content content, bool shown)
        {
            content.Shown = shown;
            content.Host.Visible = shown;
            _Zones[content.Side].UpdateShown();
        }
    }
}
