/*
 * Adds a nullable integer column SanadNo to the Acc_ReceptionCheck and Acc_PardakhtCheckSh tables
 * in the Dbo schema, and removes both columns again when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20220524045440_Add_SanadNo_to_ChequeAvalDore")]
    public partial class Add_SanadNo_to_ChequeAvalDore : Migration
    {
        /// <summary>
        /// Both columns are nullable, so existing rows get null and no default value is needed.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<int>(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh",
                nullable: true);
        }

        /// <summary>
        /// Dropping the columns discards any SanadNo values already stored in them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");

            migrationBuilder.DropColumn(
                name: "SanadNo",
                schema: "Dbo",
                table: "Acc_PardakhtCheckSh");
        }
    }
}
