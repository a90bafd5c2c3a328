/*
 * Entity Framework Core migration that drops two Guid columns from the Dbo.Acc_Customer table when
 * applied, and adds them back as nullable uniqueidentifier columns when rolled back.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221127072616_Remove_ExtraFields_From_Customer")]
    public partial class Remove_ExtraFields_From_Customer : Migration
    {
        /// <summary>
        /// Dropping a column deletes its stored values, so a later rollback cannot recover them.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The name, table and schema must match the existing column exactly, or the drop fails
            // when the migration runs.
            migrationBuilder.DropColumn(
                name: "GlobaAreaGuid",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "GlobaCityGuid",
                table: "Acc_Customer",
                schema: "Dbo");
        }

        /// <summary>
        /// The columns come back nullable, so existing rows receive NULL instead of needing a
        /// default value.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "GlobaAreaGuid",
                table: "Acc_Customer",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "GlobaCityGuid",
                table: "Acc_Customer",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);
        }
    }
}
