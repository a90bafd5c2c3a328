/*
 * EF Core migration, tied to Acc_ModelContext by its attributes, that adds a nullable binary
 * SideBarMenu column to Dbo.Acc_Cashier and removes it on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20251220062839_Add_SideBarMenu_to_Cashier")]
    public partial class Add_SideBarMenu_to_Cashier : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing cashier rows stay valid without a default value.
            migrationBuilder.AddColumn<byte[]>(
                name: "SideBarMenu",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back deletes any SideBarMenu data already stored.
            migrationBuilder.DropColumn(
                name: "SideBarMenu",
                table: "Acc_Cashier",
                schema: "Dbo");
        }
    }
}
