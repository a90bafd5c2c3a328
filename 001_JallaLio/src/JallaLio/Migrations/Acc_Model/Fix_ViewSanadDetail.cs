/*
 * Entity Framework Core migration that makes the AsGuid column of Dbo.Acc_ViewSanadDetail nullable
 * when applied and non-nullable again when rolled back.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable 1591

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220622092315_Fix_ViewSanadDetail")]
    public partial class Fix_ViewSanadDetail : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old type and CLR type describe the column as it stood, so the provider can emit
            // the change to a nullable uniqueidentifier.
            migrationBuilder.AlterColumn<Guid>(
                name: "AsGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Restoring NOT NULL fails in the database if any row holds NULL in AsGuid at rollback
            // time.
            migrationBuilder.AlterColumn<Guid>(
                name: "AsGuid",
                schema: "Dbo",
                table: "Acc_ViewSanadDetail",
                type: "uniqueidentifier",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
