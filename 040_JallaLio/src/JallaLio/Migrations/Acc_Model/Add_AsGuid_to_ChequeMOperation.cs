/*
 * Adds two nullable columns to the Dbo.Acc_ChequeMOperation table: a Guid named AsGuid and a short
 * named AsType. Entity Framework Core runs Up when migrating forward and Down when reverting,
 * which drops both columns again.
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
            // Both columns are nullable, so existing rows receive null and need no default value.
            migrationBuilder.AddColumn<Guid>(
                name: "AsGuid",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "AsType",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any values stored in them, so reverting loses that
            // data.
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
