/*
 * Reshapes the product attribute schema so that products link to individual attribute values
 * instead of to whole attributes. Up moves values out of Acc_ProductAttribute into a new
 * Acc_ProductAttributeValue table, whose MasterGuid points at the owning attribute. It also
 * rebuilds Acc_ProductAttributeRelation around an AttributeValueGuid column, and Down reverses
 * each step. Both directions drop constraints and indexes before the columns they cover, and
 * rebuild them only after their columns and principal tables exist. Stored attribute values and
 * relation rows are not carried across in either direction.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model;

/// <inheritdoc />
[DbContext(typeof(Acc_ModelContext))]
[Migration("20230915111903_Fix_ProductAttributes")]
public partial class Fix_ProductAttributes : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The foreign key and its supporting index depend on AttributeGuid, so they go before the
        // column, because SQL Server refuses to drop a column that a constraint or index still
        // uses.
        migrationBuilder.DropForeignKey(
                name: "FK_Acc_ProductAttributeRelation_Acc_ProductAttribute_AttributeGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

        // The primary key is the pair ProductGuid and AttributeGuid, so it must also be removed
        // before AttributeGuid can be dropped.
        migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_ProductAttributeRelation",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

        migrationBuilder.DropIndex(
                name: "IX_Acc_ProductAttributeRelation_AttributeGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

        migrationBuilder.DropColumn(
                name: "AttributeGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

        // Dropping this column discards every stored attribute value, and the new value table
        // created below starts empty.
        migrationBuilder.DropColumn(
                name: "Value",
                schema: "Dbo",
                table: "Acc_ProductAttribute");

        // The remaining rows no longer name an attribute or a value, so they are cleared before
        // the new key and foreign key are built.
        migrationBuilder.Sql("DELETE FROM [Dbo].[Acc_ProductAttributeRelation];");

        // A non-nullable column added to an existing table needs a default, but the table was just
        // emptied, so no existing row receives it.
        migrationBuilder.AddColumn<Guid>(
                name: "AttributeValueGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

        // Narrowing Name to 500 characters makes SQL Server reject the change if any stored name
        // is longer, which stops the migration at this step.
        migrationBuilder.AlterColumn<string>(
                name: "Name",
                schema: "Dbo",
                table: "Acc_ProductAttribute",
                maxLength: 500,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)");

        // The new composite key allows one row per product and attribute value, so a product can
        // carry several values of one attribute but not the same value twice.
        migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_ProductAttributeRelation",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation",
                columns: new[] { "ProductGuid", "AttributeValueGuid" });

        migrationBuilder.CreateTable(
                name: "Acc_ProductAttributeValue",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    Value = table.Column<string>(maxLength: 500, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_ProductAttributeValue", x => x.Guid);
                    // NoAction means an attribute cannot be deleted while values still reference
                    // it, so its values must be removed first.
                    table.ForeignKey(
                            name: "FK_Acc_ProductAttributeValue_Acc_ProductAttribute_MasterGuid",
                            column: x => x.MasterGuid,
                            principalSchema: "Dbo",
                            principalTable: "Acc_ProductAttribute",
                            principalColumn: "Guid",
                            onDelete: ReferentialAction.NoAction);
                });

        // The primary key leads with ProductGuid, so finding the products that use a given value
        // needs this separate index, which also backs the foreign key added below.
        migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductAttributeRelation_AttributeValueGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation",
                column: "AttributeValueGuid");

        migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductAttributeValue_MasterGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeValue",
                column: "MasterGuid");

        // Added last because its principal table is created above; cascade means deleting an
        // attribute value also deletes the relation rows that assign it to products.
        migrationBuilder.AddForeignKey(
                name: "FK_Acc_ProductAttributeRelation_Acc_ProductAttributeValue_AttributeValueGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation",
                column: "AttributeValueGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_ProductAttributeValue",
                principalColumn: "Guid",
                onDelete: ReferentialAction.Cascade);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Dropped first, since the table it references is removed next.
        migrationBuilder.DropForeignKey(
                name: "FK_Acc_ProductAttributeRelation_Acc_ProductAttributeValue_AttributeValueGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

        // Dropping the table discards all attribute values, and they are not copied back into
        // Acc_ProductAttribute.
        migrationBuilder.DropTable(
                name: "Acc_ProductAttributeValue",
                schema: "Dbo");

        migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_ProductAttributeRelation",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

        migrationBuilder.DropIndex(
                name: "IX_Acc_ProductAttributeRelation_AttributeValueGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

        migrationBuilder.DropColumn(
                name: "AttributeValueGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

        // The rows no longer name an attribute, so they are cleared before the old key returns.
        migrationBuilder.Sql("DELETE FROM [Dbo].[Acc_ProductAttributeRelation];");

        migrationBuilder.AddColumn<Guid>(
                name: "AttributeGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

        // Widening Name back to nvarchar(max) cannot truncate any stored name.
        migrationBuilder.AlterColumn<string>(
                name: "Name",
                schema: "Dbo",
                table: "Acc_ProductAttribute",
                type: "nvarchar(max)",
                nullable: false,
                oldClrType: typeof(string),
                oldMaxLength: 500);

        // Every existing attribute gets the column default here, because its earlier values went
        // with the dropped table.
        migrationBuilder.AddColumn<string>(
                name: "Value",
                schema: "Dbo",
                table: "Acc_ProductAttribute",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

        // Restores the old key, so each product links to a given attribute at most once.
        migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_ProductAttributeRelation",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation",
                columns: new[] { "ProductGuid", "AttributeGuid" });

        migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductAttributeRelation_AttributeGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation",
                column: "AttributeGuid");

        // Restores cascade delete, so removing an attribute removes the relation rows that point
        // at it.
        migrationBuilder.AddForeignKey(
                name: "FK_Acc_ProductAttributeRelation_Acc_ProductAttribute_AttributeGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation",
                column: "AttributeGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_ProductAttribute",
                principalColumn: "Guid",
                onDelete: ReferentialAction.Cascade);
    }
}
