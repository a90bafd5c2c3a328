/*
 * Builds the group choices for conflict holders: a translated placeholder entry first, then one
 * entry per distinct GroupName in the data, and any exception is logged and rethrown.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AccountingUi.Moghayerat.Manager
{
    public class ConflictHolderGroup
    {
        public string Name { get; private set; }

        public static List<ConflictHolderGroup> GetAll(IEnumerable<ConflictHolder> data)
        {
            try
            {

                List<ConflictHolderGroup> list = new List<ConflictHolderGroup> {
                    new ConflictHolderGroup{ Name = Utilities.GetTranslate("< کلیه گروه ها >")}
                };

                // With null or empty data, only the placeholder entry is returned.
                if (data == null || !data.Any())
                    return list;
                
                // GroupBy keeps first-seen order, so names A, B, A give A then B.
                var groups = data.GroupBy(q => q.GroupName).ToList();

                if (groups == null || !groups.Any())
                    return list;

                var conflicGroups = groups.Select(q => new ConflictHolderGroup { Name = q.Key }).ToList();

                list.AddRange(conflicGroups);
                return list;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
            
        }
    }
}
