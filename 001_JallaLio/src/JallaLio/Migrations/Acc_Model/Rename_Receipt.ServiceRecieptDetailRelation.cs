/*
 * Adds an Entity Framework Core migration step that creates a many-to-many link table between
 * receipt detail rows and product rows. Up builds the table from two non-null Guid columns, makes
 * the pair its primary key, and ties each column to the Guid column of its principal table in the
 * Dbo schema.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230814100650_Rename_Receipt")]
    public partial class Rename_Receipt : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Hotel_ServiceRecieptDetailRelation",
                columns: table => new
                {
                    RecieptDetailGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ServiceGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key lets one detail row link to many products and one product
                    // to many details, while the same pair cannot be stored twice.
                    table.PrimaryKey("PK_Hotel_ServiceRecieptDetailRelation", x => new { x.RecieptDetailGuid, x.ServiceGuid });
                    // With NoAction, deleting a receipt detail that is still linked here is
                    // refused by the database instead of removing these link rows.
                    table.ForeignKey(
                        name: "FK_Hotel_ServiceRecieptDetailRelation_Hotel_ReciptDetal_RecieptDetailGuid",
                        column: x => x.RecieptDetailGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_ReciptDetal",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                    // Products behave the same way: a product that is still referenced here cannot
                    // be deleted.
                    table.ForeignKey(
                        name: "FK_Hotel_ServiceRecieptDetailRelation_Acc_Product_ServiceGuid",
                        column: x => x.ServiceGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Product",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });
        }
    }
}
