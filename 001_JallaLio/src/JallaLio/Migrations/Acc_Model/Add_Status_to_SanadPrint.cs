/*
 * Adds a required boolean Status column to the Acc_SanadPrint table, then marks every row already
 * there as true; Down removes the column again.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250522124218_Add_Status_to_SanadPrint")]
    public partial class Add_Status_to_SanadPrint : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default gives existing rows a value for the non-nullable column, and stays
            // the default for later inserts.
            migrationBuilder.AddColumn<bool>(
                name: "Status",
                schema: "Dbo",
                table: "Acc_SanadPrint",
                nullable: false,
                defaultValue: false);
            // This runs after the column exists, so only rows present at migration time become
            // true.
            migrationBuilder.Sql("Update Acc_SanadPrint Set Status='true'");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Status values are lost here, and running Up again sets every row to true.
            migrationBuilder.DropColumn(
                name: "Status",
                schema: "Dbo",
                table: "Acc_SanadPrint");
        }
    }
}
