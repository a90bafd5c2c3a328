/*
 * An Entity Framework Core migration that adds two required columns, a short Type on
 * Acc_TafsilGroup and an int AttachmentNo on Acc_Order, and whose Down removes them again.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20220606061824_Add_AttachmentNo_to_Order")]
    public partial class Add_AttachmentNo_to_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive 0 here, since the column is non-nullable and needs a value for
            // rows already present.
            migrationBuilder.AddColumn<short>(
                name: "Type",
                schema: "Dbo",
                table: "Acc_TafsilGroup",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<int>(
                name: "AttachmentNo",
                schema: "Dbo",
                table: "Acc_Order",
                nullable: false,
                defaultValue: 0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Type",
                schema: "Dbo",
                table: "Acc_TafsilGroup");

            // Dropping the columns discards their stored values; running Up again restores them
            // only as 0.
            migrationBuilder.DropColumn(
                name: "AttachmentNo",
                schema: "Dbo",
                table: "Acc_Order");
        }
    }
}
