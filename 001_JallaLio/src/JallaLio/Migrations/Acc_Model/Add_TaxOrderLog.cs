/*
 * Schema migration for Acc_ModelContext that adds the Dbo.Acc_TaxOrderLog table, linked to
 * Acc_Order rows by OrderGuid, and removes it again on rollback. Up creates the table first, then
 * the index that depends on it, while Down simply drops the table.
 */
#region

using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#endregion

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231120062339_Add_TaxOrderLog")]
    public partial class Add_TaxOrderLog : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Guid, OrderGuid, OrgKey and CityKey are required, while every tax field is nullable,
            // so a row needs only its keys.
            migrationBuilder.CreateTable(
                name: "Acc_TaxOrderLog",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(),
                    OrderGuid = table.Column<Guid>(),
                    OrgKey = table.Column<short>(),
                    CityKey = table.Column<short>(),
                    TaxServerSendDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    TaxAttribute = table.Column<string>(nullable: true),
                    TaxServerReceiveDateField = table.Column<DateTime>(type: "datetime", nullable: true),
                    TaxQRCode = table.Column<string>(nullable: true),
                    TaxDataField = table.Column<string>(nullable: true),
                    TaxQREncrypt = table.Column<string>(nullable: true),
                    TaxQrCode2 = table.Column<string>(nullable: true),
                    TaxQRCode2Encrypt = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The primary key is made nonclustered because SQL Server allows one clustered
                    // index per table, and the OrderGuid index below takes it.
                    table.PrimaryKey("PK_Acc_TaxOrderLog", x => x.Guid)
                        .Annotation("SqlServer:Clustered", false);
                    // Each OrderGuid must match an existing Acc_Order.Guid, and because the column
                    // is not unique, many log rows may point to one order.
                    table.ForeignKey(
                        name: "FK_Acc_TaxOrderLog_Acc_Order_OrderGuid",
                        column: x => x.OrderGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Order",
                        principalColumn: "Guid");
                });

            // Clustering on OrderGuid stores all log rows of one order together, ordering the
            // table by order rather than by its own Guid.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_TaxOrderLog_OrderGuid",
                schema: "Dbo",
                table: "Acc_TaxOrderLog",
                column: "OrderGuid")
                .Annotation("SqlServer:Clustered", true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its rows, primary key, foreign key and index in one
            // step.
            migrationBuilder.DropTable(
                name: "Acc_TaxOrderLog",
                schema: "Dbo");
        }
    }
}
