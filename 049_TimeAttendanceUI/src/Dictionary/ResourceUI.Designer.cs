namespace TimeAttendanceUI.Dictionary {
    /// <summary>
    ///   کلاس منبع تغییریافته، برای جستجو کردن رشته‌های محلی نگاشت شده، غیره استفاده کنید.
    /// </summary>
    // این کلاس به‌طور خودکار توسط کلاس StronglyTypedResourceBuilder
    // که از طریق ابزاری مانند ResGen یا Visual Studio تولید شده است، ایجاد شد.
    // برای اضافه کردن یا برداشتن عضو، فایل .ResX را ویرایش کنید و سپس ResGen
    // را با گزینه /str مجدداً اجرا کنید، یا پروژه VS خود را دوباره بسازید.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ResourceUI {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceUI() {
        }
        
        /// <summary>
        ///  بازگرداندن نمونه ResourceManager به‌کاررفته توسط این کلاس.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TimeAttendanceUI.Dictionary.ResourceUI", typeof(ResourceUI).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   بازگرداندن فرهنگ CurrentUICulture محلی جاری برای تمام
        ///   جستجوهای منابع با استفاده از این کلاس منبع تغییریافته بازنویسی می‌کند.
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
        ///   جستجوی منبع محلی‌شده‌ای برای Help circle shift.
        /// </summary>
        public static string HelpCircleShift {
            get {
                return ResourceManager.GetString("HelpCircleShift", resourceCulture);
            }
        }
        
        /// <summary>
        ///   جستجوی منبع محلی‌شده‌ای برای Help floating shift.
        /// </summary>
        public static string HelpFloatingShift {
            get {
                return ResourceManager.GetString("HelpFloatingShift", resourceCulture);
            }
        }
        
        /// <summary>
        ///   جستجوی منبع محلی‌شده‌ای برای Help normal shift.
        /// </summary>
        public static string HelpNormalShift {
            get {
                return ResourceManager.GetString("HelpNormalShift", resourceCulture);
            }
        }
        
        /// <summary>
        ///   جستجوی منبع محلی‌شده‌ای برای Help programming shift.
        /// </summary>
        public static string HelpProgrammingShift {
            get {
                return ResourceManager.GetString("HelpProgrammingShift", resourceCulture);
            }
        }
        
        /// <summary>
        ///   بازگرداندن یک پشتیبان از نوع Bitmap مطابق با PayamakUnknown محلی‌شده.
        /// </summary>
        public static System.Drawing.Bitmap PayamakUnknown {
            get {
                object obj = ResourceManager.GetObject("PayamakUnknown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
