/*
 * Adds two nullable Guid columns to the Dbo.Acc_Cashier table when the migration is applied, and
 * drops the same two columns when it is rolled back, so Up and Down mirror each other.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20221108130504_Add_ReceptionCustomerGuid_to_Cashier")]
    public partial class Add_ReceptionCustomerGuid_to_Cashier : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so rows already in the table take NULL and the column can be
            // added without a default value.
            migrationBuilder.AddColumn<Guid>(
                name: "PardakhtSmsCustomerGuid",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "ReceptionSmsCustomerGuid",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any Guids stored in them, so rolling back loses that
            // data.
            migrationBuilder.DropColumn(
                name: "PardakhtSmsCustomerGuid",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ReceptionSmsCustomerGuid",
                table: "Acc_Cashier",
                schema: "Dbo");
        }
    }
}
