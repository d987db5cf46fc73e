/*
 * P/Invoke declarations for the LCD library, with the constants and structs it exchanges. Applet
 * and Device fill a context struct, pass it by reference and read back the handle the library
 * writes into Connection or Device. Later calls take those handles as plain ints. A nonzero result
 * means failure, which Check turns into an exception.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace SolvoMex.Net.Lglcd
{
    /// <summary>
    /// Logitech's LCD library, as lglcd.h declares it (Unicode build).
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Means both "no connection" and "no open screen"; the context structs are seeded with it
        /// before the library fills them in.
        /// </summary>
        public const int InvalidHandle = -1;
        /// <summary>
        /// These format values are written by Device.Update as the first four bytes of each buffer
        /// it sends.
        /// </summary>
        public const int BitmapFormat160x43x1 = 1;
        public const int BitmapFormatQvgax32 = 3;
        public const int NotificationCloseConnection = 3;
        public const int ErrorAlreadyInitialized = 1247;

        public delegate int NotificationCallback(int connection, IntPtr context, int notificationCode, int p1, int p2, int p3, int p4);

        /// <summary>
        /// lgLcdConnectContextExW with its callback structs laid out in place; the layout is the same.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct ConnectContext
        {
            public string AppFriendlyName;
            /// <summary>
            /// Left false; bool fields in a struct marshal as 4-byte Win32 BOOLs by default.
            /// </summary>
            public bool IsPersistent;
            public bool IsAutostartable;
            public IntPtr ConfigCallback;
            public IntPtr ConfigContext;
            public int AppletCapabilitiesSupported;
            public int Reserved1;
            /// <summary>
            /// Marshalled as a native function pointer, so the delegate must stay referenced for as
            /// long as the library may call it.
            /// </summary>
            public NotificationCallback NotificationCallback;
            public IntPtr NotifyContext;
            public int Connection;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct OpenByTypeContext
        {
            public int Connection;
            public int DeviceType;
            public IntPtr SoftbuttonsChangedCallback;
            public IntPtr SoftbuttonsChangedContext;
            public int Device;
        }

        [DllImport("LgLcd.dll")]
        public static extern int lgLcdInit();
        [DllImport("LgLcd.dll")]
        public static extern int lgLcdDeInit();
        [DllImport("LgLcd.dll")]
        public static extern int lgLcdConnectExW(ref ConnectContext context);
        [DllImport("LgLcd.dll")]
        public static extern int lgLcdDisconnect(int connection);
        [DllImport("LgLcd.dll")]
        public static extern int lgLcdOpenByType(ref OpenByTypeContext context);
        [DllImport("LgLcd.dll")]
        public static extern int lgLcdClose(int device);
        [DllImport("LgLcd.dll")]
        public static extern int lgLcdUpdateBitmap(int device, byte[] bitmap, int priority);
        [DllImport("LgLcd.dll")]
        public static extern int lgLcdSetAsLCDForegroundApp(int device, int foregroundYesNoFlag);

        /// <summary>
        /// Turns a failed call's result into the exception the callers catch.
        /// </summary>
        public static void Check(int result)
        {
            if (result != 0)
            {
                // Win32Exception takes its message from the system's text for this error code.
                throw new Win32Exception(result);
            }
        }
    }
}
