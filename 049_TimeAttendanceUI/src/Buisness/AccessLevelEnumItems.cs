using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PacketParser.Attendance.Access;
using static PacketParser.PersianNameAttribute;

namespace TimeAttendanceUI
{
    /// <summary>
    /// The three states of a group's tick in the access-level window: all of its switches on, all off, or some of each.
    /// </summary>
    public enum CheckBoxGridviewEnumType
    {
        Unchecked,
        Checked,
        Indeterminate
    }
}

namespace TimeAttendanceUI.Buisness
{
    /// <summary>
    /// One group of a user's access level (a property of AccessLevelClass such as Users or Taradod), one row of the
    /// access-level window's group grid. Checked is the group's tick, read from its switches and written to all of them.
    /// </summary>
    public class AccessLevelEnumItems
    {
        public AccessLevelEnumItems(string name, string persianName, object group)
        {
            Name = name;
            PersianName = persianName;
            Info = new GroupInfo(group);
        }

        public string Name { get; }
        public string PersianName { get; }
        public GroupInfo Info { get; }

        public CheckBoxGridviewEnumType Checked
        {
            get
            {
                var values = Info.ListInfo.Select(p => p.Checked).Distinct().ToList();
                if (values.Count == 0 || values.SequenceEqual(new[] { false })) return CheckBoxGridviewEnumType.Unchecked;
                return values.Count == 1 ? CheckBoxGridviewEnumType.Checked : CheckBoxGridviewEnumType.Indeterminate;
            }
            set
            {
                if (value == CheckBoxGridviewEnumType.Indeterminate) return;
                foreach (var item in Info.ListInfo)
                    item.Checked = value == CheckBoxGridviewEnumType.Checked;
            }
        }

        /// <summary>The groups of an access level, in the order of its properties, each named by its PersianName.</summary>
        public static List<AccessLevelEnumItems> ListInfo(AccessLevelClass access)
        {
            return access.GetType().GetProperties()
                .Where(p => p.GetCustomAttribute<PersianName>() != null)
                .Select(p => new AccessLevelEnumItems(p.Name, p.GetCustomAttribute<PersianName>().Text, p.GetValue(access)))
                .ToList();
        }

        /// <summary>The switches of one group.</summary>
        public class GroupInfo
        {
            public GroupInfo(object group)
            {
                ListInfo = group.GetType().GetProperties()
                    .Where(p => p.PropertyType == typeof(bool) && p.CanWrite)
                    .Select(p => new PropertyInfoClass(group, p))
                    .ToList();
            }

            public List<PropertyInfoClass> ListInfo { get; }
        }
    }

    /// <summary>One switch of an access-level group (a bool property such as Users.UsersInsert), one row of the detail grid.</summary>
    public class PropertyInfoClass
    {
        private readonly object _group;
        private readonly PropertyInfo _property;

        public PropertyInfoClass(object group, PropertyInfo property)
        {
            _group = group;
            _property = property;
        }

        public string Name => _property.Name;
        public string PersianName => _property.GetCustomAttribute<PersianName>()?.Text ?? _property.Name;

        public bool Checked
        {
            get => (bool)_property.GetValue(_group);
            set => _property.SetValue(_group, value);
        }
    }
}
