/*
 * Tracks the last time each department was marked modified, and gates WebUser lists by connection
 * type.
 */
using Server.Core;
using Server.Core.Utility;
using PacketParser;
using PacketParser.Entities;
using Server.Core.Credential;
using Server.Core.Connection;
using Server.Core.Exceptions.NotAccept;
using Server.Core.Exceptions.SecurityException;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Server.Core.ORM;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace ServerHub.Dal
{
    public class ClsUser:IEntity<WebUser>
    {

        /// <summary>
        /// Keyed by department id; shared by all instances.
        /// </summary>
        static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        
        public static void UpdateDictionary(short DepId)
        {
            // Remove then add, so an existing entry's time is replaced with now.
            dic_isModifiedDepartmentData.TryRemove(DepId, out var _);
            dic_isModifiedDepartmentData.TryAdd(DepId, System.DateTime.Now);
        }
        
        public async Task<IEnumerable<WebUser>> ApplyAccessAsync(IEnumerable<WebUser> lst, IClsConnectionData connection)
        {
          // Non-accounting-family connections get null rather than an empty list; others get the
          // input list as is.
          if(!(connection.IsAccountingFamily))   return null ;
          return lst;
        }
    }
}
