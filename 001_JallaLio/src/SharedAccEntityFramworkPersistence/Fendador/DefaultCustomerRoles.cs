/*
 * Builds the default customer roles for a context. ListDefaultData calls SetDef once per role with
 * a translated name and a fixed Guid from ParentDefaults.CustomerRole, so the same six keys come
 * back on every call. Each role is marked EntityChangeSt.New and given the Sell1 price level.
 * Errors are logged through WebErrorLog and returned as null instead of being thrown.
 */
using System;
using System.Collections.Generic;
using EntityCache.Business.Customers;
using PacketParser;
using PacketParser.DefaultsCoding;

namespace SharedAccEntityFramworkPersistence.Fendador
{
    public class DefaultCustomerRoles
    {
        #region Add Objects

        /// <summary>
        /// Creates one role object bound to contextGuid. WordPressName copies the display name,
        /// Description is empty and MetaData is null. If anything throws, the exception is logged
        /// and null is returned.
        /// </summary>
        private static CustomerRoleBusiness SetDef(string contextGuid, string name, Guid guid)
        {
            try
            {
                var business = new CustomerRoleBusiness(contextGuid)
                {
                    Name = name,
                    Guid = guid,
                    Modified = DateTime.Now,
                    Status = true
                };

                business.ChangeStatus = PacketParser.Entities.EntityChangeSt.New;
                business.ContextGuid = contextGuid;
                business.Description = "";
                business.MetaData = null;
                business.WordPressName = name;
                business.PriceTypeGuid = ParentDefaults.PriceLevel.Sell1;

                return business;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }
        #endregion

        public static List<CustomerRoleBusiness> ListDefaultData(string contextGuid)
        {
            try
            {
                #region Roles
                var list = new List<CustomerRoleBusiness>();
                // SetDef results are added without filtering, so a role that failed leaves a null
                // entry. The order is Editor, Author, Contributor, Subscriber, Customer,
                // Administrator.
                list.Add(SetDef(contextGuid, Utilities.GetTranslate("[ویراستار]"), ParentDefaults.CustomerRole.Editor));
                list.Add(SetDef(contextGuid, Utilities.GetTranslate("[نویسنده]"), ParentDefaults.CustomerRole.Author));
                list.Add(SetDef(contextGuid, Utilities.GetTranslate("[مشارکت کننده]"), ParentDefaults.CustomerRole.Contributor));
                list.Add(SetDef(contextGuid, Utilities.GetTranslate("[مشترک]"), ParentDefaults.CustomerRole.Subscriber));
                list.Add(SetDef(contextGuid, Utilities.GetTranslate("[مشتری]"), ParentDefaults.CustomerRole.Customer));
                list.Add(SetDef(contextGuid, Utilities.GetTranslate("[مدیریت]"), ParentDefaults.CustomerRole.Administrator));



                #endregion
                return list;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                // On failure the caller receives null, not an empty list.
                return null;
            }
        }
    }
}
