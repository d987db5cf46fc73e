namespace SolvoMex.Net.Lglcd
{
    /// <summary>
    /// The priority an update is sent with; the SDK's values.
    /// </summary>
    public enum AppletPriorities
    {
        IdleNoShow = 0,
        Alert = 255
    }
}
