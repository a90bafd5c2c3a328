/*
 * Schema migration for Acc_ModelContext: Up adds a non-nullable short Type column to
 * Dbo.Acc_TafsilGroup and a non-nullable int AttachmentNo column to Dbo.Acc_Order, and Down drops
 * both again.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20220606061824_Add_AttachmentNo_to_Order")]
    public partial class Add_AttachmentNo_to_Order : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 fills rows that already exist, which a non-nullable column needs
            // when added to a populated table.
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
            // Dropping discards every stored value, and reapplying Up brings the columns back only
            // as 0.
            migrationBuilder.DropColumn(
                name: "Type",
                schema: "Dbo",
                table: "Acc_TafsilGroup");

            migrationBuilder.DropColumn(
                name: "AttachmentNo",
                schema: "Dbo",
                table: "Acc_Order");
        }
    }
}
