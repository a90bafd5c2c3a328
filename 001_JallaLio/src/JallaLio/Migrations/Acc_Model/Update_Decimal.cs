/*
 * An EF Core migration on Dbo.Acc_Decimal that adds a nullable Symbol column of up to 50
 * characters, runs a SQL script from the project resources, and then drops Slug. Down reverses
 * only the schema changes.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using JallaLio.Properties;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240427122012_Update_Decimal")]
    public class Update_Decimal: Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<string>(
                name: "Symbol",
                table: "Acc_Decimal",
                maxLength: 50,
                schema: "Dbo",
                nullable: true);

            // Runs between the two column changes, so the script can use both the new Symbol
            // column and the existing Slug column.
            migrationBuilder.Sql(Resources.UpdateDecimal);

            migrationBuilder.DropColumn(
                name: "Slug",
                table: "Acc_Decimal",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Symbol",
                table: "Acc_Decimal",
                schema: "Dbo");

            // Slug comes back as an empty nullable int, so its earlier values are not restored.
            migrationBuilder.AddColumn<int>(
                name: "Slug",
                table: "Acc_Decimal",
                type: "int",
                schema: "Dbo",
                nullable: true);
        }
    }
}
