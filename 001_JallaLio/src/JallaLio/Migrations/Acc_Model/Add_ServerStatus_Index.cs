/*
 * Swaps a plain ServerStatus index for a filtered, covering one on a set of tables in the "Dbo"
 * schema of the database behind Acc_ModelContext, and can undo the swap. Up first drops the seven
 * existing IX_<table>_ServerStatus indexes, because the new indexes reuse those exact names and
 * SQL Server will not create a second index with the same name on a table. It then creates 35
 * indexes keyed on ServerStatus. Each holds only rows whose ServerStatus is 0 or 3, and each
 * carries Guid as an included column. Down drops all 35 and rebuilds only the seven plain indexes,
 * so the two methods must stay mirror images: a table added to or removed from one list needs the
 * matching step in the other.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <summary>
    /// اضافه کردن Filtered Index روی ServerStatus برای بهبود کارایی Sync تمام جداول
    /// </summary>
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260329080512_Add_ServerStatus_Index")]
    public partial class Add_ServerStatus_Index : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ============ Acc_UserAcc ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_UserAcc_ServerStatus",
                table: "Acc_UserAcc",
                schema: "Dbo");

            // ============ Acc_Reception ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Reception_ServerStatus",
                table: "Acc_Reception",
                schema: "Dbo");

            // ============ Acc_ProductPriceLevel ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductPriceLevel_ServerStatus",
                table: "Acc_ProductPriceLevel",
                schema: "Dbo");

            // ============ Acc_Product ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_ServerStatus",
                table: "Acc_Product",
                schema: "Dbo");

            // ============ Acc_Pardakht ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Pardakht_ServerStatus",
                table: "Acc_Pardakht",
                schema: "Dbo");

            // ============ Acc_Customer ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Customer_ServerStatus",
                table: "Acc_Customer",
                schema: "Dbo");

            // ============ Acc_Cashier ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Cashier_ServerStatus",
                table: "Acc_Cashier",
                schema: "Dbo");

            // ============ Acc_ViewCheckSh ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewCheckSh_ServerStatus",
                table: "Acc_ViewCheckSh",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_ViewCheckM ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ViewCheckM_ServerStatus",
                table: "Acc_ViewCheckM",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_UserAcc ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_UserAcc_ServerStatus",
                table: "Acc_UserAcc",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Tax ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tax_ServerStatus",
                table: "Acc_Tax",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_TafsilGroup ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_TafsilGroup_ServerStatus",
                table: "Acc_TafsilGroup",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Tafsil ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tafsil_ServerStatus",
                table: "Acc_Tafsil",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_SanadStatusReport ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadStatusReport_ServerStatus",
                table: "Acc_SanadStatusReport",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_SanadPrint ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_SanadPrint_ServerStatus",
                table: "Acc_SanadPrint",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Sanad ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Sanad_ServerStatus",
                table: "Acc_Sanad",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_ReceptionCheck ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionCheck_ServerStatus",
                table: "Acc_ReceptionCheck",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Reception ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Reception_ServerStatus",
                table: "Acc_Reception",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_ProductVahed ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductVahed_ServerStatus",
                table: "Acc_ProductVahed",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_ProductPriceLevel ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceLevel_ServerStatus",
                table: "Acc_ProductPriceLevel",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_ProductGroup ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductGroup_ServerStatus",
                table: "Acc_ProductGroup",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Product ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_ServerStatus",
                table: "Acc_Product",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_PrdSerial ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdSerial_ServerStatus",
                table: "Acc_PrdSerial",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_PrdAnbarGardani ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PrdAnbarGardani_ServerStatus",
                table: "Acc_PrdAnbarGardani",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_PardakhtCheckSh ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtCheckSh_ServerStatus",
                table: "Acc_PardakhtCheckSh",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Pardakht ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Pardakht_ServerStatus",
                table: "Acc_Pardakht",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Order ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Order_ServerStatus",
                table: "Acc_Order",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Moein ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Moein_ServerStatus",
                table: "Acc_Moein",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_LastPrice ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_LastPrice_ServerStatus",
                table: "Acc_LastPrice",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Kol ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Kol_ServerStatus",
                table: "Acc_Kol",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Depot ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Depot_ServerStatus",
                table: "Acc_Depot",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_CustomerTitle ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CustomerTitle_ServerStatus",
                table: "Acc_CustomerTitle",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_CustomerRole ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CustomerRole_ServerStatus",
                table: "Acc_CustomerRole",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_CustomerGroup ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CustomerGroup_ServerStatus",
                table: "Acc_CustomerGroup",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Customer ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Customer_ServerStatus",
                table: "Acc_Customer",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_CouponDiscount ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CouponDiscount_ServerStatus",
                table: "Acc_CouponDiscount",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_CashiersLog ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CashiersLog_ServerStatus",
                table: "Acc_CashiersLog",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Cashier ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Cashier_ServerStatus",
                table: "Acc_Cashier",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_AghsatShakhsi ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatShakhsi_ServerStatus",
                table: "Acc_AghsatShakhsi",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_AghsatM_Group ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatM_Group_ServerStatus",
                table: "Acc_AghsatM_Group",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_AghsatAshkhas ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatAshkhas_ServerStatus",
                table: "Acc_AghsatAshkhas",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });

            // ============ Acc_Accounts ============
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Accounts_ServerStatus",
                table: "Acc_Accounts",
                column: "ServerStatus",
                schema: "Dbo",
                filter: "[ServerStatus] IN (0,3)")
                .Annotation("SqlServer:Include", new[] { "Guid" });


        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // ============ Acc_ViewCheckSh ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_ViewCheckSh_ServerStatus",
                table: "Acc_ViewCheckSh",
                schema: "Dbo");

            // ============ Acc_ViewCheckM ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_ViewCheckM_ServerStatus",
                table: "Acc_ViewCheckM",
                schema: "Dbo");

            // ============ Acc_UserAcc ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_UserAcc_ServerStatus",
                table: "Acc_UserAcc",
                schema: "Dbo");

            // ============ Acc_Tax ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Tax_ServerStatus",
                table: "Acc_Tax",
                schema: "Dbo");

            // ============ Acc_TafsilGroup ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_TafsilGroup_ServerStatus",
                table: "Acc_TafsilGroup",
                schema: "Dbo");

            // ============ Acc_Tafsil ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Tafsil_ServerStatus",
                table: "Acc_Tafsil",
                schema: "Dbo");

            // ============ Acc_SanadStatusReport ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_SanadStatusReport_ServerStatus",
                table: "Acc_SanadStatusReport",
                schema: "Dbo");

            // ============ Acc_SanadPrint ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_SanadPrint_ServerStatus",
                table: "Acc_SanadPrint",
                schema: "Dbo");

            // ============ Acc_Sanad ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Sanad_ServerStatus",
                table: "Acc_Sanad",
                schema: "Dbo");

            // ============ Acc_ReceptionCheck ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionCheck_ServerStatus",
                table: "Acc_ReceptionCheck",
                schema: "Dbo");

            // ============ Acc_Reception ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Reception_ServerStatus",
                table: "Acc_Reception",
                schema: "Dbo");

            // ============ Acc_ProductVahed ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductVahed_ServerStatus",
                table: "Acc_ProductVahed",
                schema: "Dbo");

            // ============ Acc_ProductPriceLevel ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductPriceLevel_ServerStatus",
                table: "Acc_ProductPriceLevel",
                schema: "Dbo");

            // ============ Acc_ProductGroup ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductGroup_ServerStatus",
                table: "Acc_ProductGroup",
                schema: "Dbo");

            // ============ Acc_Product ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_ServerStatus",
                table: "Acc_Product",
                schema: "Dbo");

            // ============ Acc_PrdSerial ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdSerial_ServerStatus",
                table: "Acc_PrdSerial",
                schema: "Dbo");

            // ============ Acc_PrdAnbarGardani ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_PrdAnbarGardani_ServerStatus",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo");

            // ============ Acc_PardakhtCheckSh ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtCheckSh_ServerStatus",
                table: "Acc_PardakhtCheckSh",
                schema: "Dbo");

            // ============ Acc_Pardakht ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Pardakht_ServerStatus",
                table: "Acc_Pardakht",
                schema: "Dbo");

            // ============ Acc_Order ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Order_ServerStatus",
                table: "Acc_Order",
                schema: "Dbo");

            // ============ Acc_Moein ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Moein_ServerStatus",
                table: "Acc_Moein",
                schema: "Dbo");

            // ============ Acc_LastPrice ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_LastPrice_ServerStatus",
                table: "Acc_LastPrice",
                schema: "Dbo");

            // ============ Acc_Kol ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Kol_ServerStatus",
                table: "Acc_Kol",
                schema: "Dbo");

            // ============ Acc_Depot ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Depot_ServerStatus",
                table: "Acc_Depot",
                schema: "Dbo");

            // ============ Acc_CustomerTitle ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_CustomerTitle_ServerStatus",
                table: "Acc_CustomerTitle",
                schema: "Dbo");

            // ============ Acc_CustomerRole ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_CustomerRole_ServerStatus",
                table: "Acc_CustomerRole",
                schema: "Dbo");

            // ============ Acc_CustomerGroup ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_CustomerGroup_ServerStatus",
                table: "Acc_CustomerGroup",
                schema: "Dbo");

            // ============ Acc_Customer ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Customer_ServerStatus",
                table: "Acc_Customer",
                schema: "Dbo");

            // ============ Acc_CouponDiscount ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_CouponDiscount_ServerStatus",
                table: "Acc_CouponDiscount",
                schema: "Dbo");

            // ============ Acc_CashiersLog ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_CashiersLog_ServerStatus",
                table: "Acc_CashiersLog",
                schema: "Dbo");

            // ============ Acc_Cashier ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Cashier_ServerStatus",
                table: "Acc_Cashier",
                schema: "Dbo");

            // ============ Acc_AghsatShakhsi ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatShakhsi_ServerStatus",
                table: "Acc_AghsatShakhsi",
                schema: "Dbo");

            // ============ Acc_AghsatM_Group ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatM_Group_ServerStatus",
                table: "Acc_AghsatM_Group",
                schema: "Dbo");

            // ============ Acc_AghsatAshkhas ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatAshkhas_ServerStatus",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            // ============ Acc_Accounts ============
            migrationBuilder.DropIndex(
                name: "IX_Acc_Accounts_ServerStatus",
                table: "Acc_Accounts",
                schema: "Dbo");

            // Down ends here by rebuilding the seven plain indexes that Up dropped at its start.
            // Each must come after the DropIndex of the same name above; created earlier, it would
            // collide with the filtered index still holding that name. These calls pass no filter
            // and no "SqlServer:Include" annotation, so each index covers every row of its table
            // whatever its ServerStatus and stores only the key column. Once Down finishes, the
            // other 28 tables that Up indexed have no ServerStatus index at all, just as before Up
            // ran.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_UserAcc_ServerStatus",
                table: "Acc_UserAcc",
                column: "ServerStatus",
                schema: "Dbo");

            // Acc_Reception is one of the seven tables that had a ServerStatus index before Up
            // ran. Up replaced that index under the same name, so Down must put a full-table index
            // back rather than simply drop. With no filter, a query on any ServerStatus value can
            // seek this index. The filtered version only served predicates that fall inside 0 or
            // 3, and the optimizer will not choose a filtered index for a predicate outside that
            // range.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Reception_ServerStatus",
                table: "Acc_Reception",
                column: "ServerStatus",
                schema: "Dbo");

            // The size changes for this and the other rebuilt indexes. For example, if
            // Acc_ProductPriceLevel has 10,000 rows and 200 of them have ServerStatus 0 or 3, the
            // filtered index from Up holds 200 entries. This plain index holds all 10,000. Every
            // insert or update that touches ServerStatus on any row again maintains an entry here,
            // whatever its value.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceLevel_ServerStatus",
                table: "Acc_ProductPriceLevel",
                column: "ServerStatus",
                schema: "Dbo");

            // Without the Guid include that Up added, a lookup by ServerStatus on Acc_Product that
            // also reads Guid has to fetch each matching base row to get that column. The covering
            // index from Up answered such a query from the index alone.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_ServerStatus",
                table: "Acc_Product",
                column: "ServerStatus",
                schema: "Dbo");

            // Acc_Pardakht is restored with the same name, column and schema it had before Up. A
            // later migration or model snapshot that refers to IX_Acc_Pardakht_ServerStatus finds
            // the name whichever direction was last applied; only the filter and included column
            // differ.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Pardakht_ServerStatus",
                table: "Acc_Pardakht",
                column: "ServerStatus",
                schema: "Dbo");

            // The order of these seven CreateIndex calls does not matter, since each touches a
            // different table. What matters is that each one follows the DropIndex of its own name
            // earlier in Down.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Customer_ServerStatus",
                table: "Acc_Customer",
                column: "ServerStatus",
                schema: "Dbo");

            // Acc_Cashier is the last of the seven tables rebuilt. The set named here has to match
            // the seven DropIndex calls at the top of Up, table for table and name for name. If a
            // table were dropped there but not recreated here, Down would leave it without the
            // index it had before Up. If a table were recreated here that Up never dropped, Down
            // would fail on an index name that is already taken.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Cashier_ServerStatus",
                table: "Acc_Cashier",
                column: "ServerStatus",
                schema: "Dbo");
        }
    }
}
