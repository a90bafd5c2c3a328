#nullable disable
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240413070755_Rename_Type_to_Slug_in_Decimal")]
    public partial class Rename_Type_to_Slug_in_Decimal : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping Type discards its stored values; nothing copies them into Slug, so despite
            // the migration name this is not a rename and existing rows lose that data.
            migrationBuilder.DropColumn(
                name: "Type",
                table: "Acc_Decimal",
                schema: "Dbo");

            // Slug must be nullable because existing rows get no value when the column is added.
            migrationBuilder.AddColumn<int>(
              name: "Slug",
              table: "Acc_Decimal",
              nullable: true,
              schema:"Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback cannot restore the old Type values; the recreated column comes back null on
            // every row.
            migrationBuilder.DropColumn(
                name: "Slug",
                table: "Acc_Decimal",
                schema: "Dbo");

            migrationBuilder.AddColumn<int>(
              name: "Type",
              table: "Acc_Decimal",
              type: "int",
              nullable: true,
              schema: "Dbo");
        }
    }
}
