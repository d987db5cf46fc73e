namespace SolvoMex.Audio.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SolvoMex.Audio.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap BWAudio_emptybar {
            get {
                object obj = ResourceManager.GetObject("BWAudio_emptybar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap BWAudio_muted {
            get {
                object obj = ResourceManager.GetObject("BWAudio_muted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap BWAudio_notmuted {
            get {
                object obj = ResourceManager.GetObject("BWAudio_notmuted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon LCDMedia {
            get {
                object obj = ResourceManager.GetObject("LCDMedia", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap LCDMedia_Background {
            get {
                object obj = ResourceManager.GetObject("LCDMedia_Background", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LCDMedia_bar_left {
            get {
                object obj = ResourceManager.GetObject("LCDMedia_bar_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LCDMedia_bar_mid {
            get {
                object obj = ResourceManager.GetObject("LCDMedia_bar_mid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LCDMedia_bar_right {
            get {
                object obj = ResourceManager.GetObject("LCDMedia_bar_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LCDMedia_barempty_PNG {
            get {
                object obj = ResourceManager.GetObject("LCDMedia_barempty_PNG", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LCDMedia_gradient_volume {
            get {
                object obj = ResourceManager.GetObject("LCDMedia_gradient_volume", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LCDMedia_headericon {
            get {
                object obj = ResourceManager.GetObject("LCDMedia_headericon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LCDMedia_mute {
            get {
                object obj = ResourceManager.GetObject("LCDMedia_mute", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LCDMedia_nomute {
            get {
                object obj = ResourceManager.GetObject("LCDMedia_nomute", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
    }
}
