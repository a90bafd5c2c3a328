/*
 * Adds a nullable datetime TransferDate column to the Dbo.Acc_Order table when applied, and drops
 * it again when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220313070820_Add_TransferDate_to_Order")]
    public partial class Add_TransferDate_to_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing order rows need no value when the column is added.
            migrationBuilder.AddColumn<DateTime>(
                name: "TransferDate",
                table: "Acc_Order",
                type: "datetime",
                nullable: true,
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any transfer dates stored since Up ran.
            migrationBuilder.DropColumn(
                name: "TransferDate",
                table: "Acc_Order",
                schema: "Dbo");
        }
    }
}
