/*
 * Entity Framework Core migration that adds a nullable Guid column TaxUnitGuid to
 * Dbo.Acc_ProductVahed in Up and drops it in Down, so applying then reverting leaves the table's
 * columns unchanged.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20230621111604_Add_TaxUnitGuid-to_ProductUnit")]
    public partial class Add_TaxUnitGuidto_ProductUnit : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable lets existing rows receive null, so no default value is needed.
            migrationBuilder.AddColumn<Guid>(
                name: "TaxUnitGuid",
                table: "Acc_ProductVahed",
                schema: "Dbo",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any TaxUnitGuid values stored since Up ran are lost when the column is dropped.
            migrationBuilder.DropColumn(
                name: "TaxUnitGuid",
                table: "Acc_ProductVahed",
                schema: "Dbo");
        }
    }
}
