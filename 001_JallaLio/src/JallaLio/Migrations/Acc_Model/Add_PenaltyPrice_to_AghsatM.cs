/*
 * Adds a required decimal PenaltyPrice column to the Acc_AghsatAshkhas table in the Dbo schema,
 * and drops it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240822090204_Add_PenaltyPrice_to_AghsatM")]
    public partial class Add_PenaltyPrice_to_AghsatM : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get 0 so the NOT NULL rule holds; decimal(18, 3) keeps three digits
            // after the point.
            migrationBuilder.AddColumn<decimal>("PenaltyPrice", "Acc_AghsatAshkhas", "decimal(18, 3)", nullable: false, defaultValue: 0m, schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses any penalty values stored since the upgrade.
            migrationBuilder.DropColumn("PenaltyPrice", "Acc_AghsatAshkhas", schema: "Dbo");
        }
    }
}
