/*
 * Entity Framework Core migration for the Acc_ModelContext schema that drops the Id column from
 * Dbo.Acc_Order when applied and adds it back when rolled back.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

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
            // Dropping the column discards whatever values it held, so rolling back cannot bring
            // those values back.
            migrationBuilder.DropColumn(
                name: "Id",
                schema: "Dbo",
                table: "Acc_Order");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The SqlServer:Identity annotation "1, 1" re-creates Id as an identity column with
            // seed 1 and increment 1, so the values it gets after rollback come from that
            // sequence.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                schema: "Dbo",
                table: "Acc_Order",
                type: "int",
                nullable: false,
                defaultValue: 0)
                .Annotation("SqlServer:Identity", "1, 1");
        }
    }
}
