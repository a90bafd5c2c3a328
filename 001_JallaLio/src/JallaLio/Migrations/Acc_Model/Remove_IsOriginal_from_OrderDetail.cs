/*
 * An EF Core migration for Acc_ModelContext that removes the IsOriginal column from
 * Dbo.Acc_OrderDetail when applied and adds it back when reverted.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240428113450_Remove_IsOriginal_from_OrderDetail")]
    public partial class Remove_IsOriginal_from_OrderDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes its stored values, and reverting cannot bring them back.
            migrationBuilder.DropColumn(
                name: "IsOriginal",
                table: "Acc_OrderDetail",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column comes back as a non-nullable bit defaulting to false, so every existing
            // row gets false instead of its former value.
            migrationBuilder.AddColumn<bool>(
                name: "IsOriginal",
                table: "Acc_OrderDetail",
                type: "bit",
                nullable: false,
                defaultValue: false,
                schema: "Dbo");
        }
    }
}
