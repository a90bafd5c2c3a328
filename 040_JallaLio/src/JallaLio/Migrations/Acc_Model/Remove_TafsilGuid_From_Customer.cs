/*
 * Entity Framework Core migration for Acc_ModelContext that removes the TafsilGuid column from
 * Dbo.Acc_Customer and recreates it on rollback.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210414102131_Remove_TafsilGuid_From_Customer")]
    public partial class Remove_TafsilGuid_From_Customer : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, and rolling back through Down cannot
            // bring them back.
            migrationBuilder.DropColumn(
                name: "TafsilGuid",
                table: "Acc_Customer",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column comes back as a non-nullable uniqueidentifier, so it needs a default to
            // fill rows already in the table.
            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid",
                table: "Acc_Customer",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");
        }
    }
}
