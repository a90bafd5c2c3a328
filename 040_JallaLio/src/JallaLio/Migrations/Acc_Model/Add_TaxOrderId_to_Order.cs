/*
 * Entity Framework Core migration that adds a nullable TaxOrderId text column to Dbo.Acc_Order on
 * Up and drops it on Down; the attributes bind it to Acc_ModelContext and give it the ID that
 * orders it among migrations.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230729151153_Add_TaxOrderId_to_Order")]
    public partial class Add_TaxOrderId_to_Order : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows need no value; values are capped at 50 characters.
            migrationBuilder.AddColumn<string>(
                name: "TaxOrderId",
                table: "Acc_Order",
                maxLength: 50,
                schema: "Dbo",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes any TaxOrderId values already stored.
            migrationBuilder.DropColumn(
                name: "TaxOrderId",
                table: "Acc_Order",
                schema: "Dbo");
        }
    }
}
