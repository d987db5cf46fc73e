/*
 * Holds the two screens an applet can drive. Each is a Device built once with its type, pixel size
 * and bitmap format, so every connect, update and disconnect works on the same two objects.
 */
namespace SolvoMex.Net.Lglcd
{
    public class DefaultDeviceCollection
    {
        #region "Properties"
        private readonly Device m_BlackAndWhite = new Device(DeviceTypes.BlackAndWhite, 160, 43, NativeMethods.BitmapFormat160x43x1);
        private readonly Device m_Qvga = new Device(DeviceTypes.Qvga, 320, 240, NativeMethods.BitmapFormatQvgax32);
        #endregion
        #region "Accessors"
        public Device BlackAndWhite
        {
            get
            {
                return m_BlackAndWhite;
            }
        }
        public Device Qvga
        {
            get
            {
                return m_Qvga;
            }
        }
        #endregion
    }
}
