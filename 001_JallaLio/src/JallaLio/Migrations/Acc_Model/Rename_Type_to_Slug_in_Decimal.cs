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
            // Renaming Type to Slug keeps the values already stored in existing rows.
            migrationBuilder.RenameColumn(
                name: "Type",
                table: "Acc_Decimal",
                newName: "Slug",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Renaming Slug back to Type keeps the values stored in existing rows.
            migrationBuilder.RenameColumn(
                name: "Slug",
                table: "Acc_Decimal",
                newName: "Type",
                schema: "Dbo");
        }
    }
}
