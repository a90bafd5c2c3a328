/*
 * An EF Core migration that swaps the smallint PriceType column on Dbo.Acc_Barcode for a nullable
 * Guid PriceTypeGuid, filling it with a resource SQL script before the old column is dropped; Down
 * reverses the schema change.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20250105120557_Add_PriceTypeGuid_to_Barcode")]
public partial class Add_PriceTypeGuid_to_Barcode : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.AddColumn<Guid>(
            name: "PriceTypeGuid",
            table: "Acc_Barcode",
            schema: "Dbo",
            nullable: true);

        // This runs after PriceTypeGuid exists and before PriceType is dropped, so this is the
        // only point where the script can read both columns. It stays inside the migration's
        // transaction.
        migrationBuilder.Sql(Properties.Resources.InsertPriceTypeGuidToBarcode, suppressTransaction: false);

        migrationBuilder.DropColumn(
            name: "PriceType",
            table: "Acc_Barcode",
            schema: "Dbo");
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropColumn(
            name: "PriceTypeGuid",
            table: "Acc_Barcode",
            schema: "Dbo");

        // Every row gets 0 here, because PriceTypeGuid has already been dropped.
        migrationBuilder.AddColumn<short>(
            name: "PriceType",
            table: "Acc_Barcode",
            type: "smallint",
            schema: "Dbo",
            nullable: false,
            defaultValue: (short)0);
    }
}
