/*
 * Links coupons and gift data to new gift lists in the database schema. Up adds key columns to
 * GiftData and Coupon, creates the Gift and GiftList tables, indexes each foreign-key column and
 * then attaches restrictive foreign keys. Down drops the keys first, then the tables, indexes and
 * columns. Entity Framework Core ties the migration to Acc_ModelContext through the class
 * attributes, and the utf8mb4 annotations target MySQL.
 */
using JallaLio.Model;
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
            // The column is non-null with a default of 0, so rows already in GiftData receive 0
            // here when it is added.
            migrationBuilder.AddColumn<uint>(
                name: "CouponTemplateId",
                table: "GiftData",
                type: "int unsigned",
                nullable: false,
                defaultValue: 0u);

            // Existing GiftData rows also take 0 as their GiftListId.
            migrationBuilder.AddColumn<uint>(
                name: "GiftListId",
                table: "GiftData",
                type: "int unsigned",
                nullable: false,
                defaultValue: 0u);

            // Existing Coupon rows likewise start with a GiftListId of 0.
            migrationBuilder.AddColumn<uint>(
                name: "GiftListId",
                table: "Coupon",
                type: "int(11)",
                nullable: false,
                defaultValue: 0u);

            // Each Gift row pairs one coupon template with one gift list, and both references are
            // declared inline in the constraints block.
            migrationBuilder.CreateTable(
                name: "Gift",
                columns: table => new
                {
                    GiftId = table.Column<uint>(type: "int unsigned", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CouponTemplateId = table.Column<uint>(type: "int(11)", nullable: false),
                    GiftListId = table.Column<uint>(type: "int(11)", nullable: false)
                },
                constraints: table =>
                {
                    // MySQL names every primary key PRIMARY, so this name matches what the server
                    // reports.
                    table.PrimaryKey("PRIMARY", x => x.GiftId);
                    // With Restrict on update and delete, a CouponTemplate row cannot be deleted
                    // or have its key changed while a Gift row still points to it.
                    table.ForeignKey(
                        name: "Gift_ibfk_1",
                        column: x => x.CouponTemplateId,
                        principalTable: "CouponTemplate",
                        principalColumn: "CouponTemplateId",
                        onUpdate: ReferentialAction.Restrict,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "Gift_ibfk_2",
                        column: x => x.GiftListId,
                        principalTable: "GiftList",
                        principalColumn: "GiftListId",
                        onUpdate: ReferentialAction.Restrict,
                        onDelete: ReferentialAction.Restrict);
                })
                .Annotation("MySql:CharSet", "utf8mb4");

            // GiftList holds a name of up to 45 characters and a required free-text description.
            // Its GiftListId is the key referenced from Gift, GiftData and Coupon.
            migrationBuilder.CreateTable(
                name: "GiftList",
                columns: table => new
                {
                    GiftListId = table.Column<uint>(type: "int unsigned", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    GiftListName = table.Column<string>(type: "varchar(45)", maxLength: 45, nullable: false)
                        .Annotation("MySql:CharSet", "utf8mb4"),
                    GiftListDescription = table.Column<string>(type: "text", nullable: false)
                        .Annotation("MySql:CharSet", "utf8mb4")
                },
                constraints: table =>
                {
                    table.PrimaryKey("PRIMARY", x => x.GiftListId);
                })
                .Annotation("MySql:CharSet", "utf8mb4");

            // These indexes are created before the AddForeignKey calls below. MySQL needs an index
            // on each foreign-key column and will use these named ones instead of making its own.
            migrationBuilder.CreateIndex(
                name: "GiftData_FK_CouponTemplateId_idx",
                table: "GiftData",
                column: "CouponTemplateId");

            migrationBuilder.CreateIndex(
                name: "GiftData_FK_GiftListId_idx",
                table: "GiftData",
                column: "GiftListId");

            migrationBuilder.CreateIndex(
                name: "Coupon_FK_GiftListId_idx",
                table: "Coupon",
                column: "GiftListId");

            // Gift's two foreign-key columns are indexed as well.
            migrationBuilder.CreateIndex(
                name: "Gift_FK_CouponTemplateId_idx",
                table: "Gift",
                column: "CouponTemplateId");

            migrationBuilder.CreateIndex(
                name: "Gift_FK_GiftListId_idx",
                table: "Gift",
                column: "GiftListId");

            // From here on, Coupon.GiftListId values must match an existing GiftList row, and
            // Restrict blocks deleting a list that a coupon still uses.
            migrationBuilder.AddForeignKey(
                name: "Coupon_ibfk_2",
                table: "Coupon",
                column: "GiftListId",
                principalTable: "GiftList",
                principalColumn: "GiftListId",
                onUpdate: ReferentialAction.Restrict,
                onDelete: ReferentialAction.Restrict);

            // GiftData gets the same two restrictive references as Gift: one to CouponTemplate and
            // one to GiftList.
            migrationBuilder.AddForeignKey(
                name: "GiftData_ibfk_1",
                table: "GiftData",
                column: "CouponTemplateId",
                principalTable: "CouponTemplate",
                principalColumn: "CouponTemplateId",
                onUpdate: ReferentialAction.Restrict,
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "GiftData_ibfk_2",
                table: "GiftData",
                column: "GiftListId",
                principalTable: "GiftList",
                principalColumn: "GiftListId",
                onUpdate: ReferentialAction.Restrict,
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys go first because MySQL refuses to drop a table that a key still
            // references, or an index that a key is using.
            migrationBuilder.DropForeignKey(
                name: "Coupon_ibfk_2",
                table: "Coupon");

            migrationBuilder.DropForeignKey(
                name: "GiftData_ibfk_1",
                table: "GiftData");

            migrationBuilder.DropForeignKey(
                name: "GiftData_ibfk_2",
                table: "GiftData");

            // Gift is dropped before GiftList because Gift_ibfk_2 points into GiftList. Dropping
            // Gift also removes its own indexes and keys.
            migrationBuilder.DropTable(
                name: "Gift");

            migrationBuilder.DropTable(
                name: "GiftList");

            // Now that the GiftData and Coupon keys are gone, their supporting indexes can be
            // removed.
            migrationBuilder.DropIndex(
                name: "GiftData_FK_CouponTemplateId_idx",
                table: "GiftData");

            migrationBuilder.DropIndex(
                name: "GiftData_FK_GiftListId_idx",
                table: "GiftData");

            migrationBuilder.DropIndex(
                name: "Coupon_FK_GiftListId_idx",
                table: "Coupon");

            // Dropping the columns discards the values stored in them, and Down keeps no copy.
            migrationBuilder.DropColumn(
                name: "CouponTemplateId",
                table: "GiftData");

            migrationBuilder.DropColumn(
                name: "GiftListId",
                table: "GiftData");

            // Once GiftListId is gone, Coupon returns to the shape it had before Up ran.
            migrationBuilder.DropColumn(
                name: "GiftListId",
                table: "Coupon");
        }
    }
}
