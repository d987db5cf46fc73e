namespace SolvoMex.Shared.Windows
{
    /// <summary>
    /// A control that holds content; the owner of Control's Font, Width and Height.
    /// </summary>
    public class ContentControl : Control
    {
    }
}
