/*
 * Adds two required short columns to the Dbo.Acc_Customer table when the migration is applied, and
 * drops them again when it is reverted.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20221110092220_Add_Customer_Validation_Fileds")]
    public partial class Add_Customer_Validation_Fileds : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The columns are non-nullable, so the default of 0 gives every existing customer row
            // a value when the column is added.
            migrationBuilder.AddColumn<short>("ChequeBargashtiValidation", "Acc_Customer", schema: "Dbo", nullable: false,  defaultValue: ((short)0));
            migrationBuilder.AddColumn<short>("OrderTasvieTimeValidation", "Acc_Customer", schema: "Dbo", nullable: false, defaultValue: ((short)0));
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards their stored values, so re-applying Up restores them
            // only as 0.
            migrationBuilder.DropColumn("ChequeBargashtiValidation", "Acc_Customer", schema: "Dbo");
            migrationBuilder.DropColumn("OrderTasvieTimeValidation", "Acc_Customer", schema: "Dbo");
        }
    }
}
