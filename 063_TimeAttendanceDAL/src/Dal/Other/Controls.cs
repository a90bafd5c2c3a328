using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;

namespace TimeAttendanceDAL.Dal.Other
{
    /// <summary>
    /// تمامی فیلدهای گزارش
    /// </summary>
    public class Controls
    {
        public string Name { get; set; }
        public string FaName { get; set; }

        /// <summary>
        /// سازنده جدول
        /// </summary>
        /// <param name="fName">نام انگلیسی فیلد</param>
        /// <param name="fFaName">نام فارسی فیلد</param>
        public Controls(string fName, string fFaName)
        {
            Name = fName;
            FaName = fFaName;
        }

        /// <summary>
        /// خواندن تمامی فیلدها و مقادیر آن ها
        /// </summary>
        /// <returns></returns>
        public static  async Task<List<Controls>> GetAllAsync()
        {
            try
            {
                // The list is fixed, so Task.Run only gives the method an awaitable signature.
                // Name must match a report control name, and FaName is the translated caption
                // shown for that control.
                return await Task.Run(() =>
                    new List<Controls>
                    {
                        new Controls("ucDate1", "[تاریخ]".GetTranslate()),
                        new Controls("ucPerson1", "[پرسنل]".GetTranslate())
                    });
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }

            // Reached only when building the list fails; the caller then gets an empty list
            // instead of an exception.
            return new List<Controls>();
        }
    }
}
