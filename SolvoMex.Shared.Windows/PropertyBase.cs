using System.Windows;

namespace SolvoMex.Shared.Windows
{
    /// <summary>
    /// A control's property, whatever its type: the WPF dependency property behind it.
    /// </summary>
    public abstract class PropertyBase
    {
        protected DependencyProperty m_Property;
    }
}
