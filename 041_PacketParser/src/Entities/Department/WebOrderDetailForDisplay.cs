using Newtonsoft.Json;
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace PacketParser.Entities.Department
{
    /// <summary>
    /// A row of an order as the received-orders window shows it: a copy of the order row with its
    /// place in the order (RowIndex, RowNumber from 1) and where the order came from. The
    /// department credentials are kept with it, as in WebOrderForDisplay.
    /// </summary>
    public class WebOrderDetailForDisplay : WebOrderDetail
    {
        private static readonly PropertyInfo[] CopiedProperties = typeof(WebOrderDetail)
            .GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
            .ToArray();

        private string DepUserNmae { get; set; } = "";
        private string DepPass { get; set; } = "";

        public short RowIndex { get; set; }
        public ENSource Source { get; set; }

        [JsonIgnore, XmlIgnore]
        public int RowNumber => RowIndex + 1;

        public WebOrderDetailForDisplay(WebOrderDetail item, string depUsername, string depPassword, ENSource source, short rowIndex)
        {
            try
            {
                DepUserNmae = depUsername;
                DepPass = depPassword;
                Source = source;
                RowIndex = rowIndex;
                if (item == null)
                    return;
                foreach (var property in CopiedProperties)
                    property.SetValue(this, property.GetValue(item));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
