/*
 * Schema migration for Acc_ModelContext: Up empties Acc_Accounts, drops Account from
 * Dbo.Acc_Tafsil and adds a non-nullable Guid column to Dbo.Acc_Accounts, while Down drops that
 * Guid column and restores Account as decimal(18, 3).
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20230220123810_Remove_Account_from_Tafsil")]
    public partial class Remove_Account_from_Tafsil : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
			// Deleting every row first means no existing account needs a value for the
			// non-nullable Guid column added below.
			migrationBuilder.Sql("Delete From Acc_Accounts");
			migrationBuilder.DropColumn(
                name: "Account",
                table: "Acc_Tafsil",
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "Guid",
                table: "Acc_Accounts",
                nullable: false,
                schema: "Dbo",
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Only schema changes are reversed here; rows deleted in Up are not brought back.
            migrationBuilder.DropColumn(
                name: "Guid",
                table: "Acc_Accounts",
                schema: "Dbo");

            // Existing Acc_Tafsil rows get 0 in the restored column.
            migrationBuilder.AddColumn<decimal>(
                name: "Account",
                table: "Acc_Tafsil",
                type: "decimal(18, 3)",
                nullable: false,
                schema: "Dbo",
                defaultValue: 0m);
        }
    }
}
