/*
 * An EF Core migration for Acc_ModelContext. It widens the unique Acc_Order index on (FactorType,
 * Id2) to also cover Status, and drops the ReferenceType and Status columns from the depot receipt
 * tables. It then adds a unique (Type, Id2) index on Acc_DepotReceipt. Down undoes each step, but
 * it re-adds the dropped columns empty or with defaults, so their old values do not come back.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20240110072553_Improve_DepotReceipt_Index")]
public partial class Improve_DepotReceipt_Index : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The old index must be dropped before the wider one is built. After this change, rows
        // (FactorType 1, Id2 5, Status 0) and (1, 5, 1) can both exist.
        migrationBuilder.DropIndex(
            name: "IX_Order_ID2_Type",
            table: "Acc_Order",
            schema: "Dbo");

        migrationBuilder.DropColumn(
            name: "ReferenceType",
            table: "Acc_DepotReceiptDetail",
            schema: "Dbo");

        migrationBuilder.DropColumn(
            name: "Status",
            table: "Acc_DepotReceiptDetail",
            schema: "Dbo");

        migrationBuilder.DropColumn(
            name: "Status",
            table: "Acc_DepotReceipt",
            schema: "Dbo");

        migrationBuilder.CreateIndex(
            name: "IX_Acc_Order_FactorType_Id2_Status",
            table: "Acc_Order",
            schema: "Dbo",
            columns: new[] { "FactorType", "Id2", "Status" },
            unique: true);

        // Creating this index fails if existing receipts already share a Type and Id2 pair.
        migrationBuilder.CreateIndex(
            name: "IX_Acc_DepotReceipt_Type_Id2",
            table: "Acc_DepotReceipt",
            schema: "Dbo",
            columns: new[] { "Type", "Id2" },
            unique: true);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropIndex(
            name: "IX_Acc_Order_FactorType_Id2_Status",
            table: "Acc_Order",
            schema: "Dbo");

        migrationBuilder.DropIndex(
            name: "IX_Acc_DepotReceipt_Type_Id2",
            table: "Acc_DepotReceipt",
            schema: "Dbo");

        // Restored as nullable, so every existing row gets NULL here.
        migrationBuilder.AddColumn<short>(
            name: "ReferenceType",
            table: "Acc_DepotReceiptDetail",
            schema: "Dbo",
            type: "smallint",
            nullable: true);

        // A non-nullable column needs a default, so every existing row gets false.
        migrationBuilder.AddColumn<bool>(
            name: "Status",
            table: "Acc_DepotReceiptDetail",
            schema: "Dbo",
            type: "bit",
            nullable: false,
            defaultValue: false);

        migrationBuilder.AddColumn<bool>(
            name: "Status",
            table: "Acc_DepotReceipt",
            schema: "Dbo",
            type: "bit",
            nullable: false,
            defaultValue: false);

        // This fails if rows saved under the wider index share FactorType and Id2 and differ only
        // in Status.
        migrationBuilder.CreateIndex(
            name: "IX_Order_ID2_Type",
            table: "Acc_Order",
            schema: "Dbo",
            columns: new[] { "FactorType", "Id2" },
            unique: true);
    }
}
