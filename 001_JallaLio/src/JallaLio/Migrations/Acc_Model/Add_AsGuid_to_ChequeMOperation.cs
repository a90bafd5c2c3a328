/*
 * Adds two nullable columns, AsGuid and AsType, to the Dbo.Acc_ChequeMOperation table as an EF
 * Core schema migration, and removes them again when rolled back.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220618040744_Add_AsGuid_to_ChequeMOperation")]
    public partial class Add_AsGuid_to_ChequeMOperation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table get null here instead of needing a default
            // value.
            migrationBuilder.AddColumn<Guid>(
                name: "AsGuid",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: true);

            // Also nullable, so existing rows are left with null for this column.
            migrationBuilder.AddColumn<short>(
                name: "AsType",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: true);
        }

        /// <summary>
        /// Drops both columns that Up added, so any values written to them are lost on rollback.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "AsGuid",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");

            migrationBuilder.DropColumn(
                name: "AsType",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");
        }
    }
}
