/*
 * Adds a Coupon table and links four existing tables (Organization, CustomerWallet,
 * CustomerAddress, AppVersion) to it through a new CouponUuid column on each. Up adds the columns,
 * creates the table, puts a filtered unique index on each new column, and only then adds the
 * foreign keys, which need both the principal table and the column to exist. Down undoes these
 * steps in reverse dependency order: foreign keys first, then the table, indexes and columns.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231204053534_Add_CouponEntityRelation")]
    public partial class Add_CouponEntityRelation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each link column is nullable, so existing Organization rows get NULL here. That lets
            // the unique index and foreign key added later succeed on a table that already holds
            // data. The nvarchar(450) length keeps the value within SQL Server's 900-byte index
            // key limit, because 450 two-byte characters make 900 bytes.
            migrationBuilder.AddColumn<string>(
                name: "CouponUuid",
                table: "Organization",
                type: "nvarchar(450)",
                nullable: true);

            // This repeats the Organization step for CustomerWallet: a nullable link column, NULL
            // for every existing row.
            migrationBuilder.AddColumn<string>(
                name: "CouponUuid",
                table: "CustomerWallet",
                type: "nvarchar(450)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "CouponUuid",
                table: "CustomerAddress",
                type: "nvarchar(450)",
                nullable: true);

            // AppVersion gets the same nullable link; its index and foreign key are added further
            // down in this method.
            migrationBuilder.AddColumn<string>(
                name: "CouponUuid",
                table: "AppVersion",
                type: "nvarchar(450)",
                nullable: true);

            // The new table starts empty, so its non-nullable columns such as CouponType,
            // DuePeriod, StockQty, State, WasSync, VatFlag and DocType impose no backfill. Any
            // later insert must still supply them.
            migrationBuilder.CreateTable(
                name: "Coupon",
                columns: table => new
                {
                    CouponUuid = table.Column<string>(nullable: false),
                    PrevUuid = table.Column<string>(nullable: true),
                    OrganizationUuid = table.Column<string>(nullable: true),
                    CouponName = table.Column<string>(nullable: true),
                    CouponCode = table.Column<string>(nullable: true),
                    CouponType = table.Column<float>(nullable: false),
                    EffectiveDate = table.Column<DateTime>(nullable: true),
                    DuePeriod = table.Column<float>(nullable: false),
                    StockQty = table.Column<float>(nullable: false),
                    CreatedBy = table.Column<string>(nullable: true),
                    CreatedDate = table.Column<DateTime>(nullable: true),
                    ModifiedBy = table.Column<string>(nullable: true),
                    ModifiedDate = table.Column<DateTime>(nullable: true),
                    State = table.Column<int>(nullable: false),
                    CouponSetUuid = table.Column<string>(nullable: true),
                    CouponItems = table.Column<string>(nullable: true),
                    CouponCustomers = table.Column<string>(nullable: true),
                    CouponPromotionShops = table.Column<string>(nullable: true),
                    CouponBranches = table.Column<string>(nullable: true),
                    StockChanges = table.Column<string>(nullable: true),
                    CouponDynamicPrice = table.Column<string>(nullable: true),
                    PromotionLine = table.Column<string>(nullable: true),
                    Status = table.Column<int>(nullable: true),
                    WasSync = table.Column<int>(nullable: false),
                    VatFlag = table.Column<int>(nullable: false),
                    DocType = table.Column<int>(nullable: false),
                    CouponCodeOmise = table.Column<string>(nullable: true),
                    BahtOilWeight = table.Column<float>(nullable: true),
                    IsDuplicated = table.Column<int>(nullable: true),
                    IsSyncShopOrder = table.Column<int>(nullable: true),
                    IsSyncCentralCoupon = table.Column<int>(nullable: true),
                    StockCall = table.Column<float>(nullable: true),
                    ActiveDate = table.Column<DateTime>(nullable: true),
                    ExpireDate = table.Column<DateTime>(nullable: true),
                    MarketOrderDocNo = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // CouponUuid is the principal key that all four foreign keys below point at,
                    // so it must exist before those keys are added.
                    table.PrimaryKey("PK_Coupon", x => x.CouponUuid);
                });

            // The index is unique but filtered to non-null values, so any number of Organization
            // rows may have no coupon. Two rows with the same CouponUuid are rejected, which
            // allows at most one Organization per coupon. The bracketed column name is SQL Server
            // syntax.
            migrationBuilder.CreateIndex(
                name: "IX_Organization_CouponUuid",
                table: "Organization",
                column: "CouponUuid",
                unique: true,
                filter: "[CouponUuid] IS NOT NULL");

            // This applies the same one-row-per-coupon rule to CustomerWallet while still allowing
            // many NULLs.
            migrationBuilder.CreateIndex(
                name: "IX_CustomerWallet_CouponUuid",
                table: "CustomerWallet",
                column: "CouponUuid",
                unique: true,
                filter: "[CouponUuid] IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_CustomerAddress_CouponUuid",
                table: "CustomerAddress",
                column: "CouponUuid",
                unique: true,
                filter: "[CouponUuid] IS NOT NULL");

            // This is the last filtered unique index; all four linked tables now allow at most one
            // row per coupon.
            migrationBuilder.CreateIndex(
                name: "IX_AppVersion_CouponUuid",
                table: "AppVersion",
                column: "CouponUuid",
                unique: true,
                filter: "[CouponUuid] IS NOT NULL");

            // With Restrict, deleting a Coupon row fails while any AppVersion row still references
            // it, and rows are not cascaded or nulled. A non-null CouponUuid must match an
            // existing Coupon key.
            migrationBuilder.AddForeignKey(
                name: "FK_AppVersion_Coupon_CouponUuid",
                table: "AppVersion",
                column: "CouponUuid",
                principalTable: "Coupon",
                principalColumn: "CouponUuid",
                onDelete: ReferentialAction.Restrict);

            // CustomerAddress gets the same Restrict rule, so a referenced coupon cannot be
            // deleted here either.
            migrationBuilder.AddForeignKey(
                name: "FK_CustomerAddress_Coupon_CouponUuid",
                table: "CustomerAddress",
                column: "CouponUuid",
                principalTable: "Coupon",
                principalColumn: "CouponUuid",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_CustomerWallet_Coupon_CouponUuid",
                table: "CustomerWallet",
                column: "CouponUuid",
                principalTable: "Coupon",
                principalColumn: "CouponUuid",
                onDelete: ReferentialAction.Restrict);

            // This is the last of the four Restrict keys. After it, a Coupon row can only be
            // deleted once no row in any of the four tables points at it.
            migrationBuilder.AddForeignKey(
                name: "FK_Organization_Coupon_CouponUuid",
                table: "Organization",
                column: "CouponUuid",
                principalTable: "Coupon",
                principalColumn: "CouponUuid",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign keys go first because the database will not drop the Coupon table while
            // constraints still reference it.
            migrationBuilder.DropForeignKey(
                name: "FK_AppVersion_Coupon_CouponUuid",
                table: "AppVersion");

            migrationBuilder.DropForeignKey(
                name: "FK_CustomerAddress_Coupon_CouponUuid",
                table: "CustomerAddress");

            migrationBuilder.DropForeignKey(
                name: "FK_CustomerWallet_Coupon_CouponUuid",
                table: "CustomerWallet");

            migrationBuilder.DropForeignKey(
                name: "FK_Organization_Coupon_CouponUuid",
                table: "Organization");

            // Dropping the table removes every stored coupon; running Down does not preserve that
            // data.
            migrationBuilder.DropTable(
                name: "Coupon");

            // The indexes are dropped before their columns because SQL Server refuses to drop a
            // column that an index still depends on.
            migrationBuilder.DropIndex(
                name: "IX_Organization_CouponUuid",
                table: "Organization");

            migrationBuilder.DropIndex(
                name: "IX_CustomerWallet_CouponUuid",
                table: "CustomerWallet");

            migrationBuilder.DropIndex(
                name: "IX_CustomerAddress_CouponUuid",
                table: "CustomerAddress");

            migrationBuilder.DropIndex(
                name: "IX_AppVersion_CouponUuid",
                table: "AppVersion");

            // Dropping the link columns discards any coupon links stored in them, and this leaves
            // the four tables as they were before Up.
            migrationBuilder.DropColumn(
                name: "CouponUuid",
                table: "Organization");

            migrationBuilder.DropColumn(
                name: "CouponUuid",
                table: "CustomerWallet");

            migrationBuilder.DropColumn(
                name: "CouponUuid",
                table: "CustomerAddress");

            // This is the final step of Down; at this point nothing created by Up remains.
            migrationBuilder.DropColumn(
                name: "CouponUuid",
                table: "AppVersion");
        }
    }
}
