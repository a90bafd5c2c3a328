/*
 * Adds a required AttributeGuid column to Acc_ProductAttributeRelation in the Dbo schema, fills it
 * for existing rows from the attribute that owns each row's attribute value, then indexes it and
 * links it to Acc_ProductAttribute by a cascading foreign key. Down removes the key, index and
 * column in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231213055710_Add_AttributeGuid_to_AttributeRelation")]
    public partial class Add_AttributeGuid_to_AttributeRelation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "AttributeGuid",
                table: "Acc_ProductAttributeRelation",
                nullable: false,
                schema: "Dbo",
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // The backfill runs before the foreign key is added, so existing rows already hold
            // attribute keys when the constraint is created. It follows relation to value through
            // AttributeValueGuid, then value to attribute through MasterGuid. Rows with no
            // matching value keep the column default.
            migrationBuilder.Sql("update Acc_ProductAttributeRelation set AttributeGuid=Acc_ProductAttribute.Guid from Acc_ProductAttributeRelation inner join Acc_ProductAttributeValue on Acc_ProductAttributeValue.Guid=Acc_ProductAttributeRelation.AttributeValueGuid inner join Acc_ProductAttribute on Acc_ProductAttribute.Guid=Acc_ProductAttributeValue.MasterGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductAttributeRelation_AttributeGuid",
                table: "Acc_ProductAttributeRelation",
                column: "AttributeGuid",
                schema: "Dbo");

            // Cascade means deleting an attribute also deletes its relation rows.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ProductAttributeRelation_Acc_ProductAttribute_AttributeGuid",
                table: "Acc_ProductAttributeRelation",
                column: "AttributeGuid",
                principalTable: "Acc_ProductAttribute",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.Cascade);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key is dropped first, since the column cannot be dropped while a
            // constraint references it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ProductAttributeRelation_Acc_ProductAttribute_AttributeGuid",
                table: "Acc_ProductAttributeRelation",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductAttributeRelation_AttributeGuid",
                table: "Acc_ProductAttributeRelation",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "AttributeGuid",
                table: "Acc_ProductAttributeRelation",
                schema: "Dbo");
        }
    }
}
