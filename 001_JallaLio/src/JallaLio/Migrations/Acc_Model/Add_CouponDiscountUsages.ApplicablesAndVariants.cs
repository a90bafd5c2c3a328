/*
 * Schema migration for the database behind Acc_ModelContext: Up adds a nullable binary column to
 * Variants and creates two coupon-discount tables, one of which links discounts to variants
 * through a cascading foreign key, and Down removes all three changes. EF Core runs Up when the
 * migration is applied and Down when it is reverted, and both methods act only through the
 * MigrationBuilder they are given.
 */
#pragma warning disable CS8618, CS8625, CS8600, CS8602, CS8603

namespace JallaLio.Migrations.Acc_Model
{
    using global::System;
    using global::Microsoft.EntityFrameworkCore;
    using global::Microsoft.EntityFrameworkCore.Infrastructure;
    using global::Microsoft.EntityFrameworkCore.Migrations;
    using global::Microsoft.EntityFrameworkCore.Storage.ValueConversion;
    using global::Microsoft.EntityFrameworkCore.Metadata;
    using global::JallaLio.Model;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250612054502_Add_CouponDiscountUsages")]
    public partial class Add_CouponDiscountUsages : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing Variants rows need no value when it is added.
            migrationBuilder.AddColumn<byte[]>(
                name: "ImageData528",
                table: "Variants",
                type: "VARBINARY(MAX)",
                nullable: true);

            migrationBuilder.CreateTable(
                name: "CouponDiscountApplicables",
                columns: table => new
                {
                    DiscountId = table.Column<long>(type: "BIGINT", nullable: false),
                    ApplicableVariantsId = table.Column<long>(type: "BIGINT", nullable: false),
                    IgnoreQuantityConstraints = table.Column<bool>(type: "bit", nullable: true),
                    ApplicableVariantGroup = table.Column<string>(type: "NVARCHAR(255)", maxLength: 255, nullable: true)
                },
                constraints: table =>
                {
                    // The key covers DiscountId alone, so each discount can have at most one row
                    // here, and no foreign keys are declared on this table.
                    table.PrimaryKey("PK_CouponDiscountApplicables", x => x.DiscountId);
                });

            migrationBuilder.CreateTable(
                name: "CouponDiscountAssociatedVariant",
                columns: table => new
                {
                    DiscountForAssociatedVariantsId = table.Column<long>(type: "BIGINT", nullable: false),
                    VariantsId = table.Column<long>(type: "BIGINT", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key rejects duplicate discount-variant pairs; inserting (5,
                    // 12) twice fails.
                    table.PrimaryKey("PK_CouponDiscountAssociatedVariant", x => new { x.DiscountForAssociatedVariantsId, x.VariantsId });
                    // Only VariantsId references another table, so deleting a variant also removes
                    // its link rows.
                    table.ForeignKey(
                        name: "FK_CouponDiscountAssociatedVariant_Variants_VariantsId",
                        column: x => x.VariantsId,
                        principalTable: "Variants",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });



            // The primary key leads with DiscountForAssociatedVariantsId, so lookups by variant
            // alone rely on this separate index.
            migrationBuilder.CreateIndex(
                name: "IX_CouponDiscountAssociatedVariant_VariantsId",
                table: "CouponDiscountAssociatedVariant",
                column: "VariantsId");

        }

        /// <summary>
        /// The link table's foreign key points at Variants.Id rather than at ImageData528, so
        /// dropping that column last does not conflict with it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "CouponDiscountApplicables");

            migrationBuilder.DropTable(
                name: "CouponDiscountAssociatedVariant");

            migrationBuilder.DropColumn(
                name: "ImageData528",
                table: "Variants");
        }
    }
}
