/*
 * SQLite-net row keyed by Guid for a user access profile. It holds optional bank, customer, depot,
 * cashbox and visitor Guids, all-access flags and login settings, and keeps access data as text
 * because the object forms are not stored. It also stores a uniquely indexed SerializedData, an
 * indexed ServerStatus and delivery columns, and has a generic FromString that parses JSON and
 * logs any failure.
 */
using Newtonsoft.Json;
using PacketParser.Access;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;

namespace EntityCache.Entities.Accounting
{
    public class UserAcc : Serializable<IUserAcc>, IUserAcc, IDeliverableEntity
    {
        #region Base Region

        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid? BankGuid1 { get; set; }
        public Guid? BankGuid2 { get; set; }
        public Guid? BankGuid3 { get; set; }
        public Guid? BankGuid4 { get; set; }
        public Guid? CusGuid { get; set; }
        public Guid? DepotGuid { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public Guid? SandoghGuid { get; set; }
        public bool Status { get; set; }
        public bool AllVisitorAccess { get; set; }
        public bool AllSandoghsAccess { get; set; }
        public bool AllDepotsAccess { get; set; }
        public bool AllBanksAccess { get; set; }
        public Guid? VisitorGuid { get; set; }
        public short LoginAccess { get; set; }

        /// <summary>
        /// UserAccessStr starts as an empty string rather than null, so a new row never stores NULL
        /// here.
        /// </summary>
        public string UserAccessStr { get; set; } = "";

        /// <summary>
        /// UserAccess and UserTime have no columns; after a reload they are null unless other code
        /// fills them.
        /// </summary>
        [SQLite.Ignore]
        public AccessLevel UserAccess { get; set; }

        [SQLite.Ignore]
        public List<Tuple<DateTime, DateTime>> UserTime { get; set; }

        /// <summary>
        /// Settings also defaults to an empty string.
        /// </summary>
        public string Settings { get; set; } = "";
        public Guid? DefaultCusGroup { get; set; }

        #endregion

        public short Id { get; set; }

        /// <summary>
        /// The unique index makes an insert fail when another row already has the same
        /// SerializedData; SQLite still allows several NULL values.
        /// </summary>
        [SQLite.Indexed(Unique = true)]
        public string SerializedData { get; set; }
        /// <summary>
        /// Parses data as JSON into T inside a JaegerMonitor scope, and the using block disposes
        /// that scope on both return and throw.
        /// </summary>
        public T FromString<T>(string data)
        {
            using (new JaegerMonitor("FromString"))
            {
                try
                {
                    return PacketParser.Json.FromJson<T>(data);
                }
                catch (Exception ex)
                {
                    // Any parse error is logged first, then rethrown with throw; so the caller
                    // gets the original exception and stack trace.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Non-unique index, which speeds up queries that filter rows by ServerStatus.
        /// </summary>
        [SQLite.Indexed]
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
    }
}
