/*
 * Extends the Dbo.Acc_PrdSerial table with three optional text columns, TechnicalInfo1 to
 * TechnicalInfo3, each capped at 500 characters. Entity Framework Core runs Up to apply the change
 * and Down to revert it, and the attributes bind the migration to Acc_ModelContext.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250930064220_Add_TechnicalInfo_to_ProductSerial")]
    public partial class Add_TechnicalInfo_to_ProductSerial : Migration
    {
        /// <summary>
        /// The columns are nullable, so existing rows need no default value and simply hold null
        /// after the migration.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The three AddColumn calls differ only in name, so any change to length or
            // nullability has to be repeated in each one.
            migrationBuilder.AddColumn<string>(
                name: "TechnicalInfo1",
                table: "Acc_PrdSerial",
                maxLength: 500,
                schema: "Dbo",
                nullable: true);
            migrationBuilder.AddColumn<string>(
                name: "TechnicalInfo2",
                table: "Acc_PrdSerial",
                maxLength: 500,
                schema: "Dbo",
                nullable: true);
            migrationBuilder.AddColumn<string>(
                name: "TechnicalInfo3",
                table: "Acc_PrdSerial",
                maxLength: 500,
                schema: "Dbo",
                nullable: true);
        }

        /// <summary>
        /// Down drops exactly the columns Up added, from the same schema and table, and any values
        /// stored in them are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "TechnicalInfo1",
                table: "Acc_PrdSerial",
                schema: "Dbo");
            migrationBuilder.DropColumn(
                name: "TechnicalInfo2",
                table: "Acc_PrdSerial",
                schema: "Dbo");
            migrationBuilder.DropColumn(
                name: "TechnicalInfo3",
                table: "Acc_PrdSerial",
                schema: "Dbo");
        }
    }
}
