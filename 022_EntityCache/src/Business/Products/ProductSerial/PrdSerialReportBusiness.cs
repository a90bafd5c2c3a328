/*
 * Holds one row of a product serial report: serial, warranty code, validity dates, product, depot
 * and technical fields, plus selection and presence flags. Read-only properties derive display
 * values on each read: the two dates are passed through PacketParser.Calendar.MiladiToCalture, a
 * status text comes from IsMojod, and an information image comes from ImageResourceManager.
 */
using EntityCache.Utilities;
using PacketParser.Entities;
using System;

namespace EntityCache.Business.Products.ProductSerial
{
    public class PrdSerialReportBusiness
    {
        public Guid Guid { get; set; }
        public bool Status { get; set; }
        public Guid ProductGuid { get; set; }
        public string Serial { get; set; }
        public string GarrantyCode { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string ProductName { get; set; }
        public long ProductCode { get; set; }
        /// <summary>
        /// Recomputed on every read; the nullable StartDate goes to the converter as is, so how a
        /// missing date shows is up to that call.
        /// </summary>
        public string StartDateSh
        {
            get
            {
                return PacketParser.Calendar.MiladiToCalture(StartDate);
            }
        }
        public string EndDateSh
        {
            get
            {
                return PacketParser.Calendar.MiladiToCalture(EndDate);
            }
        }

        public bool IsChecked { get; set; }
        public bool IsMojod { get; set; }

        /// <summary>
        /// Depends only on IsMojod, not on Status: false gives the first string, true the second.
        /// </summary>
        public string StatusForDisplay
        {
            get
            {
                if (!IsMojod)
                {
                    return "ناموجود";
                }

                return "موجود";
            }
        }

        public ServerStatusForClient ServerStatus { get; set; }

        public string TechnicalInfo1 { get; set; }
        public string TechnicalInfo2 { get; set; }
        public string TechnicalInfo3 { get; set; }
        public Guid? DepotGuid { get; set; }
        public string DepotName { get; set; }

        /// <summary>
        /// Returns ImageResourceManager.Information whatever the row's own fields hold.
        /// </summary>
        public byte[] TechnicalInfoImage
        {
            get
            {
                return ImageResourceManager.Information;
            }
        }
    }
}
