namespace Tele.Properties {
    /// <summary>
    ///   منبع محصور کامل کلاس برای جستجوی رشته‌های محلی سازی شده و غیره.
    /// </summary>
    // این کلاس به‌صورت خودکار توسط کلاس StronglyTypedResourceBuilder
    // که از طریق ابزاری مانند ResGen یا Visual Studio تولید شده است، ایجاد شده است.
    // برای وارد کردن مجدد فایل .ResX بدون ایجاد مجدد یا اصلاح کلاسی، ResGen را با گزینه /str اجرا کنید
    // یا پروژه VS خود را دوباره بسازید.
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
        ///   بازگرداندن نمونه ResourceManager کش شده استفاده شده توسط این کلاس.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Tele.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   بازگرداندن فرهنگ CurrentUICulture برای رشته‌های محلی سازی شده.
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
    }
}
