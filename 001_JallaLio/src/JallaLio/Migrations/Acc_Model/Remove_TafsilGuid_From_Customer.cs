/*
 * EF Core migration that drops the TafsilGuid column from the Acc_Customer table in the Dbo
 * schema, and adds it back when rolled back.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210414102131_Remove_TafsilGuid_From_Customer")]
    public partial class Remove_TafsilGuid_From_Customer : Migration
    {
        /// <summary>
        /// Dropping the column discards its stored values, and Down cannot bring them back.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "TafsilGuid",
                table: "Acc_Customer",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The restored column is non-nullable, so existing rows get the given default value,
            // not their former data.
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
