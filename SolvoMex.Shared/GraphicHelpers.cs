using System.Drawing;

namespace SolvoMex.Shared
{
    /// <summary>
    /// The base interfaces an applet draws its own content over. Both repaint the whole screen, as
    /// applets draw into the same bitmap each time and never clear it themselves.
    /// </summary>
    public static class GraphicHelpers
    {
        /// <summary>
        /// The 160x43 monochrome screen: white, with the title in black along its top.
        /// </summary>
        public static void CreateBasicBwInterface(Graphics g, Font font, string title)
        {
            g.Clear(Color.White);
            g.DrawString(title, font, Brushes.Black, 0, 0);
        }

        /// <summary>
        /// The 320x240 QVGA screen: the background, the header icon at the top left and the title in
        /// white beside it.
        /// </summary>
        public static void CreateBasicQvgaInterface(Graphics g, Font font, Bitmap background, Bitmap headerIcon, string title)
        {
            g.Clear(Color.Black);
            g.DrawImage(background, 0, 0, 320, 240);
            g.DrawImage(headerIcon, 0, 0, headerIcon.Width, headerIcon.Height);
            g.DrawString(title, font, Brushes.White, headerIcon.Width, 0);
        }
    }
}
