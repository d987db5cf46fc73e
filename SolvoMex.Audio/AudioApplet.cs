/*
 * Shows the default playback device's master volume and mute state on two LCD screens: a 160×43
 * monochrome one and a 320×240 colour one. The constructor connects the applet, subscribes to
 * endpoint volume notifications, reads the starting values and draws once. Each notification
 * stores the new values and calls UpdateGraphics. UpdateGraphics redraws both bitmaps, pushes them
 * at alert priority in the foreground, and restarts a one-shot three-second timer. When that timer
 * fires, HideHandler drops both screens back to idle, and the SyncRoot lock keeps the two paths
 * from interleaving.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Timers;
using System.Windows;
using CoreAudioApi;
using SolvoMex.Net.Lglcd;
using SolvoMex.Shared;
using SolvoMex.Audio.Properties;
using Rectangle = System.Drawing.Rectangle;
using FontStyle = System.Drawing.FontStyle;

namespace SolvoMex.Audio
{
    internal class AudioApplet : IDisposable
    {
        private const AppletPriorities AlertPriority = AppletPriorities.Alert;
        private const AppletPriorities IdlePriority = AppletPriorities.IdleNoShow;

        /// <summary>
        /// Number of segments in the colour screen's volume bar; the volume 0–100 is scaled onto
        /// 0–38 segments.
        /// </summary>
        private const int maxSmallBarsAmount = 38;

        /// <summary>
        /// Volatile because notification callbacks write these and drawing code reads them,
        /// possibly on different threads.
        /// </summary>
        private volatile int m_Volume;
        private volatile bool m_Muted;

        private readonly Applet Applet;
        private readonly MMDevice m_AudioDevice;
        private readonly MMDeviceEnumerator m_DevEnum;
        private readonly AudioEndpointVolumeNotificationDelegate m_AudioEndPointVolumeNotificationHandler;
        private readonly EventHandler m_ShutdownAppletHandler;
        private readonly ElapsedEventHandler m_HideHandler;
        private readonly Bitmap m_BwImage;
        private readonly Bitmap m_QvgaImage;
        private readonly Graphics m_BwGraphics;
        private readonly Graphics m_QvgaGraphics;
        private readonly SolidBrush m_VolumeBarColor;
        private readonly Font m_QvgaFont;
        private readonly Font m_BwFont;
        private readonly Timer m_HideTimer;

        /// <summary>
        /// Lock shared by UpdateGraphics and HideHandler, so a hide cannot slip in between a redraw
        /// and its timer restart.
        /// </summary>
        public readonly object SyncRoot = new object();

        public int Volume
        {
            get
            {
                return m_Volume;
            }
            set
            {
                m_Volume = value;
            }
        }

        public bool Muted
        {
            get
            {
                return m_Muted;
            }
            set
            {
                m_Muted = value;
            }
        }

        public AudioApplet()
        {
            // Stored in fields so that Dispose removes, with -=, the same delegate instance that
            // was added.
            m_AudioEndPointVolumeNotificationHandler = AudioEndPointVolumeNotificationHandler;
            m_ShutdownAppletHandler = ShutdownAppletHandler;
            m_HideHandler = HideHandler;

            m_DevEnum = new MMDeviceEnumerator();

            m_QvgaFont = new Font("monospace", 12F, FontStyle.Bold);
            m_BwFont = new Font("monospace", 6F, FontStyle.Bold);
            m_VolumeBarColor = new SolidBrush(Color.FromArgb(255, 0, 153, 102));
            m_HideTimer = new Timer();

            m_AudioDevice = m_DevEnum.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);

            // AutoReset false makes the timer fire once per Start, three seconds after the last
            // restart.
            m_HideTimer.Interval = 3000;
            m_HideTimer.AutoReset = false;
            m_HideTimer.Elapsed += m_HideHandler;

            Applet = new Applet { Name = "SolvoMex.Audio", Autostartable = true, SupportedDevices = DeviceTypes.BlackAndWhite | DeviceTypes.Qvga};

            // If Connect throws, a shutdown is requested and the constructor returns early,
            // leaving the bitmaps and graphics null; Dispose allows for that with ?.
            try
            {
                Applet.Connect();
            }
            catch
            {
                App.Current.Shutdown();

                return;
            }

            Applet.ConnectionLost += m_ShutdownAppletHandler;

            // Both screens start at idle priority; the UpdateGraphics call at the end then brings
            // the applet forward for its first countdown.
            Applet.Devices.Qvga.AppletPriority = IdlePriority;
            Applet.Devices.BlackAndWhite.AppletPriority = IdlePriority;

            m_AudioDevice.AudioEndpointVolume.OnVolumeNotification += m_AudioEndPointVolumeNotificationHandler;

            m_BwImage = new Bitmap(160, 43, PixelFormat.Format32bppArgb);
            m_QvgaImage = new Bitmap(320, 240, PixelFormat.Format32bppArgb);

            m_BwGraphics = Graphics.FromImage(m_BwImage);
            m_QvgaGraphics = Graphics.FromImage(m_QvgaImage);

            // The scalar is 0.0–1.0 and the cast truncates, so 0.499 becomes 49.
            m_Volume = (int)(m_AudioDevice.AudioEndpointVolume.MasterVolumeLevelScalar * 100);
            m_Muted = m_AudioDevice.AudioEndpointVolume.Mute;

            UpdateGraphics();
        }

        private void ShutdownAppletHandler(object sender, EventArgs e)
        {
            // Queues the shutdown on the application's dispatcher, so it runs there whichever
            // thread raised ConnectionLost.
            App.Current.Dispatcher.BeginInvoke(new Action(() => { App.Current.Shutdown(); }));
        }

        private void AudioEndPointVolumeNotificationHandler(AudioVolumeNotificationData data)
        {
            m_Volume = (int)(data.MasterVolume * 100.0f);
            m_Muted = data.Muted;

            UpdateGraphics();

            GC.Collect();
        }

        /// <summary>
        /// Runs on a thread-pool thread when the three-second countdown ends.
        /// </summary>
        private void HideHandler(object sender, ElapsedEventArgs e)
        {
            lock (SyncRoot)
            {
                // A change that restarted the countdown while this hide waited for the lock wins:
                // the screens step back when the new countdown ends.
                if (m_HideTimer.Enabled)
                {
                    return;
                }

                // Drops foreground and priority, then resends the current bitmaps so each device
                // receives the lowered priority with an update; update failures are ignored.
                Applet.Devices.Qvga.ForegroundApplet = false;
                Applet.Devices.BlackAndWhite.ForegroundApplet = false;

                Applet.Devices.Qvga.AppletPriority = IdlePriority;
                Applet.Devices.BlackAndWhite.AppletPriority = IdlePriority;

                try
                {
                    Applet.Devices.Qvga.Update(m_QvgaImage);
                }
                catch
                {
                }

                try
                {
                    Applet.Devices.BlackAndWhite.Update(m_BwImage);
                }
                catch
                {
                }

                m_HideTimer.Stop();
            }
        }

        /// <summary>
        /// Brings both screens forward at alert priority, redraws, pushes the images, then restarts
        /// the countdown, all under SyncRoot.
        /// </summary>
        private void UpdateGraphics()
        {
            lock (SyncRoot)
            {
                Applet.Devices.Qvga.ForegroundApplet = true;
                Applet.Devices.BlackAndWhite.ForegroundApplet = true;

                Applet.Devices.Qvga.AppletPriority = AlertPriority;
                Applet.Devices.BlackAndWhite.AppletPriority = AlertPriority;

                UpdateBitmaps();

                // A failing update on one screen is swallowed so the other screen and the timer
                // restart still run.
                try
                {
                    Applet.Devices.Qvga.Update(m_QvgaImage);
                }
                catch
                { }

                try
                {
                    Applet.Devices.BlackAndWhite.Update(m_BwImage);
                }
                catch
                { }              

                // Stopping and starting restarts the full three seconds, so repeated changes keep
                // the display up: changes at 0 s and 2 s hide it at 5 s.
                if (m_HideTimer.Enabled)
                {
                    m_HideTimer.Stop();
                }

                m_HideTimer.Enabled = true;
                m_HideTimer.Start();
            }
        }

        private void UpdateBitmaps()
        {
            UpdateQvgaBitmap();
            UpdateBwBitmap();
        }

        private void UpdateBwBitmap()
        {
            var g = m_BwGraphics;

            // Redraws the whole monochrome frame from the base interface each time, so earlier bar
            // widths do not linger.
            GraphicHelpers.CreateBasicBwInterface(g, m_BwFont, Applet.Name);

            g.DrawImage(Resources.BWAudio_emptybar, 10, 24, Resources.BWAudio_emptybar.Width, Resources.BWAudio_emptybar.Height);

            if (m_Muted)
            {
                g.DrawImage(Resources.BWAudio_muted, 71, 10, Resources.BWAudio_muted.Width, Resources.BWAudio_muted.Height);
            }
            else
            {
                g.DrawImage(Resources.BWAudio_notmuted, 73, 11, Resources.BWAudio_notmuted.Width, Resources.BWAudio_notmuted.Height);
            }

            // Multiplying before dividing keeps integer precision; volume 50 gives 136*50/100 = 68
            // pixels, and 100 fills all 136.
            g.FillRectangle(Brushes.Black, 12, 26, 136 * m_Volume / 100, 8);
            
            g.Flush();
        }

        private void UpdateQvgaBitmap()
        {
            // Integer scaling: volume 50 gives 19 segments and 100 gives 38, while 0–2 give 0, so
            // no filled bar is drawn.
            var volumeValueIcons = m_Volume * maxSmallBarsAmount / 100;        
            var g = m_QvgaGraphics;

            GraphicHelpers.CreateBasicQvgaInterface(g, m_QvgaFont, Resources.LCDMedia_Background, Resources.LCDMedia_headericon, Applet.Name);

            g.DrawImage(Resources.LCDMedia_barempty_PNG, 9, 217, Resources.LCDMedia_barempty_PNG.Width, Resources.LCDMedia_barempty_PNG.Height);
            
            if (volumeValueIcons > 0)
            {
                g.DrawImage(Resources.LCDMedia_bar_left, 8, 217, Resources.LCDMedia_bar_left.Width, Resources.LCDMedia_bar_left.Height);

                if (volumeValueIcons > 1)
                {
                    // Uses the left cap's width as the segment width. The fill covers one segment
                    // fewer than the count, because the left cap takes the first one, and two
                    // fewer at the maximum, where the right cap takes the last. For example, 19
                    // segments give a fill 18 segments wide.
                    g.FillRectangle(m_VolumeBarColor, 8 + Resources.LCDMedia_bar_left.Width, 218, Resources.LCDMedia_bar_left.Width * (volumeValueIcons - (volumeValueIcons < maxSmallBarsAmount ? 1 : 2)), Resources.LCDMedia_bar_left.Height - 2);
                }
            }

            // Only volume 100 reaches 38, because 99*38/100 truncates to 37.
            if (volumeValueIcons == maxSmallBarsAmount) 
            {
                g.DrawImage(Resources.LCDMedia_bar_right, 304, 217, Resources.LCDMedia_bar_right.Width, Resources.LCDMedia_bar_right.Height);
            }

            if (volumeValueIcons > 0)
            {
                // Crops the gradient from its left edge to the filled width less one pixel and
                // draws it over the bar at the same size, so only the filled part is shaded.
                g.DrawImage(Resources.LCDMedia_gradient_volume, new Rectangle(9, 217, volumeValueIcons * Resources.LCDMedia_bar_left.Width - 1, Resources.LCDMedia_gradient_volume.Height),
                                                                new Rectangle(0, 0, volumeValueIcons * Resources.LCDMedia_bar_left.Width - 1, Resources.LCDMedia_gradient_volume.Height), GraphicsUnit.Pixel);
            }

            // The two icons are drawn at different heights, 166 and 170.
            if (!m_Muted)
            {
                g.DrawImage(Resources.LCDMedia_nomute, 148, 166, Resources.LCDMedia_nomute.Width, Resources.LCDMedia_nomute.Height);
            }
            else
            {
                g.DrawImage(Resources.LCDMedia_mute, 148, 170, Resources.LCDMedia_mute.Width, Resources.LCDMedia_mute.Height);
            }
              
            g.Flush();
        }

        #region IDisposable Implementation

        /// <summary>
        /// The finalizer path skips unsubscribing and disconnecting but still runs the guarded
        /// disposal below.
        /// </summary>
        ~AudioApplet()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing first stops further notifications from triggering redraws during
                // teardown.
                m_AudioDevice.AudioEndpointVolume.OnVolumeNotification -= m_AudioEndPointVolumeNotificationHandler;
                Applet.Disconnect();
            }

            // Runs for both Dispose and the finalizer. Any failure here is swallowed so Dispose
            // returns normally; the drawing fields, null when Connect failed, are skipped.
            try
            {
                if (m_HideTimer.Enabled)
                {
                    m_HideTimer.Stop();
                }

                m_HideTimer.Dispose();

                m_BwFont.Dispose();
                m_QvgaFont.Dispose();               
                m_QvgaGraphics?.Dispose();
                m_BwGraphics?.Dispose();
                m_AudioDevice.AudioEndpointVolume.Dispose();
                Applet.Dispose();
                m_BwImage?.Dispose();
                m_QvgaImage?.Dispose();
            }
            catch
            { }
        }

        #endregion
    }
}
