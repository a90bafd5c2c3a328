/*
 * Entity Framework Core migration that removes the CodeKol column from Acc_Moein and makes Code
 * unique in both Acc_Moein and Acc_Kol. Down reverses both steps.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211229064452_Remove_CodeKol_From_Moein")]
    public partial class Remove_CodeKol_From_Moein : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn("CodeKol", "Acc_Moein", "Dbo");

            // The index is unique and has no filter, so creating it fails if existing rows already
            // share a Code value.
            migrationBuilder.CreateIndex("IX_Acc_Moein_Code", "Acc_Moein", "Code", "Dbo", true, null);

            migrationBuilder.CreateIndex("IX_Acc_Kol_Code", "Acc_Kol", "Code", "Dbo", true, null);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex("IX_Acc_Moein_Code", "Acc_Moein", "Dbo");

            migrationBuilder.DropIndex("IX_Acc_Kol_Code", "Acc_Kol", "Dbo");

            // The column comes back as non-nullable, so every existing row gets 0. The values
            // dropped in Up are not recovered.
            migrationBuilder.AddColumn<int>("CodeKol", "Acc_Moein", "int", schema: "Dbo", nullable: false, defaultValue: 0);
        }
    }
}
