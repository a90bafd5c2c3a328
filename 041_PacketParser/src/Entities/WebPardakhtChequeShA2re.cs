/*
 * Plain data record for a paid cheque: its own GUID and modification time, the tafsil, moein and
 * user GUIDs it points to, PardakhtDate and the Is_Enteghali flag.
 */
using Entities.Interfaces.Accounting.Cheque.Pardakhtcheque;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    public class WebPardakhtChequeShA2re :
        IPardakhtChequeSHA2re
    {
        public System.Guid Guid
        {
            get;
            set;
        }

        public System.DateTime Modified
        {
            get;
            set;
        }

        public System.Guid TafsilGuid
        {
            get;
            set;
        }

        public System.Guid MoeinGuid
        {
            get;
            set;
        }

        public System.Guid UserGuid
        {
            get;
            set;
        }

        public System.DateTime PardakhtDate
        {
            get;
            set;
        }

        public bool Is_Enteghali
        {
            get;
            set;
        }

        /// <summary>
        /// Status starts true because of the initializer; the DefaultValue attribute only publishes
        /// that default to serializers and components that read it.
        /// </summary>
        [DefaultValue(true)]
        public bool Status
        {
            get;
            set;
        } = true;
    }
}
