/*
 * Builds a list of selectable groups from the properties of a clsTransferEntitiesConfig, using
 * each property's PersianName attribute as its display text. A group's check state is read from
 * and written to a PropertyInfoClass that wraps the property's value.
 */
using AccountingUi.Classes;
using AccountingUi.TransferMali.Classes.Configs;
using Serilog;
using System;
using System.Collections.Generic;

namespace AccountingUi.TransferMali.Classes
{
    public class clsTransferEntitiesGroupConfig
    {
        public string Name { get; set; }
        public string PersianName { get; set; }
        PropertyInfoClass _info = null;
        object _cls = null;

        public PropertyInfoClass Info
        {
            get
            {
                // The wrapper is created on first access and reused afterwards, so Checked always
                // acts on the same instance.
                return _info ?? (_info = new PropertyInfoClass(_cls));
            }
        }
        public bool? Checked { get => Info.CkeckAll; set => Info.CkeckAll = value; }

        public clsTransferEntitiesGroupConfig(string name, string persianname, object cls)
        {
            Name = name;
            _cls = cls;
            PersianName = persianname;
        }

        /// <summary>
        /// Properties without a PersianName attribute are skipped. If reflection or a getter
        /// throws, the error is logged and null is returned rather than a partial list.
        /// </summary>
        public static List<clsTransferEntitiesGroupConfig> ListInfo(clsTransferEntitiesConfig config)
        {
            try
            {
                var list = new List<clsTransferEntitiesGroupConfig>();

                var strArr = config.GetType().GetProperties();
                foreach (var strCol in strArr)
                {
                    foreach (var strau in strCol.GetCustomAttributes(true))
                    {
                        if (strau is PacketParser.PersianNameAttribute.PersianName persianName)
                        {
                            list.Add(new clsTransferEntitiesGroupConfig(strCol.Name, persianName.Text, strCol.GetValue(config)));
                            // Only the first PersianName attribute on a property is used, so each
                            // property yields at most one group.
                            break;
                        }
                    }
                }

                return list;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                return null;
            }
        }
    }
}
