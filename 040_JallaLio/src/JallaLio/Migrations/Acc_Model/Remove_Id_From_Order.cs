/*
 * Entity Framework Core migration for Acc_ModelContext: Up drops the Id column from Dbo.Acc_Order,
 * and Down adds it back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230801071624_Remove_Id_From_Order")]
    public partial class Remove_Id_From_Order : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored Id value, and Down cannot bring them back.
            migrationBuilder.DropColumn(
                name: "Id",
                table: "Acc_Order",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down re-adds Id as a non-null int with SQL Server identity seed 1 and increment 1,
            // so the old Id values are not restored.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                table: "Acc_Order",
                type: "int",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0)
                .Annotation("SqlServer:Identity", "1, 1");
        }
    }
}
