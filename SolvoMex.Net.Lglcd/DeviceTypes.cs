using System;

namespace SolvoMex.Net.Lglcd
{
    /// <summary>
    /// The LCD screens; the SDK's values, both as device types and as applet capabilities.
    /// </summary>
    [Flags]
    public enum DeviceTypes
    {
        BlackAndWhite = 1,
        Qvga = 2
    }
}
