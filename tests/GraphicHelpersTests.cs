/*
 * Draws each base interface onto a bitmap that already holds a stray shape, then checks the result
 * pixel by pixel. The shape must be painted over, a far corner must show the expected background,
 * and the title must leave pixels of its colour in the strip along the top.
 */
using System.Drawing;
using SolvoMex.Shared;
using Xunit;

namespace SolvoMex.Tests
{
    public class GraphicHelpersTests
    {
        private static bool HasPixel(Bitmap bitmap, Rectangle area, Color color)
        {
            for (var x = area.Left; x < area.Right; x++)
            {
                for (var y = area.Top; y < area.Bottom; y++)
                {
                    // Colours are compared as ARGB values because Color equality also compares the
                    // name, so Color.Black never equals the same colour read back by GetPixel.
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        [Fact]
        public void BwInterfaceRepaintsTheScreenWhiteAndWritesTheTitleInBlack()
        {
            using (var bitmap = new Bitmap(160, 43))
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font("monospace", 6F, FontStyle.Bold))
            {
                // A black bar below the title strip, which would survive if the interface didn't
                // repaint the whole screen.
                g.FillRectangle(Brushes.Black, 12, 26, 136, 8);

                GraphicHelpers.CreateBasicBwInterface(g, font, "Title");
                g.Flush();

                Assert.False(HasPixel(bitmap, new Rectangle(0, 10, 160, 33), Color.Black));
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(159, 42).ToArgb());
                Assert.True(HasPixel(bitmap, new Rectangle(0, 0, 160, 10), Color.Black));
            }
        }

        [Fact]
        public void QvgaInterfaceRepaintsTheBackgroundAndWritesTheTitleInWhiteBesideTheIcon()
        {
            using (var bitmap = new Bitmap(320, 240))
            using (var background = new Bitmap(320, 240))
            using (var icon = new Bitmap(24, 24))
            using (var g = Graphics.FromImage(bitmap))
            using (var b = Graphics.FromImage(background))
            using (var font = new Font("monospace", 12F, FontStyle.Bold))
            {
                b.Clear(Color.Navy);
                g.FillRectangle(Brushes.Green, 8, 217, 304, 14);

                GraphicHelpers.CreateBasicQvgaInterface(g, font, background, icon, "Title");
                g.Flush();

                Assert.False(HasPixel(bitmap, new Rectangle(0, 30, 320, 210), Color.Green));
                Assert.Equal(Color.Navy.ToArgb(), bitmap.GetPixel(319, 239).ToArgb());
                // The icon is a new, fully transparent bitmap, so white pixels right of x = 24 can
                // only come from the title drawn over the navy background.
                Assert.True(HasPixel(bitmap, new Rectangle(24, 0, 296, 24), Color.White));
            }
        }
    }
}
