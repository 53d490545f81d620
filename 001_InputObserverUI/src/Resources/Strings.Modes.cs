/*
 * Adds two mode-switch labels to Strings, each looked up by its resource key in the current UI
 * culture; a missing entry yields an empty string.
 */
namespace Input.Observer.UI.Resources {
    public static partial class Strings {
        
        public static string SimpleMode {
            get {
                return ResourceManager.GetString("ModeSwitchSimpleLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
        
        public static string AdvancedMode {
            get {
                return ResourceManager.GetString("ModeSwitchAdvancedLabel", global::System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
            }
        }
    }
}
