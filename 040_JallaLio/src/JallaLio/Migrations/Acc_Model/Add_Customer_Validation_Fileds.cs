/*
 * An EF Core migration that adds two non-null short columns to Dbo.Acc_Customer in Up and drops
 * the same two in Down, so a rollback restores the earlier table shape.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
[Migration("20221110092220_Add_Customer_Validation_Fileds")]
public partial class Add_Customer_Validation_Fileds : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Existing rows get 0 in this column, because a non-null column added to a table that
        // already has rows needs a default value.
        migrationBuilder.AddColumn<short>(
            name: "ChequeBargashtiValidation",
            table: "Acc_Customer",
            schema: "Dbo",
            nullable: false,
            defaultValue: (short)0);

        migrationBuilder.AddColumn<short>(
            name: "OrderTasvieTimeValidation",
            table: "Acc_Customer",
            schema: "Dbo",
            nullable: false,
            defaultValue: (short)0);
    }

    /// <summary>
    /// Removes both columns that Up added, and any values stored in them are lost.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropColumn(
            name: "ChequeBargashtiValidation",
            table: "Acc_Customer",
            schema: "Dbo");

        migrationBuilder.DropColumn(
            name: "OrderTasvieTimeValidation",
            table: "Acc_Customer",
            schema: "Dbo");
    }
}
