/*
 * Adds two nullable Guid columns to the Dbo.Acc_Cashier table through an Entity Framework Core
 * migration, and Down drops the same two columns so the schema returns to its earlier shape.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221108130504_Add_ReceptionCustomerGuid_to_Cashier")]
    public partial class Add_ReceptionCustomerGuid_to_Cashier : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing cashier rows get NULL here instead of needing a default value.
            migrationBuilder.AddColumn<Guid>(
                name: "PardakhtSmsCustomerGuid",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "ReceptionSmsCustomerGuid",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards any values stored in these columns, so rolling back and then
            // reapplying leaves them NULL.
            migrationBuilder.DropColumn(
                name: "PardakhtSmsCustomerGuid",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "ReceptionSmsCustomerGuid",
                schema: "Dbo",
                table: "Acc_Cashier");
        }
    }
}
