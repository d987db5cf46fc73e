using System;
using System.Drawing;
using System.Linq.Expressions;
using System.Windows;

using SolvoMex.Net.Lglcd;

namespace SolvoMex.Shared.Windows
{
    public class Control : DependencyObject, IDisposable
    {
        #region "Properties"
        /// <summary>
        /// Volatile, so a read of Disposing on another thread sees the latest write.
        /// </summary>
        private volatile bool m_Disposing;
        /// <summary>
        /// Inherits lets child elements take this font, width and height unless they set their own.
        /// Width and height both start at 1.
        /// </summary>
        public static readonly Property<Font> FontProperty = new Property<ContentControl, Font>(
            (c => c.Font),
            new FrameworkPropertyMetadata(new Font("monospace", 12, System.Drawing.FontStyle.Bold), FrameworkPropertyMetadataOptions.Inherits)
        );
        public static readonly Property<int> WidthProperty = new Property<ContentControl, int>(
            (c => c.Width),
            new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.Inherits)
        );
        public static readonly Property<int> HeightProperty = new Property<ContentControl, int>(
            (c => c.Height),
            new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.Inherits)
        );
        #endregion
        #region "Accessors"
        public Font Font
        {
            get
            {
                return FontProperty[this];
            }
            set
            {
                // The old font is freed before the new one is stored, so the caller hands
                // ownership of the value to this control. Only a font set on this control is its
                // own: the shared default and a parent's font stay alive for the other controls, as
                // does the same instance assigned again.
                if (FontProperty.IsSetOn(this) && Font != null && Font != value)
                {
                    Font.Dispose();
                }
                FontProperty[this] = value;
            }
        }
        public int Width
        {
            get
            {
                return WidthProperty[this];
            }
            set
            {
                WidthProperty[this] = value;
            }
        }
        public int Height
        {
            get
            {
                return HeightProperty[this];
            }
            set
            {
                HeightProperty[this] = value;
            }
        }
        public virtual DeviceTypes DeviceType
        {
            get
            {
                return 0;
            }
        }
        public bool Disposing
        {
            get
            {
                return m_Disposing;
            }
            protected set
            {
                m_Disposing = value;
            }
        }
        #endregion
        #region "Dispose"
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set before the font is freed, so readers see Disposing while teardown
            // runs.
            Disposing = true;
            // Any failure while freeing the font is ignored, so Dispose always returns normally.
            // The finalizer frees nothing: the property may only be read on the control's own
            // thread, and the font finalizes itself.
            try
            {
                if (disposing && FontProperty.IsSetOn(this) && Font != null)
                {
                    Font.Dispose();
                }
            }
            catch
            {
            }
        }
        ~Control()
        {
            Dispose(false);
        }
        #endregion
    }
}
