using JallaLio.SpModelClass;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Internal;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace JallaLio
{
    /// <summary>
    /// خطا هایی که حتما به دستی لازم است تغییر دهیم
    /// -----------------------------------
    /// 01 : قفل شدن سندها با سند حسابداری
    /// 02 : open row نبودن سند ها
    /// 03 : محاسبه موجودی کالا لازمه بعد از ویرایش
    ///
    /// </summary>
    public enum MyDatabaseException
    {
        /// <summary>
        /// Listed in the order of the numbered notes in the summary above; the summary's
        /// fourth-free member has no numbered note.
        /// </summary>
        AllowUpdateRow,
        OpenRow,
        ThiforbiddenPeriod,
        PartSanadChildForXsDeleteErrorSF,        
    }
}
