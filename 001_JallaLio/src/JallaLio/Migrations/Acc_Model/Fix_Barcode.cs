/*
 * Reshapes two SQL Server tables, Acc_OrderDetail and Acc_Barcode, as an Entity Framework Core
 * migration. Up removes the four Fee/Profit Moein/Tafsil columns from order details, along with
 * their foreign keys and indexes. It also removes DepotId and ExpireDate from barcodes. It then
 * adds a self-referencing GrouppingGuid, an IsOriginal flag and a per-product barcode Ordinal,
 * fills Ordinal with a ranking query, and only then enforces a unique (PrdGuid, Ordinal) index.
 * Down restores the old schema in reverse order, but data dropped by either direction comes back
 * only as nulls or defaults.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20240424055405_Fix_Barcode")]
    public partial class Fix_Barcode : Migration
    {
        /// <summary>
        /// Steps run top to bottom, and the order matters: foreign keys and indexes are dropped
        /// before the columns they cover, because SQL Server refuses to drop a column still
        /// referenced by a constraint or index.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each of the four foreign keys goes first, so the index and column beneath it can
            // then be removed.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Moein_FeeMoeinGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Tafsil_FeeTafsilGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Moein_ProfitMoeinGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Tafsil_ProfitTafsilGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_FeeMoeinGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_FeeTafsilGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_ProfitMoeinGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_ProfitTafsilGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            // Dropping these four columns discards their values for good; Down re-adds them, but
            // every row gets null.
            migrationBuilder.DropColumn(
                name: "FeeMoeinGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropColumn(
                name: "FeeTafsilGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropColumn(
                name: "ProfitMoeinGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropColumn(
                name: "ProfitTafsilGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            // Barcode depot and expiry values are lost here; Down brings the columns back filled
            // only with defaults.
            migrationBuilder.DropColumn(
                name: "DepotId",
                schema: "Dbo",
                table: "Acc_Barcode");

            migrationBuilder.DropColumn(
                name: "ExpireDate",
                schema: "Dbo",
                table: "Acc_Barcode");

            // GrouppingGuid is nullable, so existing rows get null and point to no other row; the
            // foreign key tying it to Acc_OrderDetail.Guid is added last.
            migrationBuilder.AddColumn<Guid>(
                name: "GrouppingGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                nullable: true);

            // Existing order detail rows all become false.
            migrationBuilder.AddColumn<bool>(
                name: "IsOriginal",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                nullable: false,
                defaultValue: false);

            // Every existing barcode starts at 0, so the unique (PrdGuid, Ordinal) index cannot be
            // built until the update below gives each product's barcodes distinct values.
            migrationBuilder.AddColumn<short>(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_Barcode",
                nullable: false,
                defaultValue: (short)0);

            // This plain index on the new column is created before the foreign key that uses it.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_GrouppingGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "GrouppingGuid");

            // The query numbers each product's barcodes from 1, ordered by CreateDate, and newId()
            // breaks ties randomly so equal dates still get different ranks. For example, barcodes
            // created at t1, t1 and t2 get 1 and 2 in random order for the t1 pair, then 3. The
            // ranks are matched back to rows by BarCode.
            migrationBuilder.Sql("update Acc_Barcode set Ordinal=Temp.Rank from Acc_Barcode inner join (select BarCode, RANK() over (partition by PrdGuid order by CreateDate,newId()) As Rank from Acc_Barcode) As Temp on Temp.BarCode=Acc_Barcode.BarCode");

            // The unique index must follow the backfill; if it ran first, any product with two or
            // more barcodes would collide on Ordinal 0 and the migration would fail.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Barcode_PrdGuid_Ordinal",
                schema: "Dbo",
                table: "Acc_Barcode",
                columns: new[] { "PrdGuid", "Ordinal" },
                unique: true);

            // The foreign key makes GrouppingGuid reference another row's Guid in the same table,
            // so an order detail can point at a sibling detail.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_OrderDetail_GrouppingGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "GrouppingGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_OrderDetail",
                principalColumn: "Guid");
        }

        /// <summary>
        /// Down undoes Up in mirror order: it drops the new foreign key and indexes before their
        /// columns, then re-adds the old columns before their indexes and foreign keys. Ordinal,
        /// IsOriginal and GrouppingGuid data are lost on the way down.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The self-referencing key is removed first, so the GrouppingGuid index and column can
            // be dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_OrderDetail_Acc_OrderDetail_GrouppingGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropIndex(
                name: "IX_Acc_OrderDetail_GrouppingGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            // Removing the unique index before dropping Ordinal keeps the column drop from being
            // blocked.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Barcode_PrdGuid_Ordinal",
                schema: "Dbo",
                table: "Acc_Barcode");

            migrationBuilder.DropColumn(
                name: "GrouppingGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropColumn(
                name: "IsOriginal",
                schema: "Dbo",
                table: "Acc_OrderDetail");

            migrationBuilder.DropColumn(
                name: "Ordinal",
                schema: "Dbo",
                table: "Acc_Barcode");

            // Every row gets null here because Up discarded the original values; nullable columns
            // let the restore succeed without data.
            migrationBuilder.AddColumn<Guid>(
                name: "FeeMoeinGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "FeeTafsilGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "ProfitMoeinGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "ProfitTafsilGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                type: "uniqueidentifier",
                nullable: true);

            // DepotId is non-nullable, so every existing barcode receives 0.
            migrationBuilder.AddColumn<short>(
                name: "DepotId",
                schema: "Dbo",
                table: "Acc_Barcode",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);

            // Restored barcodes get the earliest SQL datetime value rather than their former expiry.
            migrationBuilder.AddColumn<DateTime>(
                name: "ExpireDate",
                schema: "Dbo",
                table: "Acc_Barcode",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // The indexes are recreated ahead of the foreign keys, so each restored key column
            // already has an index when its constraint is added.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_FeeMoeinGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "FeeMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_FeeTafsilGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "FeeTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_ProfitMoeinGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "ProfitMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_OrderDetail_ProfitTafsilGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "ProfitTafsilGuid");

            // Every restored column is null at this point, so existing rows satisfy these foreign
            // keys as soon as they are created.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Moein_FeeMoeinGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "FeeMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Tafsil_FeeTafsilGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "FeeTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Moein_ProfitMoeinGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "ProfitMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_OrderDetail_Acc_Tafsil_ProfitTafsilGuid",
                schema: "Dbo",
                table: "Acc_OrderDetail",
                column: "ProfitTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid");
        }
    }
}
