/*
 * Undoes the PhoneBook migration's schema changes in the Dbo schema: drops three tables, removes
 * two columns and makes Acc_Customer.TitleGuid required again.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class PhoneBook : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a table discards all of its rows, so rolling back loses every phone book
            // entry and group relation stored since the migration was applied.
            migrationBuilder.DropTable(
                name: "Acc_CustomerGroupRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_PhoneBookNumbers",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_PhoneBook",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsSmsActive",
                table: "Acc_TafsilNumbers",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Type",
                table: "Acc_CustomerGroup",
                schema: "Dbo");

            // Making the column NOT NULL fails on the database if any existing Acc_Customer row
            // still has a null TitleGuid.
            migrationBuilder.AlterColumn<Guid>(
                name: "TitleGuid",
                table: "Acc_Customer",
                schema: "Dbo",
                type: "uniqueidentifier",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
