/*
 * Turns the root transfer config into a list of labelled groups by reflection, one for each
 * property that carries a PersianName attribute. Each entry keeps that property's current value
 * and builds a PropertyInfoClass over it the first time Info is read. Its Checked reads and writes
 * Info.CkeckAll.
 */
using AccountingUi.AccessUser;
using Serilog;
using System;
using System.Collections.Generic;
using System.Reflection;
using PacketParser.PersianNameAttribute;
using AccountingUi.TransferMali.Classes.Configs;

namespace AccountingUi.TransferMali.Classes
{
    public class clsTransferEntitiesGroupConfig
    {
        public string Name { get; set; }
        public string PersianName { get; set; }
        object _cls;
        PropertyInfoClass _info;

        /// <summary>
        /// Created lazily and then reused, so every Checked call after the first goes to the same
        /// PropertyInfoClass.
        /// </summary>
        public PropertyInfoClass Info => _info ?? (_info = new PropertyInfoClass(_cls));
        public bool? Checked
        {
            get => Info.CkeckAll;
            set => Info.CkeckAll = value;
        }
        public clsTransferEntitiesGroupConfig(string name, string persianname, object cls)
        {
            Name = name;
            _cls = cls;
            PersianName = persianname;
        }
        /// <summary>
        /// Properties without a PersianName attribute are skipped. If any reflection call throws,
        /// the error is logged and null is returned instead of a partial list.
        /// </summary>
        public static List<clsTransferEntitiesGroupConfig> ListInfo(clsTransferEntitiesConfig config)
        {
            try
            {
                List<clsTransferEntitiesGroupConfig> result = new List<clsTransferEntitiesGroupConfig>();
                foreach (var item in config.GetType().GetProperties())
                {
                    foreach (var cstmAttr in item.GetCustomAttributes(true))
                    {
                        if (cstmAttr is PersianName persianName)
                        {
                            result.Add(new clsTransferEntitiesGroupConfig(item.Name, persianName.Text, item.GetValue(config)));
                            // Stops after the first PersianName attribute, so a property adds at
                            // most one entry.
                            break;
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
