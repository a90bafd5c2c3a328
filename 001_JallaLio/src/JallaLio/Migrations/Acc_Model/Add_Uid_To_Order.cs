/*
 * Entity Framework Core migration that adds a TaxUid column to Dbo.Acc_Order on Up and removes it
 * on Down, so the two methods must stay exact inverses.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20230702061251_Add_Uid_To_Order")]
    public partial class Add_Uid_To_Order : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing order rows get null instead of needing a default value.
            migrationBuilder.AddColumn<string>(
                name: "TaxUid",
                table: "Acc_Order",
                schema: "Dbo",
                maxLength: 200,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any stored TaxUid values.
            migrationBuilder.DropColumn(
                name: "TaxUid",
                table: "Acc_Order",
                schema: "Dbo");
        }
    }
}
