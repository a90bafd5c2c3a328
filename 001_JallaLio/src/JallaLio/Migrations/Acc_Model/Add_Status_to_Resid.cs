/*
 * Adds a required boolean Status column to Dbo.Acc_Resid and marks every row already in the table
 * as true, while rows inserted later default to false; Down removes the column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20260131064504_Add_Status_to_Resid")]
    public partial class Add_Status_to_Resid : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {

            // The false default gives existing rows a value, so the non-nullable column can be
            // added.
            migrationBuilder.AddColumn<bool>(
                 name: "Status",
                 schema: "Dbo",
                 table: "Acc_Resid",
                  nullable: false,
                  defaultValue: false);

            // This must run after AddColumn so the column exists; it changes only rows present
            // now.
            migrationBuilder.Sql(
           "Update Acc_Resid Set Status = 'true'");



        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {

            // Dropping the column discards all stored Status values; running Up again resets every
            // existing row to true.
            migrationBuilder.DropColumn(
              name: "Status",
              schema: "Dbo",
              table: "Acc_Resid");
        }
    }
}
