/*
 * Adds a nullable integer SanadNo column to the Acc_ReceptionCheck and Acc_PardakhtCheckSh tables
 * in the Dbo schema, and drops both columns when the migration is reverted. The attributes tie it
 * to Acc_ModelContext and give the identifier that orders it among that context's migrations.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220524045440_Add_SanadNo_to_ChequeAvalDore")]
    public partial class Add_SanadNo_to_ChequeAvalDore : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
           
            // Nullable, so existing rows need no default value when the column is added.
            migrationBuilder.AddColumn<int>(
                 schema: "Dbo",
                 table: "Acc_ReceptionCheck",
                 name: "SanadNo",
                 nullable: true); 
            migrationBuilder.AddColumn<int>(
                 schema: "Dbo",
                 table: "Acc_PardakhtCheckSh",
                 name: "SanadNo",
                 nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up by dropping the same two columns, which discards any values stored in
            // them.
            migrationBuilder.DropColumn(
                   schema: "Dbo",
                   table: "Acc_ReceptionCheck",
                   name: "SanadNo");
            migrationBuilder.DropColumn(
                   schema: "Dbo",
                   table: "Acc_PardakhtCheckSh",
                   name: "SanadNo");
        }
    }
}
