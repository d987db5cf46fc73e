using System;

namespace SolvoMex.Net.Lglcd
{
    /// <summary>
    /// An applet of Logitech's LCD Manager, drawing on its monochrome and QVGA screens.
    /// </summary>
    public class Applet : IDisposable
    {
        #region "Properties"
        private readonly DefaultDeviceCollection m_Devices = new DefaultDeviceCollection();
        private int m_Connection = NativeMethods.InvalidHandle;
        /// <summary>
        /// Held while connected, so the callback the LCD Manager calls isn't collected.
        /// </summary>
        private NativeMethods.NotificationCallback m_NotificationCallback;
        #endregion
        public event EventHandler ConnectionLost;
        #region "Accessors"
        public string Name { get; set; }
        public bool Autostartable { get; set; }
        public DeviceTypes SupportedDevices { get; set; }
        public DefaultDeviceCollection Devices
        {
            get
            {
                return m_Devices;
            }
        }
        #endregion
        #region "Connection"
        /// <summary>
        /// Connects to the LCD Manager and opens each supported screen; throws when the LCD Manager
        /// can't be reached.
        /// </summary>
        public void Connect()
        {
            int result = NativeMethods.lgLcdInit();
            if (result != NativeMethods.ErrorAlreadyInitialized)
            {
                NativeMethods.Check(result);
            }

            NativeMethods.NotificationCallback callback = OnNotification;
            var context = new NativeMethods.ConnectContext
            {
                AppFriendlyName = Name,
                IsAutostartable = Autostartable,
                AppletCapabilitiesSupported = (int)SupportedDevices,
                NotificationCallback = callback,
                Connection = NativeMethods.InvalidHandle
            };
            NativeMethods.Check(NativeMethods.lgLcdConnectExW(ref context));
            m_NotificationCallback = callback;
            m_Connection = context.Connection;

            foreach (Device device in new[] { m_Devices.BlackAndWhite, m_Devices.Qvga })
            {
                if ((SupportedDevices & device.Type) != 0)
                {
                    device.Open(m_Connection);
                }
            }
        }
        /// <summary>
        /// Closes the screens and the connection; does nothing when not connected.
        /// </summary>
        public void Disconnect()
        {
            if (m_Connection == NativeMethods.InvalidHandle)
            {
                return;
            }
            m_Devices.BlackAndWhite.Close();
            m_Devices.Qvga.Close();
            NativeMethods.lgLcdDisconnect(m_Connection);
            NativeMethods.lgLcdDeInit();
            m_Connection = NativeMethods.InvalidHandle;
            m_NotificationCallback = null;
        }
        private int OnNotification(int connection, IntPtr context, int notificationCode, int p1, int p2, int p3, int p4)
        {
            if (notificationCode == NativeMethods.NotificationCloseConnection)
            {
                ConnectionLost?.Invoke(this, EventArgs.Empty);
            }
            return 0;
        }
        #endregion
        #region "Dispose"
        public void Dispose()
        {
            Disconnect();
        }
        #endregion
    }
}
