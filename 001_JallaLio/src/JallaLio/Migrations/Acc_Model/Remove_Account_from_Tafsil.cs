/*
 * Entity Framework Core migration for Acc_ModelContext: Up deletes every Acc_Accounts row, drops
 * Account from Acc_Tafsil and adds a required Guid column to Acc_Accounts, while Down reverses
 * only the two column changes.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230220123810_Remove_Account_from_Tafsil")]
    public partial class Remove_Account_from_Tafsil : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Runs first, so the required Guid column is added to an empty table and no existing
            // account gets the default value.
            migrationBuilder.Sql("Delete From Acc_Accounts");
            migrationBuilder.DropColumn(
                name: "Account",
                table: "Acc_Tafsil",
                schema: "Dbo");

            migrationBuilder.AddColumn<Guid>(
                name: "Guid",
                table: "Acc_Accounts",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Guid",
                table: "Acc_Accounts",
                schema: "Dbo");

            // Existing Acc_Tafsil rows get 0, so values dropped by Up are not recovered, and the
            // accounts deleted by Up are not restored either.
            migrationBuilder.AddColumn<decimal>(
                name: "Account",
                table: "Acc_Tafsil",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m,
                schema: "Dbo");
        }
    }
}
