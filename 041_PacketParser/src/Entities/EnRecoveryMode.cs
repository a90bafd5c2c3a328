/*
 * Lists SQL Server's recovery models Simple, Full and BulkLogged as 0 to 2, with None kept apart
 * at 100 so it cannot collide with them.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnRecoveryMode : short
    {
        //https://www.mssqltips.com/sqlservertip/1478/using-the-sql-server-simple-transaction-recovery-model/
        [PersianName("مشخص نشده")] None = 100,
        [PersianName("Simple")] Simple = 0,
        [PersianName("Full")] Full = 1,
        [PersianName("BulkLogged")] BulkLogged = 2,
    }
}
