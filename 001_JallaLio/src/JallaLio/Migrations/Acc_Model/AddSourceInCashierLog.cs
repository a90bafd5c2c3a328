/*
 * Adds three columns to the Dbo.Acc_CashiersLog table tracked by Acc_ModelContext, and Down
 * removes the same three so the migration can be rolled back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250419102616_AddSourceInCashierLog")]
    public partial class AddSourceInCashierLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table simply get NULL and need no default.
            migrationBuilder.AddColumn<string>(
                name: "ApplicationVersion",
                schema: "Dbo",
                table: "Acc_CashiersLog",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_CashiersLog",
                nullable: true);

            // Non-nullable, so every existing row must get a value when the column is added; the
            // default of 0 supplies it.
            migrationBuilder.AddColumn<short>(
                name: "Source",
                schema: "Dbo",
                table: "Acc_CashiersLog",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards whatever values it holds, so rolling back loses the data
            // stored in all three columns.
            migrationBuilder.DropColumn(
                name: "ApplicationVersion",
                schema: "Dbo",
                table: "Acc_CashiersLog");

            migrationBuilder.DropColumn(
                name: "MetaData",
                schema: "Dbo",
                table: "Acc_CashiersLog");

            migrationBuilder.DropColumn(
                name: "Source",
                schema: "Dbo",
                table: "Acc_CashiersLog");
        }
    }
}
