using System.Linq;
using System.Reflection;

namespace AccountingUi.Classes
{
    /// <summary>
    /// The yes/no switches (bool properties) of one settings object, seen as a group: CkeckAll is
    /// true when every switch is on, false when every switch is off, and null when they differ;
    /// setting it to true or false turns every switch on or off (null changes nothing).
    /// </summary>
    public class PropertyInfoClass
    {
        private readonly object _source;

        public PropertyInfoClass(object source)
        {
            _source = source;
        }

        private PropertyInfo[] Switches =>
            _source?.GetType().GetProperties()
                .Where(p => p.PropertyType == typeof(bool) && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                .ToArray() ?? new PropertyInfo[0];

        public bool? CkeckAll
        {
            get
            {
                var values = Switches.Select(p => (bool)p.GetValue(_source)).Distinct().ToList();
                return values.Count == 1 ? values[0] : (bool?)null;
            }
            set
            {
                if (value == null) return;
                foreach (var p in Switches)
                    p.SetValue(_source, value.Value);
            }
        }
    }
}
