/*
 * Entity Framework Core migration whose Up adds an optional TaxUid column to Dbo.Acc_Order and
 * whose Down removes it again.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230702061251_Add_Uid_To_Order")]
    public partial class Add_Uid_To_Order : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing order rows get null without needing a default; values are
            // capped at 200 characters.
            migrationBuilder.AddColumn<string>(
                name: "TaxUid",
                schema: "Dbo",
                table: "Acc_Order",
                maxLength: 200,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any TaxUid values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "TaxUid",
                schema: "Dbo",
                table: "Acc_Order");
        }
    }
}
