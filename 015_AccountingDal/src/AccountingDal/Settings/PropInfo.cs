using System.Linq;
using System.Reflection;

namespace AccountingDal.Settings
{
    /// <summary>
    /// The tick state of all the switches (public bool properties) of one object, such as a group of
    /// an AccessLevel: written from ClassInfo, which shows one such group per row.
    /// </summary>
    public class PropInfo
    {
        private readonly object _obj;

        public PropInfo(object obj)
        {
            _obj = obj;
        }

        private PropertyInfo[] Switches => _obj?.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.PropertyType == typeof(bool) && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
            .ToArray() ?? new PropertyInfo[0];

        /// <summary>
        /// true when every switch is on, false when every switch is off (or there is none), null when
        /// they differ. Setting true or false turns every switch on or off; null changes nothing.
        /// </summary>
        public bool? CkeckAll
        {
            get
            {
                var values = Switches.Select(p => (bool)p.GetValue(_obj)).Distinct().ToList();
                if (values.Count == 0) return false;
                if (values.Count == 1) return values[0];
                return null;
            }
            set
            {
                if (value == null) return;
                foreach (var p in Switches)
                    p.SetValue(_obj, value.Value);
            }
        }
    }
}
