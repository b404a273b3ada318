/*
 * Looks up named strings from the resource set embedded in this assembly, with one static property
 * per string. Every property passes its own name as the key, together with a shared culture, to
 * one ResourceManager that is built on first use. No string is cached, so each read performs a
 * fresh lookup. Assigning Culture changes the language of every later read across the whole
 * program, because the field is static; strings fetched before the change keep their old text.
 */
namespace SyriRen.Evrotec.PanTiltZoom {
    /// <summary>
    /// The debugger steps over these members instead of stopping inside them.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class PtzControlResources {
        
        /// <summary>
        /// Starts out null and is filled on the first read of ResourceManager; every string
        /// property goes through that getter rather than reading this field directly.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null means no override, in which case ResourceManager resolves each lookup against the
        /// current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All members are static, so an instance carries no state of its own.
        /// </summary>
        internal PtzControlResources() {
        }
        
        /// <summary>
        /// Hidden from IntelliSense unless advanced members are shown.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // There is no lock here, so two threads reading at the same moment may each build
                // a manager; the field keeps whichever assignment lands last, and both managers
                // read the same resources.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the manifest name of the embedded .resources file.
                    // If it does not match, GetString throws MissingManifestResourceException on
                    // the first lookup rather than here. Culture-specific satellite assemblies are
                    // located relative to this class's assembly.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyriRen.Evrotec.PanTiltZoom.PtzControlResources", typeof(PtzControlResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns only the override; it does not report the culture actually used when
                // this is null.
                return resourceCulture;
            }
            set {
                // Takes effect on the next property read; a value of null restores lookup by the
                // thread's UI culture.
                resourceCulture = value;
            }
        }
        
        internal static string PtzControls_PresetButtonAText {
            get {
                // GetString falls back from the specific culture to its parent and then to the
                // neutral resources. It returns null if none of them defines the key, so callers
                // that display the text should allow for a null value.
                return ResourceManager.GetString("PtzControls_PresetButtonAText", resourceCulture);
            }
        }
        
        internal static string PtzControls_PresetButtonBText {
            get {
                return ResourceManager.GetString("PtzControls_PresetButtonBText", resourceCulture);
            }
        }
        
        internal static string PtzControls_PresetButtonCText {
            get {
                return ResourceManager.GetString("PtzControls_PresetButtonCText", resourceCulture);
            }
        }
        
        internal static string PtzControls_PresetButtonDText {
            get {
                return ResourceManager.GetString("PtzControls_PresetButtonDText", resourceCulture);
            }
        }
        
        internal static string PtzControls_PresetButtonEText {
            get {
                return ResourceManager.GetString("PtzControls_PresetButtonEText", resourceCulture);
            }
        }
        
        internal static string PtzControls_PresetButtonSETText {
            get {
                return ResourceManager.GetString("PtzControls_PresetButtonSETText", resourceCulture);
            }
        }
        
        internal static string PtzNeedNewerFirmwareCaption {
            get {
                return ResourceManager.GetString("PtzNeedNewerFirmwareCaption", resourceCulture);
            }
        }
        
        internal static string PtzNeedNewerFirmwareMessage {
            get {
                return ResourceManager.GetString("PtzNeedNewerFirmwareMessage", resourceCulture);
            }
        }
        
        internal static string PtzPreviewNoCameraSelected {
            get {
                return ResourceManager.GetString("PtzPreviewNoCameraSelected", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is returned raw, so any placeholders it contains stay unfilled until a caller
        /// formats it.
        /// </summary>
        internal static string PtzToolTip_CameraButtonFormat {
            get {
                return ResourceManager.GetString("PtzToolTip_CameraButtonFormat", resourceCulture);
            }
        }
        
        /// <summary>
        /// This and the neighbouring CameraButton and PtzToolTip keys resolve independently; a
        /// culture that lacks one of them falls back for that key alone.
        /// </summary>
        internal static string PtzToolTip_CameraButtonOldFirmwareFormat {
            get {
                return ResourceManager.GetString("PtzToolTip_CameraButtonOldFirmwareFormat", resourceCulture);
            }
        }
        
        internal static string PtzToolTip_CameraButtonSelectedFormat {
            get {
                return ResourceManager.GetString("PtzToolTip_CameraButtonSelectedFormat", resourceCulture);
            }
        }
        
        internal static string PtzToolTip_EditAndPreview_NotActive {
            get {
                return ResourceManager.GetString("PtzToolTip_EditAndPreview_NotActive", resourceCulture);
            }
        }
        
        internal static string PtzToolTip_PlatinumIcon {
            get {
                return ResourceManager.GetString("PtzToolTip_PlatinumIcon", resourceCulture);
            }
        }
        
        internal static string PtzToolTip_PresetButton_NotSet {
            get {
                return ResourceManager.GetString("PtzToolTip_PresetButton_NotSet", resourceCulture);
            }
        }
        
        internal static string PtzToolTip_PresetButton_Set {
            get {
                return ResourceManager.GetString("PtzToolTip_PresetButton_Set", resourceCulture);
            }
        }
        
        internal static string PtzToolTip_PresetSetButton_Active {
            get {
                return ResourceManager.GetString("PtzToolTip_PresetSetButton_Active", resourceCulture);
            }
        }
        
        internal static string PtzToolTip_RepositionDownButton {
            get {
                return ResourceManager.GetString("PtzToolTip_RepositionDownButton", resourceCulture);
            }
        }
        
        internal static string PtzToolTip_RepositionLeftButton {
            get {
                return ResourceManager.GetString("PtzToolTip_RepositionLeftButton", resourceCulture);
            }
        }
        
        internal static string PtzToolTip_RepositionRightButton {
            get {
                return ResourceManager.GetString("PtzToolTip_RepositionRightButton", resourceCulture);
            }
        }
        
        internal static string PtzToolTip_RepositionUpButton {
            get {
                return ResourceManager.GetString("PtzToolTip_RepositionUpButton", resourceCulture);
            }
        }
        
        internal static string PtzToolTip_ZoomInButton {
            get {
                return ResourceManager.GetString("PtzToolTip_ZoomInButton", resourceCulture);
            }
        }
        
        internal static string PtzToolTip_ZoomOutButton {
            get {
                return ResourceManager.GetString("PtzToolTip_ZoomOutButton", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last key. Adding a string means adding both a resource entry and a property
        /// whose key literal matches that entry's name exactly, because lookup is by string and a
        /// mismatch yields null.
        /// </summary>
        internal static string PtzToolTip_ZoomRangeButtonFormat {
            get {
                return ResourceManager.GetString("PtzToolTip_ZoomRangeButtonFormat", resourceCulture);
            }
        }
    }
}
