/*
 * Builds the six default customer roles for one context, pairing each Persian role name with a
 * fixed Guid from ParentDefaults.CustomerRole. ListDefaultData rebuilds a static list on each call
 * through SetDef, so every call returns the same six Guids for any contextGuid, each marked
 * EntityChangeSt.AddWithReplaceID with the wholesale price type.
 */
namespace SharedAccEntityFramworkPersistence.Fendador
{
    using System;
    using System.Collections.Generic;
    using EntityCache.Business.Customers;
    using PacketParser.DefaultsCoding;
    using PacketParser.Entities;
    using Serilog;

    public class DefaultCustomerRoles
    {
        /// <summary>
        /// Reassigned on every ListDefaultData call, so it holds only the result of the latest
        /// call; lists returned earlier are separate objects.
        /// </summary>
        private static List<CustomerRoleBusiness> list = new List<CustomerRoleBusiness>();

        /// <summary>
        /// Builds one role with the name also copied to WordPressName, an empty Description and
        /// null MetaData; if construction throws, it logs and returns null.
        /// </summary>
        private static CustomerRoleBusiness SetDef(string contextGuid, string name, Guid guid)
        {
            try
            {
                return new CustomerRoleBusiness(contextGuid)
                {
                    Name = name,
                    Guid = guid,
                    Modified = DateTime.Now,
                    Status = true,
                    ChangeStatus = EntityChangeSt.AddWithReplaceID,
                    ContextGuid = contextGuid,
                    Description = "",
                    MetaData = null,
                    PriceType = EnPriceType.Wholesale_1,
                    WordPressName = name,

                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        public static List<CustomerRoleBusiness> ListDefaultData(string contextGuid)
        {
            try
            {
                // Starts a new list so roles from an earlier call are not appended to again.
                list = new List<CustomerRoleBusiness>();

                // A null from a failing SetDef is added as is, so callers can see null entries
                // among the six.
                list.Add(SetDef(contextGuid, "ویراستار", ParentDefaults.CustomerRole.Editor));
                list.Add(SetDef(contextGuid, "نویسنده", ParentDefaults.CustomerRole.Author));
                list.Add(SetDef(contextGuid, "مشارکت کننده", ParentDefaults.CustomerRole.Contributor));
                list.Add(SetDef(contextGuid, "مشترک", ParentDefaults.CustomerRole.Subscriber));
                list.Add(SetDef(contextGuid, "مشتری", ParentDefaults.CustomerRole.Customer));
                list.Add(SetDef(contextGuid, "مدیریت", ParentDefaults.CustomerRole.Administrator));

                return list;
            }
            catch (Exception ex)
            {
                // On failure the caller gets null, not an empty list.
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
