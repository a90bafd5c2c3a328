/*
 * Adds an optional link from products to a new tax table, plus detail rows for each tax. Up adds
 * the nullable Acc_Product.TaxGuid column, creates Acc_Tax and then Acc_TaxDetail, which
 * references it, indexes both foreign-key columns, and finally ties TaxGuid to Acc_Tax. Down
 * undoes these steps, removing the product foreign key first so the tax tables can be dropped, and
 * removing the column last. Every object lives in the Dbo schema.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240402063158_Add_TaxClass")]
    public partial class Add_TaxClass : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing product rows stay valid and receive null instead of needing a
            // tax value when the column appears.
            migrationBuilder.AddColumn<Guid>(
                name: "TaxGuid",
                schema: "Dbo",
                table: "Acc_Product",
                nullable: true);

            migrationBuilder.CreateTable(
                name: "Acc_Tax",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Name = table.Column<string>(maxLength: 500, nullable: false),
                    Date = table.Column<DateTime>(type: "datetime", nullable: false),
                    Deleted = table.Column<bool>(nullable: false),
                    Disable = table.Column<short>(nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    CreateOrder = table.Column<int>(nullable: false),
                    CreateUserId = table.Column<string>(nullable: true),
                    ModifiedDate = table.Column<string>(nullable: true),
                    ModifiedUserId = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_Tax", x => x.Guid);
                });

            // Created after Acc_Tax because its foreign key on MasterGuid needs that table to
            // exist already.
            migrationBuilder.CreateTable(
                name: "Acc_TaxDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    Amount = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Disable = table.Column<short>(nullable: false),
                    Description = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_TaxDetail", x => x.Guid);
                    // With NoAction, deleting an Acc_Tax row that still has detail rows is refused
                    // by the database rather than cascading, so the details must be removed first.
                    table.ForeignKey(
                        name: "FK_Acc_TaxDetail_Acc_Tax_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tax",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // Indexes the new foreign-key column so lookups and constraint checks from Acc_Product
            // to Acc_Tax need not scan the table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_TaxGuid",
                schema: "Dbo",
                table: "Acc_Product",
                column: "TaxGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_TaxDetail_MasterGuid",
                schema: "Dbo",
                table: "Acc_TaxDetail",
                column: "MasterGuid");

            // Added only once Acc_Tax exists; NoAction means a tax still referenced by any product
            // cannot be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Product_Acc_Tax_TaxGuid",
                schema: "Dbo",
                table: "Acc_Product",
                column: "TaxGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tax",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Has to run before Acc_Tax is dropped, because the table cannot be removed while this
            // constraint still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Product_Acc_Tax_TaxGuid",
                schema: "Dbo",
                table: "Acc_Product");

            // Dropped before Acc_Tax because its own foreign key points at that table.
            migrationBuilder.DropTable(
                name: "Acc_TaxDetail",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_Tax",
                schema: "Dbo");

            // The index covering TaxGuid must be removed before the column itself can be dropped.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_TaxGuid",
                schema: "Dbo",
                table: "Acc_Product");

            // Dropping the column discards any product-to-tax links that were stored in it.
            migrationBuilder.DropColumn(
                name: "TaxGuid",
                schema: "Dbo",
                table: "Acc_Product");
        }
    }
}
