/*
 * An EF Core migration for Acc_ModelContext. Up adds a nullable decimal price column to
 * WorkFlowPriceRelationModel and creates ProductGroupCode, a table that links
 * CodeVarrantyPartsModel rows to ProductGroupModel rows with a base price and count. It also
 * narrows LegalFactorDetailModel.Quantity to decimal(10,2). Down reverses each step.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230713061810_Add_ProductGroupRelation")]
    public partial class Add_ProductGroupRelation : Migration
    {
        /// <summary>
        /// EF runs this when the database is migrated forward past this migration's id.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, existing rows get NULL and need no default value.
            migrationBuilder.AddColumn<decimal>(
                name: "ProductGroupWorkFlowPrice",
                table: "WorkFlowPriceRelationModel",
                type: "decimal(18,2)",
                nullable: true);
            migrationBuilder.CreateTable(
                name: "ProductGroupCode",
                columns: table => new
                {
                    CodeVrtualPartsTitleRef = table.Column<string>(nullable: false),
                    CodeVrtualPartsTitle = table.Column<string>(nullable: true),
                    TmpCodeVrtualPartsModelRef = table.Column<string>(nullable: true),
                    PriceBase = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Count = table.Column<int>(nullable: true),
                    PgCodeRef = table.Column<string>(nullable: false)
                },
                constraints: table =>
                {
                    // With a composite key, a parts title can join many groups, but each
                    // title-group pair can appear only once.
                    table.PrimaryKey("PK_ProductGroupCode", x => new { x.CodeVrtualPartsTitleRef, x.PgCodeRef });
                    // Cascade means deleting a parts row also removes its ProductGroupCode rows.
                    table.ForeignKey(
                        name: "FK_ProductGroupCode_CodeVarrantyPartsModel_CodeVrtualPartsTitleRef",
                        column: x => x.CodeVrtualPartsTitleRef,
                        principalTable: "CodeVarrantyPartsModel",
                        principalColumn: "CodeVrtualPartsTitle",
                        onDelete: ReferentialAction.Cascade);
                    // In the same way, deleting a product group removes its link rows.
                    table.ForeignKey(
                        name: "FK_ProductGroupCode_ProductGroupModel_PgCodeRef",
                        column: x => x.PgCodeRef,
                        principalTable: "ProductGroupModel",
                        principalColumn: "PgCode",
                        onDelete: ReferentialAction.Cascade);
                });
            // PgCodeRef is the second key column, so the primary key index does not serve lookups
            // by group alone.
            migrationBuilder.CreateIndex(
                name: "IX_ProductGroupCode_PgCodeRef",
                table: "ProductGroupCode",
                column: "PgCodeRef");
            // Existing values must have at most 8 digits before the point: 99999999.99 fits,
            // 123456789.00 does not.
            migrationBuilder.AlterColumn<decimal>(
                name: "Quantity",
                table: "LegalFactorDetailModel",
                type: "decimal(10,2)",
                precision: 10,
                scale: 2,
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(18,2)",
                oldNullable: true);
        }
        /// <summary>
        /// The table is dropped first, which also removes its foreign keys and index.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "ProductGroupCode");
            migrationBuilder.DropColumn(
                name: "ProductGroupWorkFlowPrice",
                table: "WorkFlowPriceRelationModel");
            // Widening back to decimal(18,2) keeps every stored value.
            migrationBuilder.AlterColumn<decimal>(
                name: "Quantity",
                table: "LegalFactorDetailModel",
                type: "decimal(18,2)",
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(10,2)",
                oldPrecision: 10,
                oldScale: 2,
                oldNullable: true);
        }
    }
}
