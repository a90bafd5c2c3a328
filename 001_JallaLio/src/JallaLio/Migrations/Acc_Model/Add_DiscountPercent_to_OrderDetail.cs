/*
 * An Entity Framework Core migration for Acc_ModelContext that reshapes the Dbo schema. Up drops
 * two hotel link tables and creates three relation tables, indexed on their first Guid column. It
 * also adds a discount percent and its string form to both Acc_OrderDetail and Acc_Kardex, plus
 * two nullable datetime columns to Acc_Order. Down undoes each step in roughly reverse order and
 * rebuilds the two old tables and their indexes.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230812133515_Add_DiscountPercent_to_OrderDetail")]
    public partial class Add_DiscountPercent_to_OrderDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping these tables discards their rows, and Up copies nothing into the relation
            // tables created below, so existing customer and facility links do not survive a
            // forward migration.
            migrationBuilder.DropTable(
                name: "Hotel_CustomerRecipt",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_RoomFacilities",
                schema: "Dbo");

            // The column is NOT NULL on a table that may already hold rows, so the 0m default
            // fills every existing row. With decimal(18, 3), up to 15 digits sit before the point
            // and 3 after, so 12.5 is stored as 12.500.
            migrationBuilder.AddColumn<decimal>(
                name: "DiscountPercent",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // Nullable with no default, so existing order details get NULL here while their
            // numeric DiscountPercent reads 0; the value is capped at 50 characters.
            migrationBuilder.AddColumn<string>(
                name: "DiscountPercentString",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                maxLength: 50,
                nullable: true);

            // Both Acc_Order date columns are nullable, so existing orders get NULL in each and no
            // default is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "TasvieDate",
                schema: "Dbo",
                table: "Acc_Order",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "TasvieDateMoaser",
                schema: "Dbo",
                table: "Acc_Order",
                type: "datetime",
                nullable: true);

            // This pair matches the one added to Acc_OrderDetail, with the same store type,
            // nullability, default and 50-character limit.
            migrationBuilder.AddColumn<decimal>(
                name: "DiscountPercent",
                schema: "Dbo",
                table: "Acc_Kardex",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<string>(
                name: "DiscountPercentString",
                schema: "Dbo",
                table: "Acc_Kardex",
                maxLength: 50,
                nullable: true);

            // No store type is given for these Guid columns, so the provider's default Guid
            // mapping applies, whereas the tables recreated in Down name uniqueidentifier
            // explicitly.
            migrationBuilder.CreateTable(
                name: "Hotel_CustomerReciptRelation",
                schema: "Dbo",
                columns: table => new
                {
                    ReciptGuid = table.Column<Guid>(nullable: false),
                    CustomerGuid = table.Column<Guid>(nullable: false)
                });

            migrationBuilder.CreateTable(
                name: "Hotel_RoomFacilitiesRelation",
                schema: "Dbo",
                columns: table => new
                {
                    FacilitiesGuid = table.Column<Guid>(nullable: false),
                    RoomGuid = table.Column<Guid>(nullable: false)
                });

            // All eight amount columns are non-nullable decimal(18, 3) with no default, which
            // works because the table is new and starts empty.
            migrationBuilder.CreateTable(
                name: "Hotel_ServiceRecieptDetailRelation",
                schema: "Dbo",
                columns: table => new
                {
                    ServiceGuid = table.Column<Guid>(nullable: false),
                    RecieptGuid = table.Column<Guid>(nullable: false),
                    v10 = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    x2020Mehr = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    v15 = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    AvarezMahaliMablagh = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Kosoorat = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    v5 = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    v3 = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    TotalMablagh = table.Column<decimal>(type: "decimal(18, 3)", nullable: false)
                });

            // Each relation table gets an index on its first Guid column only (ReciptGuid,
            // FacilitiesGuid, ServiceGuid), so lookups by the second Guid column are not covered
            // by an index.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_CustomerReciptRelation_ReciptGuid",
                schema: "Dbo",
                table: "Hotel_CustomerReciptRelation",
                column: "ReciptGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_RoomFacilitiesRelation_FacilitiesGuid",
                schema: "Dbo",
                table: "Hotel_RoomFacilitiesRelation",
                column: "FacilitiesGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_ServiceRecieptDetailRelation_ServiceGuid",
                schema: "Dbo",
                table: "Hotel_ServiceRecieptDetailRelation",
                column: "ServiceGuid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down first drops the three tables Up created; any rows added to them since Up ran
            // are lost.
            migrationBuilder.DropTable(
                name: "Hotel_CustomerReciptRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_RoomFacilitiesRelation",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Hotel_ServiceRecieptDetailRelation",
                schema: "Dbo");

            // The six added columns are dropped next, which discards their values. This is safe to
            // run before the old tables are rebuilt because none of these steps depend on each
            // other.
            migrationBuilder.DropColumn(
                name: "DiscountPercent",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropColumn(
                name: "DiscountPercentString",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropColumn(
                name: "TasvieDate",
                schema: "Dbo",
                table: "Acc_Order");

            migrationBuilder.DropColumn(
                name: "TasvieDateMoaser",
                schema: "Dbo",
                table: "Acc_Order");

            migrationBuilder.DropColumn(
                name: "DiscountPercent",
                schema: "Dbo",
                table: "Acc_Kardex");

            migrationBuilder.DropColumn(
                name: "DiscountPercentString",
                schema: "Dbo",
                table: "Acc_Kardex");

            // The old tables come back with their original column types but empty, since Up
            // deleted their data.
            migrationBuilder.CreateTable(
                name: "Hotel_CustomerRecipt",
                schema: "Dbo",
                columns: table => new
                {
                    ReciptGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CustomerGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                });

            migrationBuilder.CreateTable(
                name: "Hotel_RoomFacilities",
                schema: "Dbo",
                columns: table => new
                {
                    FacilitiesGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RoomGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                });

            // The original index names are restored here. They follow the old table names, so they
            // do not collide with the relation-table indexes that Up created.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_CustomerRecipt_ReciptGuid",
                schema: "Dbo",
                table: "Hotel_CustomerRecipt",
                column: "ReciptGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Hotel_RoomFacilities_FacilitiesGuid",
                schema: "Dbo",
                table: "Hotel_RoomFacilities",
                column: "FacilitiesGuid");
        }
    }
}
