/*
 * Entity Framework Core migration for the accounting model context: Up adds a required short
 * "Ordinal" column to Dbo.Acc_DepEnteghalDet, and Down drops it again.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20220110082133_Add_Ordinal_to_DepEnteghalDet")]
    public partial class Add_Ordinal_to_DepEnteghalDet : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so rows already in the table get the default value of 0.
            migrationBuilder.AddColumn<short>(
                name: "Ordinal",
                table: "Acc_DepEnteghalDet",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting deletes the column along with any ordinal values stored in it.
            migrationBuilder.DropColumn(
                name: "Ordinal",
                table: "Acc_DepEnteghalDet",
                schema: "Dbo");
        }
    }
}
