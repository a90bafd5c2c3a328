/*
 * An Entity Framework Core migration that moves product attribute values out of
 * Acc_ProductAttribute into a new Acc_ProductAttributeValue table. Relation rows then link a
 * product to a single value instead of to an attribute. Up tears down the old relation key and
 * clears the relation table. It then adds the new column, key, table, indexes and foreign keys in
 * an order where each constraint's columns and target table exist first. Down reverses these steps
 * in the opposite order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230915111903_Fix_ProductAttributes")]
    public partial class Fix_ProductAttributes : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign key goes first because the primary key, index and column dropped below
            // are what it depends on, and SQL Server refuses to drop a column still used by a
            // constraint.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ProductAttributeRelation_Acc_ProductAttribute_AttributeGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_ProductAttributeRelation",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

            // The index covers AttributeGuid, so it has to be removed before that column can be
            // dropped on the next step.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ProductAttributeRelation_AttributeGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

            migrationBuilder.DropColumn(
                name: "AttributeGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

            // Dropping this column discards every stored attribute value, and nothing in this
            // migration copies them into the new value table.
            migrationBuilder.DropColumn(
                name: "Value",
                schema: "Dbo",
                table: "Acc_ProductAttribute");

            // Existing relation rows cannot point to any row of the new value table, so they are
            // removed before the new column, key and foreign key are added.
            migrationBuilder.Sql("DELETE FROM [Dbo].[Acc_ProductAttributeRelation];");

            // The table is empty at this point, so the default only satisfies the non-null column.
            migrationBuilder.AddColumn<Guid>(
                name: "AttributeValueGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Shrinking Name from nvarchar(max) to 500 characters makes SQL Server reject the
            // migration if any existing name is longer than 500 characters.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                schema: "Dbo",
                table: "Acc_ProductAttribute",
                maxLength: 500,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)");

            // The composite key lets a product link to each value once: rows (P, V1) and (P, V2)
            // are accepted, but a second (P, V1) is rejected.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_ProductAttributeRelation",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation",
                columns: new[] { "ProductGuid", "AttributeValueGuid" });

            // Each value row belongs to one attribute through MasterGuid, so one attribute can own
            // many values.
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
                    // With NoAction, the database refuses to delete an attribute while any value
                    // row still points to it, rather than removing those values.
                    table.ForeignKey(
                        name: "FK_Acc_ProductAttributeValue_Acc_ProductAttribute_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_ProductAttribute",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // This index matches the foreign key added last, so lookups and cascade deletes from
            // value to relation rows can seek on AttributeValueGuid.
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

            // This is added only after both the column and the value table exist. Cascade means
            // deleting a value also deletes every relation row that uses it.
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
            // This is dropped first because the value table it references cannot be dropped while
            // a foreign key still points to it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ProductAttributeRelation_Acc_ProductAttributeValue_AttributeValueGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation");

            migrationBuilder.DropTable(
                name: "Acc_ProductAttributeValue",
                schema: "Dbo");

            // The primary key includes AttributeValueGuid, so it must go before that column is
            // dropped below.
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

            // Relation rows left in the table keep their ProductGuid and receive this column's
            // default value, because Down deletes no rows.
            migrationBuilder.AddColumn<Guid>(
                name: "AttributeGuid",
                schema: "Dbo",
                table: "Acc_ProductAttributeRelation",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AlterColumn<string>(
                name: "Name",
                schema: "Dbo",
                table: "Acc_ProductAttribute",
                type: "nvarchar(max)",
                oldClrType: typeof(string),
                oldMaxLength: 500);

            // The recreated Value column holds an empty string for every existing attribute, since
            // the values removed by Up are not restored.
            migrationBuilder.AddColumn<string>(
                name: "Value",
                schema: "Dbo",
                table: "Acc_ProductAttribute",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            // The key is rebuilt only after AttributeGuid exists again, restoring one row per
            // product and attribute pair.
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

            // This runs last, after the referenced column, key and index are back in place, and
            // cascades attribute deletes to their relation rows.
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
}
