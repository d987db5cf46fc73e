/*
 * Exercises Applet and Device against an LCD Manager that writes each screen's last frame as a PGM
 * or PPM file into the folder named by LGLCD_SCREENS. The header comment of each file holds the
 * update's priority and foreground flag. Each test gets its own folder and applet, and Dispose
 * disconnects before removing the folder. Creating, leaving out or deleting the folder decides
 * whether the connection works, fails, or breaks later.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using SolvoMex.Net.Lglcd;
using Xunit;

namespace SolvoMex.Tests
{
    /// <summary>
    /// SolvoMex.Net.Lglcd on the stand-in LCD Manager, which runs while the LGLCD_SCREENS folder exists.
    /// </summary>
    public class LglcdTests : IDisposable
    {
        private readonly string m_Screens = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly Applet m_Applet = new Applet { Name = "Test", SupportedDevices = DeviceTypes.BlackAndWhite | DeviceTypes.Qvga };

        public LglcdTests()
        {
            Environment.SetEnvironmentVariable("LGLCD_SCREENS", m_Screens);
        }

        public void Dispose()
        {
            m_Applet.Dispose();
            if (Directory.Exists(m_Screens))
            {
                Directory.Delete(m_Screens, true);
            }
        }

        // A frame is four header lines (format, comment, size, depth), then the pixels.
        private byte[] ReadFrame(string file, out string comment)
        {
            var frame = File.ReadAllBytes(Path.Combine(m_Screens, file));
            var headerEnd = 0;
            // headerEnd moves past each byte it checks, so the loop ends one past the fourth
            // newline, where the pixels start.
            for (var lines = 0; lines < 4; headerEnd++)
            {
                lines += frame[headerEnd] == '\n' ? 1 : 0;
            }
            comment = Encoding.ASCII.GetString(frame, 0, headerEnd).Split('\n')[1];
            return frame.Skip(headerEnd).ToArray();
        }

        [Fact]
        public void UpdateShowsTheBitmapOnBothScreensWithPriorityAndForeground()
        {
            Directory.CreateDirectory(m_Screens);
            m_Applet.Connect();
            var devices = m_Applet.Devices;
            using (var bw = new Bitmap(160, 43))
            using (var qvga = new Bitmap(320, 240))
            using (var g = Graphics.FromImage(bw))
            using (var q = Graphics.FromImage(qvga))
            {
                g.Clear(Color.FromArgb(140, 140, 140));
                // The left half is gray 120 (lightness about 0.47, lit) and the right half gray
                // 140 (about 0.55, unlit); they meet between columns 79 and 80 of row 0.
                g.FillRectangle(new SolidBrush(Color.FromArgb(120, 120, 120)), 0, 0, 80, 43);
                q.Clear(Color.FromArgb(10, 20, 30));
                devices.BlackAndWhite.AppletPriority = AppletPriorities.Alert;
                devices.BlackAndWhite.ForegroundApplet = true;
                devices.Qvga.AppletPriority = AppletPriorities.IdleNoShow;
                devices.Qvga.ForegroundApplet = false;

                devices.BlackAndWhite.Update(bw);
                devices.Qvga.Update(qvga);
            }

            string comment;
            var bwPixels = ReadFrame("bw.pgm", out comment);
            Assert.Equal("# priority 255 foreground 1", comment);
            Assert.Equal(160 * 43, bwPixels.Length);
            // In the file a lit pixel is stored as 0 and an unlit one as 255, so the dark left
            // half reads 0 at column 79 and the light right half reads 255 at column 80.
            Assert.Equal(new byte[] { 0, 255 }, new[] { bwPixels[79], bwPixels[80] });

            var qvgaPixels = ReadFrame("qvga.ppm", out comment);
            Assert.Equal("# priority 0 foreground 0", comment);
            Assert.Equal(320 * 240 * 3, qvgaPixels.Length);
            // The file holds 3 bytes per pixel in R, G, B order, so the BGRA pixels Update sends
            // come back as 10, 20, 30.
            Assert.Equal(new byte[] { 10, 20, 30 }, qvgaPixels.Skip(qvgaPixels.Length - 3).ToArray());
        }

        [Fact]
        public void ConnectWithoutLcdManagerThrowsAndDisconnectThenDoesNothing()
        {
            Assert.Throws<Win32Exception>(() => m_Applet.Connect());
            // Connect threw before storing a connection, so this returns at once.
            m_Applet.Disconnect();
        }

        [Fact]
        public void LosingTheLcdManagerFailsTheNextUpdateAndRaisesConnectionLost()
        {
            Directory.CreateDirectory(m_Screens);
            m_Applet.Connect();
            var lost = false;
            m_Applet.ConnectionLost += (sender, e) => lost = true;
            Directory.Delete(m_Screens);

            using (var bw = new Bitmap(160, 43))
            {
                Assert.Throws<Win32Exception>(() => m_Applet.Devices.BlackAndWhite.Update(bw));
            }
            // Checked after the failed update, so the close notification must have been delivered
            // by the time Update throws.
            Assert.True(lost);
        }
    }
}
