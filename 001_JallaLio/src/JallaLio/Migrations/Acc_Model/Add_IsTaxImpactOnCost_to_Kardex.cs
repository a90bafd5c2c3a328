/*
 * EF Core migration that adds a non-nullable boolean IsTaxImpactOnCost column to the
 * Dbo.Acc_OrderDetail and Dbo.Acc_Kardex tables, and removes both columns again on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250419052241_Add_IsTaxImpactOnCost_to_Kardex")]
    public partial class Add_IsTaxImpactOnCost_to_Kardex : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so rows already in the table need a value; defaultValue
            // false fills every existing row with false.
            migrationBuilder.AddColumn<bool>(
                name: "IsTaxImpactOnCost",
                table: "Acc_OrderDetail",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTaxImpactOnCost",
                table: "Acc_Kardex",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Reverses Up by dropping both columns, so any values stored in them are discarded.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IsTaxImpactOnCost",
                table: "Acc_OrderDetail",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsTaxImpactOnCost",
                table: "Acc_Kardex",
                schema: "Dbo");
        }
    }
}
