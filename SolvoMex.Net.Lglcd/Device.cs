/*
 * Tracks one screen's native handle between Open and Close, and turns a GDI+ bitmap into what the
 * LCD library takes: a 4-byte format header followed by the pixels. The applet calls Open on
 * connect and Close on disconnect, and Update and ForegroundApplet pass the stored handle, so they
 * only reach the screen in between. Size and format are fixed at construction and decide both the
 * area read from the bitmap and the length of the buffer sent.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace SolvoMex.Net.Lglcd
{
    /// <summary>
    /// One LCD screen of the connected applet.
    /// </summary>
    public class Device
    {
        #region "Properties"
        private readonly DeviceTypes m_Type;
        private readonly int m_Width;
        private readonly int m_Height;
        private readonly int m_Format;
        /// <summary>
        /// Stays InvalidHandle until Open succeeds and again after Close, which is how Close knows
        /// whether there is anything to release.
        /// </summary>
        private int m_Handle = NativeMethods.InvalidHandle;
        private bool m_ForegroundApplet;
        #endregion
        internal Device(DeviceTypes type, int width, int height, int format)
        {
            m_Type = type;
            m_Width = width;
            m_Height = height;
            m_Format = format;
        }
        #region "Accessors"
        internal DeviceTypes Type
        {
            get
            {
                return m_Type;
            }
        }
        public AppletPriorities AppletPriority { get; set; }
        public bool ForegroundApplet
        {
            get
            {
                return m_ForegroundApplet;
            }
            set
            {
                // A screen that isn't open refuses this; the next Update reports it.
                m_ForegroundApplet = value;
                // The value is stored before the call and the call's result is ignored, so setting
                // this never throws.
                NativeMethods.lgLcdSetAsLCDForegroundApp(m_Handle, value ? 1 : 0);
            }
        }
        #endregion
        internal void Open(int connection)
        {
            var context = new NativeMethods.OpenByTypeContext { Connection = connection, DeviceType = (int)m_Type, Device = NativeMethods.InvalidHandle };
            // A screen that doesn't open stays closed, and the others are still used.
            if (NativeMethods.lgLcdOpenByType(ref context) == 0)
            {
                m_Handle = context.Device;
            }
        }
        internal void Close()
        {
            if (m_Handle != NativeMethods.InvalidHandle)
            {
                NativeMethods.lgLcdClose(m_Handle);
                m_Handle = NativeMethods.InvalidHandle;
            }
        }
        /// <summary>
        /// Sends the bitmap in the screen's format: BGRA for QVGA; on the monochrome screen a pixel
        /// darker than half brightness is lit.
        /// </summary>
        public void Update(Bitmap bitmap)
        {
            var pixels = new byte[m_Width * m_Height * 4];
            // The locked area is the screen's size, not the bitmap's, so a smaller bitmap makes
            // LockBits throw and a larger one is cropped to its top-left corner. At 4 bytes per
            // pixel each row is exactly width × 4 bytes, so one copy fills the array, with each
            // pixel in B, G, R, A order.
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, m_Width, m_Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            byte[] lcdBitmap;
            if (m_Type == DeviceTypes.Qvga)
            {
                lcdBitmap = new byte[4 + pixels.Length];
                pixels.CopyTo(lcdBitmap, 4);
            }
            else
            {
                lcdBitmap = new byte[4 + m_Width * m_Height];
                for (int i = 0; i < m_Width * m_Height; i++)
                {
                    var color = Color.FromArgb(pixels[i * 4 + 2], pixels[i * 4 + 1], pixels[i * 4]);
                    // Brightness is HSL lightness, (max + min) / 2 over 255: gray 120 gives about
                    // 0.47 and is lit (255), while gray 140 gives about 0.55 and stays 0.
                    lcdBitmap[4 + i] = (byte)(color.GetBrightness() < 0.5f ? 255 : 0);
                }
            }
            BitConverter.GetBytes(m_Format).CopyTo(lcdBitmap, 0);

            NativeMethods.Check(NativeMethods.lgLcdUpdateBitmap(m_Handle, lcdBitmap, (int)AppletPriority));
        }
    }
}
