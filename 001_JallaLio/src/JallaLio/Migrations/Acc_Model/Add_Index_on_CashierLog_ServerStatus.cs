/*
 * Entity Framework Core migration that adds a non-unique index on Acc_Cashier.ServerStatus in the
 * Dbo schema and drops it on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model;

/// <inheritdoc />
[DbContext(typeof(Acc_ModelContext))]
[Migration("20240327095048_Add_Index_on_CashierLog_ServerStatus")]
public partial class Add_Index_on_CashierLog_ServerStatus : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The name, table and schema here must match those in Down, or rollback cannot find the
        // index.
        migrationBuilder.CreateIndex(
            name: "IX_Acc_Cashier_ServerStatus",
            table: "Acc_Cashier",
            column: "ServerStatus",
            schema: "Dbo");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Reverses Up by dropping only the index, so the column and its data remain.
        migrationBuilder.DropIndex(
            name: "IX_Acc_Cashier_ServerStatus",
            table: "Acc_Cashier",
            schema: "Dbo");
    }
}
