/*
 * Adds a non-null boolean IsDependentOnCurrency column to Dbo.Acc_Product, with existing rows
 * defaulting to false, then sets it true for rows whose Kind is 4; Down removes the column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model {
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240715115019_Add_IsDependentOnCurrency_to_Product")]
    public partial class Add_IsDependentOnCurrency_to_Product : Migration {
        protected override void Up(MigrationBuilder migrationBuilder) {
            migrationBuilder.AddColumn<bool>(
                name: "IsDependentOnCurrency",
                schema: "Dbo",
                table: "Acc_Product",
                nullable: false,
                defaultValue: false);

            // Must run after AddColumn because it writes the new column; it also stamps Modified
            // with the current time and sets ServerStatus to 0.
            migrationBuilder.Sql("Update Acc_Product Set IsDependentOnCurrency ='true' ,Modified=GetDate(),ServerStatus=0 Where Kind=4");
        }

        /// <summary>
        /// Dropping the column discards the flags that Up set.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder) {
            migrationBuilder.DropColumn(
                name: "IsDependentOnCurrency",
                schema: "Dbo",
                table: "Acc_Product");
        }
    }
}
