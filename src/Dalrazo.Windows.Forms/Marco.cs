/*
 * Paints a panel with a vertical gradient, Color1 at the top fading to Color2 at the bottom, and
 * draws a bold caption from Text. When Icono is set, it is drawn at 24x24 before the caption.
 * ResizeRedraw repaints the whole gradient on any size change, and double buffering avoids
 * flicker.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    /// <summary>
    /// A container whose background is a gradient from Color1 to Color2, with its Text, and its
    /// Icono when there is one, drawn as a caption at the top.
    /// </summary>
    public class Marco : Panel
    {
        public Marco()
        {
            this.Color1 = Color.White;
            this.Color2 = Color.FromArgb(198, 196, 179);
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Color Color1 { get; set; }
        public Color Color2 { get; set; }
        public Image Icono { get; set; }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            // The caption is painted from Text, so a change must invalidate the panel for the new
            // text to show.
            this.Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // LinearGradientBrush throws on an empty rectangle, so a panel with zero width or
            // height keeps the plain background.
            if (this.Width > 0 && this.Height > 0)
                using (LinearGradientBrush brocha = new LinearGradientBrush(this.ClientRectangle, this.Color1, this.Color2, LinearGradientMode.Vertical))
                    e.Graphics.FillRectangle(brocha, this.ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = 7;
            if (this.Icono != null)
            {
                e.Graphics.DrawImage(this.Icono, x, 8, 24, 24);
                // With an icon, the text starts at 7 + 30 = 37, which leaves 6 pixels after the
                // 24-pixel image.
                x += 30;
            }
            using (Font fuente = new Font(this.Font, FontStyle.Bold))
                TextRenderer.DrawText(e.Graphics, this.Text, fuente, new Point(x, 13), this.ForeColor);
        }
    }
}
