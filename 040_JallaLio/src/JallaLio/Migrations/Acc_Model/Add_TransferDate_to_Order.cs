/*
 * An Entity Framework Core migration for Acc_ModelContext that adds a TransferDate column to
 * Dbo.Acc_Order in Up and drops it in Down. EF uses the Migration attribute's identifier to decide
 * where this step falls in the applied sequence.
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
    [Migration("20220313070820_Add_TransferDate_to_Order")]
    public partial class Add_TransferDate_to_Order : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing order rows get null and no default value is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "TransferDate",
                schema: "Dbo",
                table: "Acc_Order",
                type: "datetime",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back deletes any transfer dates stored in this column.
            migrationBuilder.DropColumn(
                name: "TransferDate",
                schema: "Dbo",
                table: "Acc_Order");
        }
    }
}
