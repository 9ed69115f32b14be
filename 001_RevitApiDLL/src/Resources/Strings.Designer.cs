namespace RevitApiDLL.Resources {
    /// <summary>
    ///   Represents a strongly typed resource class for looking up localized strings, etc.
    /// </summary>
    // Az jelen osztályt az osztályképzõ eszköz, pl. a ResGen vagy a Visual Studio hozta létre automatikusan.
    // A módosításához szerkessze a .ResX fájlt, majd futtassa újra az osztályképzõ eszközt (ResGen
    // vagy Visual Studio) anélkül, hogy hozzáadná vagy eltávolítaná kézzel ezt az osztályt.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RevitApiDLL.Resources.strings", typeof(strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click in the separation point. If you want to use the large stucture&apos;s axis then choose the dialog to use it..
        /// </summary>
        public static string CENTERPICK1 {
            get {
                return ResourceManager.GetString("CENTERPICK1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The center has been moved! Do you want to separate the reinforcement?.
        /// </summary>
        public static string CENTERPICK2 {
            get {
                return ResourceManager.GetString("CENTERPICK2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///There are couplers applied to structure, Are you sure you want to continue?.
        /// </summary>
        public static string ContinueWithCouplers {
            get {
                return ResourceManager.GetString("ContinueWithCouplers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///The rule&apos;s parameters still have got default attributes, Are you sure you want to continue?.
        /// </summary>
        public static string ContinueWithDefaultRules {
            get {
                return ResourceManager.GetString("ContinueWithDefaultRules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy parameters from selected style.
        /// </summary>
        public static string copy1 {
            get {
                return ResourceManager.GetString("copy1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create structural framing and place imported rebars into it.
        /// </summary>
        public static string createFraming {
            get {
                return ResourceManager.GetString("createFraming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This version only support rectangular frames..
        /// </summary>
        public static string createFramingNotSupported {
            get {
                return ResourceManager.GetString("createFramingNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create beam &amp; brace (may take some time).
        /// </summary>
        public static string CreateRealStructFramings {
            get {
                return ResourceManager.GetString("CreateRealStructFramings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cross sectional rotation.
        /// </summary>
        public static string crossSectionalRot {
            get {
                return ResourceManager.GetString("crossSectionalRot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default support parameters.
        /// </summary>
        public static string DefSupportParams {
            get {
                return ResourceManager.GetString("DefSupportParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit error message.
        /// </summary>
        public static string editMessage {
            get {
                return ResourceManager.GetString("editMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to all files (*.png)|*.png.
        /// </summary>
        public static string filter {
            get {
                return ResourceManager.GetString("filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to REX Import.
        /// </summary>
        public static string ImageCaption {
            get {
                return ResourceManager.GetString("ImageCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear support - extension [m].
        /// </summary>
        public static string LinSupExt {
            get {
                return ResourceManager.GetString("LinSupExt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear support - height [m].
        /// </summary>
        public static string LinSupHeight {
            get {
                return ResourceManager.GetString("LinSupHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear support - width [m].
        /// </summary>
        public static string LinSupWidth {
            get {
                return ResourceManager.GetString("LinSupWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ERROR due to not enough assigned storage space!.
        /// </summary>
        public static string memoryException {
            get {
                return ResourceManager.GetString("memoryException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more face(s) need to be changed. Do you want to continue?.
        /// </summary>
        public static string MESSAGE3 {
            get {
                return ResourceManager.GetString("MESSAGE3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The main reinforcement direction is found for X, but not for Y. Do you want to continue? .
        /// </summary>
        public static string Message4 {
            get {
                return ResourceManager.GetString("Message4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing &apos;rebar.Filename&apos; property.\nOpen and inspect the rule file with any text editor and fix the property.\nSee &apos;RebarHandlerRuleLibrary_4.0.rule&apos; structure for details..
        /// </summary>
        public static string MissingRuleSettingsFilename {
            get {
                return ResourceManager.GetString("MissingRuleSettingsFilename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to After clicking OK {0} will restart..
        /// </summary>
        public static string MSG_LANG_RESTART {
            get {
                return ResourceManager.GetString("MSG_LANG_RESTART", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to REX Import - Error message.
        /// </summary>
        public static string NAME_IMPORT_REX_REBAR {
            get {
                return ResourceManager.GetString("NAME_IMPORT_REX_REBAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nodal support - height [m].
        /// </summary>
        public static string NodalSupHeight {
            get {
                return ResourceManager.GetString("NodalSupHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nodal support - width [m].
        /// </summary>
        public static string NodalSupWidth {
            get {
                return ResourceManager.GetString("NodalSupWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to if you have any questions or need assistance, then please reach out to the support.
        /// </summary>
        public static string PROD_SUPPORT_EMAIL_MAIL {
            get {
                return ResourceManager.GetString("PROD_SUPPORT_EMAIL_MAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The template is locked or read-only, so the procedure cannot be applied.
        /// </summary>
        public static string ProjectReadOnly {
            get {
                return ResourceManager.GetString("ProjectReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outer.
        /// </summary>
        public static string rebarType1 {
            get {
                return ResourceManager.GetString("rebarType1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inner.
        /// </summary>
        public static string rebarType2 {
            get {
                return ResourceManager.GetString("rebarType2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slab tetrisation models are not supported in Create framing mode!.
        /// </summary>
        public static string SlabTetrisationNotSupported {
            get {
                return ResourceManager.GetString("SlabTetrisationNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn off.
        /// </summary>
        public static string turn_off {
            get {
                return ResourceManager.GetString("turn_off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ERROR! Unable to read saved model!.
        /// </summary>
        public static string UNABLE_TO_READ_MODEL {
            get {
                return ResourceManager.GetString("UNABLE_TO_READ_MODEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No rebar shape parameter is set in the preference file.
        /// </summary>
        public static string useDefaultRebarType {
            get {
                return ResourceManager.GetString("useDefaultRebarType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All rules in the project file are forbidden, but the selectedrule is not.
        /// </summary>
        public static string useDefaultRebarType2 {
            get {
                return ResourceManager.GetString("useDefaultRebarType2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected model is valid, but it&apos;s not using this floor! Do you want to continue?.
        /// </summary>
        public static string VALIDMESSAGE {
            get {
                return ResourceManager.GetString("VALIDMESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to use existing.
        /// </summary>
        public static string use_exists {
            get {
                return ResourceManager.GetString("use_exists", resourceCulture);
            }
        }
    }
}
