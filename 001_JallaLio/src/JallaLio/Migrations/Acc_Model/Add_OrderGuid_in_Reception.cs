/*
 * Schema migration that adds two nullable columns, OrderGuid and OrderType, to the Acc_Reception
 * table in the Dbo schema, and removes them again when rolled back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241104135645_Add_OrderGuid_in_Reception")]
    public partial class Add_OrderGuid_in_Reception : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table stay valid with null here and no default
            // value is needed.
            migrationBuilder.AddColumn<Guid>(
                name: "OrderGuid",
                table: "Acc_Reception",
                schema: "Dbo",
                nullable: true);

            // A short gives a 16-bit integer column, nullable for the same reason.
            migrationBuilder.AddColumn<short>(
                name: "OrderType",
                table: "Acc_Reception",
                schema: "Dbo",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it since Up ran.
            migrationBuilder.DropColumn(
                name: "OrderGuid",
                table: "Acc_Reception",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "OrderType",
                table: "Acc_Reception",
                schema: "Dbo");
        }
    }
}
