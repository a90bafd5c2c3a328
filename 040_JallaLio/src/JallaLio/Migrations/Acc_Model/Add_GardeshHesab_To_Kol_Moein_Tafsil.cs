/*
 * Entity Framework Core migration that adds a nullable binary column, GardeshHesab, to the
 * Acc_Tafsil, Acc_Moein and Acc_Kol tables in the Dbo schema, and drops it again on rollback. The
 * attributes bind it to Acc_ModelContext and supply the id EF uses to order and record it.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220201111041_Add_GardeshHesab_To_Kol_Moein_Tafsil")]
    public partial class Add_GardeshHesab_To_Kol_Moein_Tafsil : Migration
    {
        /// <summary>
        /// Because each column is nullable, it can be added to tables that already hold rows
        /// without supplying a default value.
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
        /// Undoes Up on the same three tables, discarding any data stored in the column.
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
