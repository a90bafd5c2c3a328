/*
 * Entity Framework Core migration for the Acc_ModelContext database that adds a nullable binary
 * column named GardeshHesab to the Acc_Tafsil, Acc_Moein and Acc_Kol tables in the Dbo schema.
 * Down removes those same three columns again.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220201111041_Add_GardeshHesab_To_Kol_Moein_Tafsil")]
    public partial class Add_GardeshHesab_To_Kol_Moein_Tafsil : Migration
    {
        /// <summary>
        /// Because each new column is nullable, rows already in the tables get null there, so no
        /// default value is needed.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<byte[]>(
                name: "GardeshHesab",
                table: "Acc_Tafsil",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<byte[]>(
                name: "GardeshHesab",
                table: "Acc_Moein",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<byte[]>(
                name: "GardeshHesab",
                table: "Acc_Kol",
                schema: "Dbo",
                nullable: true);
        }

        /// <summary>
        /// Dropping the columns discards whatever bytes were stored in them, so rolling back loses
        /// that data.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "GardeshHesab",
                table: "Acc_Tafsil",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "GardeshHesab",
                table: "Acc_Moein",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "GardeshHesab",
                table: "Acc_Kol",
                schema: "Dbo");
        }
    }
}
