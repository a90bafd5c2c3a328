/*
 * Adds a composite non-clustered index to the CashierLogs table through an Entity Framework Core
 * migration, and removes it again on rollback; Up and Down refer to the index by the same name.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20240327095048_Add_Index_on_CashierLog_ServerStatus")]
    public partial class Add_Index_on_CashierLog_ServerStatus : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column order makes the index usable for lookups that filter on ServerStatus
            // first and then on the two completion times; marking it non-clustered leaves the
            // table's physical row order unchanged.
            migrationBuilder.CreateIndex(
                name: "IX_CashierLogs_ServerStatus_CompleteTerminalSideTime_CompleteSyncTime",
                table: "CashierLogs",
                columns: new[] { "ServerStatus", "CompleteTerminalSideTime", "CompleteSyncTime" })
                .Annotation("SqlServer:Clustered", false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The name must match the one created in Up exactly, or rolling back cannot find the
            // index to drop.
            migrationBuilder.DropIndex(
                name: "IX_CashierLogs_ServerStatus_CompleteTerminalSideTime_CompleteSyncTime",
                table: "CashierLogs");
        }
    }
}
