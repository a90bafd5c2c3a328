/*
 * Wraps an object with an optional name and exposes a checked state through a lazily created
 * PropInfo. ListInfo turns each public property of an AccessLevel instance into one ClassInfo
 * named after that property and wrapping its value.
 */
using PacketParser.Access;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace AccountingDal.Settings
{
    public class ClassInfo
    {
        public string Name { get; set; }
        private object _cls { get; set; }
        private PropertyInfo _propInfo;
        public ClassInfo(object cls)
        {
            _cls = cls;
        }

        public ClassInfo(string name, object cls)
        {
            Name = name;
            _cls = cls;            
        }

        private PropInfo _info = null;
        public PropInfo info
        {
            get
            {
                // The PropInfo is built from the wrapped object on first access and reused after
                // that; Checked reads and writes through it.
                return _info ?? (_info = new PropInfo(_cls));
            }
        }

        public bool? Checked
        {
            get
            {
                return info.CkeckAll;
            }

            set
            {
                info.CkeckAll = value;
            }
        }

        public static List<ClassInfo> ListInfo(AccessLevel access)
        {
            var lst = new List<ClassInfo>();
            try
            {
                PropertyInfo[] properties = access.GetType().GetProperties();
                foreach (PropertyInfo p in properties)
                {
                    lst.Add(new ClassInfo(p.Name, p.GetValue(access)));
                }
            }
            catch (Exception exc)
            {
                // Items collected before an exception are still returned in the list.
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
            return lst;
        }
    }
}
