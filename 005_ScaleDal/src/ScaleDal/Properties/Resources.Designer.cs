namespace ScaleDal.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ScaleDal.Properties.Resources", typeof(Resources).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string DibalOnlineSalesSoftwareSqlScript {
            get {
                return ResourceManager.GetString("DibalOnlineSalesSoftwareSqlScript", resourceCulture);
            }
        }
        
        internal static string DibalObdaTixSqlScript {
            get {
                return ResourceManager.GetString("DibalObdaTixSqlScript", resourceCulture);
            }
        }
        
        internal static string FendadorAfterSuccess {
            get {
                return ResourceManager.GetString("FendadorAfterSuccess", resourceCulture);
            }
        }
        
        internal static string FendadorFunctions {
            get {
                return ResourceManager.GetString("FendadorFunctions", resourceCulture);
            }
        }
        
        internal static string FendadorStoredProcedures {
            get {
                return ResourceManager.GetString("FendadorStoredProcedures", resourceCulture);
            }
        }
        
        internal static string FendadorTables {
            get {
                return ResourceManager.GetString("FendadorTables", resourceCulture);
            }
        }
        
        internal static string FendadorViews {
            get {
                return ResourceManager.GetString("FendadorViews", resourceCulture);
            }
        }
        
        internal static string Radin_Label_Printer_Scripts {
            get {
                return ResourceManager.GetString("Radin_Label_Printer_Scripts", resourceCulture);
            }
        }
        
        internal static string RadinScripts {
            get {
                return ResourceManager.GetString("RadinScripts", resourceCulture);
            }
        }
        
        internal static string SadrStoredProcedure {
            get {
                return ResourceManager.GetString("SadrStoredProcedure", resourceCulture);
            }
        }
        
        internal static string SadrTables {
            get {
                return ResourceManager.GetString("SadrTables", resourceCulture);
            }
        }
    }
}
