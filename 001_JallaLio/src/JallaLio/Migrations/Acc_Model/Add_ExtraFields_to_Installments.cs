/*
 * Adds two columns to each of two installment tables in the Dbo schema, and Down drops them again.
 * Each table gets a nullable datetime column and a non-nullable decimal(18, 3) column that
 * defaults to 0. The DbContext attribute ties the migration to Acc_ModelContext, so it runs only
 * with that context's migrations.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(global::JallaLio.Model.Acc_ModelContext))]
    [Migration("20250621124005_Add_ExtraFields_to_Installments")]
    public partial class Add_ExtraFields_to_Installments : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // قسط‌های شخصی
            migrationBuilder.AddColumn<DateTime>(
                name: "PardakhtDateM",
                table: "Acc_AghsatShakhsi",
                type: "datetime",
                schema: "Dbo",
                nullable: true);
            // The default of 0m lets existing rows take a value, since the column cannot be null;
            // decimal(18, 3) keeps three fractional digits, e.g. 1234.567.
            migrationBuilder.AddColumn<decimal>(
                name: "PardakhtSum",
                table: "Acc_AghsatShakhsi",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            // قسط‌های اشخاص
            migrationBuilder.AddColumn<DateTime>(
                name: "ReceptionDateM",
                table: "Acc_AghsatAshkhas",
                type: "datetime",
                schema: "Dbo",
                nullable: true);
            // As with PardakhtSum, rows already in the table get a ReceptionSum of 0.
            migrationBuilder.AddColumn<decimal>(
                name: "ReceptionSum",
                table: "Acc_AghsatAshkhas",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);
        }

        /// <summary>
        /// Down reverses Up, and any values stored in these four columns are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The positional arguments are column name, table and schema.
            migrationBuilder.DropColumn("PardakhtDateM", "Acc_AghsatShakhsi", "Dbo");
            migrationBuilder.DropColumn("PardakhtSum", "Acc_AghsatShakhsi", "Dbo");
            migrationBuilder.DropColumn("ReceptionDateM", "Acc_AghsatAshkhas", "Dbo");
            migrationBuilder.DropColumn("ReceptionSum", "Acc_AghsatAshkhas", "Dbo");
        }
    }
}
