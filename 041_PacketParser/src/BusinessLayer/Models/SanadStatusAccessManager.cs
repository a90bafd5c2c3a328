/*
 * Reconciles a stored list of per-status access entries with the status rows that currently exist.
 * The constructor passes both lists to Calculate. Calculate appends an entry for each status Id
 * that is not yet in the list and fills blank names from the matching status. The result is left
 * in ListAccess. Errors are logged, not thrown.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PacketParser.BusinessLayer.Models
{
    public class SanadStatusAccessManager<T> where T :  BaseSanadStatusAccess, new()
    {
        public List<T> ListAccess { get; private set; }
        public SanadStatusAccessManager(List<T> listAccess, IEnumerable<ISanadStatusReport> existSanadSttausList)
        {
            try
            {
                Calculate(listAccess, existSanadSttausList);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void Calculate(List<T> listAccess, IEnumerable<ISanadStatusReport> existSanadSttausList)
        {
            try
            {
                // With a null or empty status list the method returns early. The finally block
                // still runs, so ListAccess becomes the input list unchanged, and that list may be
                // null.
                if (existSanadSttausList == null) return;
                if (!existSanadSttausList.Any()) return;
                if (listAccess == null)
                    listAccess = new List<T>();

                //اگر گزینه جدیدی در جدول دیتابیس وجود داشت باید به لیست استفاده کنندگان اضافه شود
                IEnumerable<ISanadStatusReport> notIncludedInListAccess = existSanadSttausList.Where(q => !listAccess.Select(a => a.StatusId).Contains(q.Id));
                if (notIncludedInListAccess != null && notIncludedInListAccess.Any())
                {
                    foreach (var item in notIncludedInListAccess)
                    {
                        listAccess.Add(new T() { StatusId = item.Id, StatusName = item.Name });
                    }

                }

                //گزینه هایی که نام ندارند یا مقدارشان از جدول های سند وضعیت تغییر کرده است
                foreach (var item in listAccess?.Where(q => string.IsNullOrEmpty(q.StatusName)))
                {
                    // SingleOrDefault throws if two statuses share this Id. That exception is
                    // caught below and stops the name filling, but ListAccess is still assigned.
                    var exist = existSanadSttausList?.SingleOrDefault(q => q.Id == item.StatusId);

                    if (exist != null)
                    {
                        item.StatusName = exist.Name;
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Assigned in finally, so the list is exposed on every path, including any entries
                // added before a failure.
                ListAccess = listAccess;
            }
        }
    }
}
