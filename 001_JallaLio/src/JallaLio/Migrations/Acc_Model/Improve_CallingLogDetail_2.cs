/*
 * EF Core migration for the Dbo.Acc_CallingLogDetail table. Up replaces the Discription column
 * with a nullable Description column and makes CashierGuid nullable. Down undoes these steps in
 * reverse order.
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
    [Migration("20231220135257_Improve_CallingLogDetail_2")]
    public partial class Improve_CallingLogDetail_2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Any text stored in Discription is deleted here, because no step copies it into the
            // new Description column.
            migrationBuilder.DropColumn(
                name: "Discription",
                table: "Acc_CallingLogDetail",
                schema: "Dbo");

            // Once this runs, rows may be saved without a cashier.
            migrationBuilder.AlterColumn<Guid>(
                name: "CashierGuid",
                table: "Acc_CallingLogDetail",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            // Added after the drop, so existing rows get null in Description.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "Acc_CallingLogDetail",
                schema: "Dbo",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping Description deletes its values before the old column is restored.
            migrationBuilder.DropColumn(
                name: "Description",
                table: "Acc_CallingLogDetail",
                schema: "Dbo");

            // Makes CashierGuid required again by returning it to a non-null uniqueidentifier.
            migrationBuilder.AlterColumn<Guid>(
                name: "CashierGuid",
                table: "Acc_CallingLogDetail",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);

            // The restored Discription column comes back empty, with null in every row.
            migrationBuilder.AddColumn<string>(
                name: "Discription",
                table: "Acc_CallingLogDetail",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);
        }
    }
}
