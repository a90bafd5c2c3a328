/*
 * EF Core migration for Acc_ModelContext that adds RealAccount to Dbo.Acc_ViewSanadDetailCover in
 * Up and removes it in Down.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <summary>
    /// Adds RealAccount column to Acc_ViewSanadDetailCover.
    /// </summary>
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260418104612_Add_RealAccount_to_ViewSanadCover")]
    public partial class Add_RealAccount_to_ViewSanadCover : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows get NULL without a default; decimal(18, 3) holds three
            // fractional digits, e.g. 1234.567.
            migrationBuilder.AddColumn<decimal>(
                name: "RealAccount",
                table: "Acc_ViewSanadDetailCover",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up, discarding any values stored in RealAccount.
            migrationBuilder.DropColumn(
                name: "RealAccount",
                table: "Acc_ViewSanadDetailCover",
                schema: "Dbo");
        }
    }
}
