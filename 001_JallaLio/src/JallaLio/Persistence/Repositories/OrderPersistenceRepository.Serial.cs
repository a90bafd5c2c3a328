using System;
using System.Data.Common;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories
{
    internal partial class OrderPersistenceRepository
    {
        /// <summary>
        /// One row of sp_OrderDetail_GetBySerial (GetAllDetailSerialAsync): the invoice line that holds the
        /// serial, its invoice type and date, read by the model's own names; a missing value stays default.
        /// </summary>
        private static OrderDetailSerialModel LoadOrderDetailSerial(DbDataReader dr) => new OrderDetailSerialModel
        {
            OrderDetailGuid = dr["OrderDetailGuid"] is Guid guid ? guid : Guid.Empty,
            OrderType = dr["OrderType"] is DBNull ? Document.NullFactor : (Document)Convert.ToInt16(dr["OrderType"]),
            OrderDate = dr["OrderDate"] is DateTime date ? date : default,
        };
    }
}
