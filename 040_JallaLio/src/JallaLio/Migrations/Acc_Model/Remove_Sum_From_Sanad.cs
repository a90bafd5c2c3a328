/*
 * An EF Core migration for Acc_ModelContext that drops SanadNo from Dbo.Acc_SanadDet and Sum from
 * Dbo.Acc_Sanad, and whose Down re-adds both as non-nullable columns.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220620092207_Remove_Sum_From_Sanad")]
    public partial class Remove_Sum_From_Sanad : Migration
    {
        /// <summary>
        /// Dropping the columns discards their stored values, so rolling back cannot bring them
        /// back.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_SanadDet");

            migrationBuilder.DropColumn(
                name: "Sum",
                schema: "Dbo",
                table: "Acc_Sanad");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The default of 0 gives existing rows a value for the non-nullable column, so every
            // restored SanadNo reads 0.
            migrationBuilder.AddColumn<int>(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_SanadDet",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Restored Sum values are 0m, stored with up to 18 digits, 3 after the decimal point.
            migrationBuilder.AddColumn<decimal>(
                name: "Sum",
                schema: "Dbo",
                table: "Acc_Sanad",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);
        }
    }
}
