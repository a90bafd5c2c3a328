/*
 * EF Core migration for Acc_ModelContext: applying it drops the unique SanadNo index on
 * Dbo.Acc_PrdAnbarGardani, and rolling it back recreates that index.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20211118075833_Remove_SanadNo_Index_on_AnbarGardani")]
    public partial class Remove_SanadNo_Index_on_AnbarGardani : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Once this index is gone, rows may share a SanadNo value.
            migrationBuilder.DropIndex(
            name: "IX_Acc_PrdAnbarGardani_SanadNo",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Recreated as unique, so rolling back fails if duplicate SanadNo rows were added
            // after Up ran.
            migrationBuilder.CreateIndex(
            name: "IX_Acc_PrdAnbarGardani_SanadNo",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo",
                column: "SanadNo",
                unique: true);
        }
    }
}
