/*
 * Entity Framework Core migration for Acc_ModelContext that adds a required integer Number column
 * to Dbo.Acc_OpenInvoice in Up and drops it again in Down.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240827095332_Add_Number_to_OpenInvoice")]
    public partial class Add_Number_to_OpenInvoice : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows need a value; defaultValue 0 gives each
            // existing open invoice Number 0.
            migrationBuilder.AddColumn<int>(
                name: "Number",
                schema: "Dbo",
                table: "Acc_OpenInvoice",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses any stored Number values; running Up again brings them
            // back as 0.
            migrationBuilder.DropColumn(
                name: "Number",
                schema: "Dbo",
                table: "Acc_OpenInvoice");
        }
    }
}
