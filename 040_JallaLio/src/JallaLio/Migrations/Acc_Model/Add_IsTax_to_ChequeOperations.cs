/*
 * An Entity Framework Core migration adds a required boolean IsTax column to three tables in the
 * Dbo schema, and its Down method drops the same three columns to undo it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;


#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221018150853_Add_IsTax_to_ChequeOperations")]
    public partial class Add_IsTax_to_ChequeOperations : Migration
    {
        /// <summary>
        /// Each column is non-nullable, so defaultValue false is what lets existing rows receive a
        /// value when the column is added; without it, tables holding data would reject the change.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_ChequeShOperation",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_ChequeMOperation",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Dropping the columns discards every stored IsTax value, so a later Up restores them only
        /// as false.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_PrdAnbarGardani");

            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_ChequeShOperation");

            migrationBuilder.DropColumn(
                name: "IsTax",
                schema: "Dbo",
                table: "Acc_ChequeMOperation");
        }
    }
}
