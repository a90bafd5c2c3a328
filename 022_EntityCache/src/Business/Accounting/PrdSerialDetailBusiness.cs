/*
 * Serializable record that links a serial entry to master and detail rows by Guid, with its
 * document type, direction flag, ordinal, date and depot. It tracks its own disposal flag
 * alongside the base class flag.
 */
using System;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;

namespace EntityCache.Business.Accounting
{
    public class PrdSerialDetailBusiness: Serializable<PrdSerialDetailBusiness>,
        IPrdSerialDetail, IHasContext
    {
        private bool _isDisposed;

        /// <summary>
        /// Only the context guid is set here, and every other property keeps its default until it
        /// is assigned.
        /// </summary>
        public PrdSerialDetailBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }

        public Guid DetailGuid { get; set; }
        public Document AsType { get; set; }
        public bool IsVorod { get; set; }
        public DateTime Modified { get; set; }

        /// <summary>
        /// Always reports true.
        /// </summary>
        public bool Status => true;

        public string ContextGuid { get; set; }

        /// <summary>
        /// Disposal state is left out of XML and JSON output, so it is not persisted with the
        /// record.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public short Ordinal { get; set; }
        public DateTime? SanadDate { get; set; }
        public Guid? DepotGuid { get; set; }

        public override void Dispose(bool disposing)
        {
            try
            {
                // Repeated calls return here, so base.Dispose runs only on the first call, and any
                // error in it is logged and then rethrown.
                if (_isDisposed) return;

                _isDisposed = true;
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }


    }
}
