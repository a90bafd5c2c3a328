/*
 * Supplies a public parameterless constructor for this partial migration class.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_UniqueIndex_On_CashierUserName : Migration
    {
        /// <summary>
        /// Does no setup beyond the base Migration constructor.
        /// </summary>
        public Add_UniqueIndex_On_CashierUserName(): base()
        {
        }
    }
}
