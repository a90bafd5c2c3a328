/*
 * EF Core migration that adds a non-nullable boolean IsTax column to four tables in the Dbo schema
 * and drops it again on rollback. The attributes tie it to Acc_ModelContext, and the timestamped
 * id sets its place in the migration order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221017060926_Add_IsTax")]
    public partial class Add_IsTax : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills the rows that already exist, which a non-nullable column
            // needs.
            migrationBuilder.AddColumn<bool>(name: "IsTax", table: "Acc_Sanad", schema: "Dbo", nullable: false, defaultValue: false);

            migrationBuilder.AddColumn<bool>(name: "IsTax", table: "Acc_Reception", schema: "Dbo", nullable: false, defaultValue: false);

            migrationBuilder.AddColumn<bool>(name: "IsTax", table: "Acc_Pardakht", schema: "Dbo", nullable: false, defaultValue: false);

            migrationBuilder.AddColumn<bool>(name: "IsTax", table: "Acc_Order", schema: "Dbo", nullable: false, defaultValue: false);

        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {

            // Rollback drops the same four columns, so any IsTax values stored since Up are lost.
            migrationBuilder.DropColumn(name: "IsTax",table: "Acc_Sanad", schema: "Dbo");
            migrationBuilder.DropColumn(name: "IsTax", table: "Acc_Reception", schema: "Dbo");
            migrationBuilder.DropColumn(name: "IsTax", table: "Acc_Pardakht", schema: "Dbo");
            migrationBuilder.DropColumn(name: "IsTax", table: "Acc_Order", schema: "Dbo");

        }


    }
}
