/*
 * Reshapes two tables in the Dbo schema as an Entity Framework Core migration. Up moves
 * Hotel_RoomFacilities from a key on its own Guid column to a key on the pair RoomGuid and
 * FacilitiesGuid, and drops its Guid, Modified and Status columns. It also adds a
 * Hotel_CustomerRecipt table that pairs two Guids. Down undoes these steps in reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;
namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20230319111300_Add_Customer_Table_in_Hotel")]
    public partial class Add_Customer_Table_in_Hotel : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old key has to go first: its Guid column can't be dropped while the key uses it,
            // and the new key reuses this name.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Hotel_RoomFacilities",
                schema: "Dbo",
                table: "Hotel_RoomFacilities");

            // The new composite key starts with RoomGuid, so its own index can serve lookups on
            // that column.
            migrationBuilder.DropIndex(
                name: "IX_Hotel_RoomFacilities_RoomGuid",
                schema: "Dbo",
                table: "Hotel_RoomFacilities");

            migrationBuilder.DropColumn(
                name: "Guid",
                schema: "Dbo",
                table: "Hotel_RoomFacilities");

            migrationBuilder.DropColumn(
                name: "Modified",
                schema: "Dbo",
                table: "Hotel_RoomFacilities");

            migrationBuilder.DropColumn(
                name: "Status",
                schema: "Dbo",
                table: "Hotel_RoomFacilities");

            // Every existing RoomGuid and FacilitiesGuid pair must be unique, or adding this key
            // fails.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Hotel_RoomFacilities",
                schema: "Dbo",
                table: "Hotel_RoomFacilities",
                columns: new[] { "RoomGuid", "FacilitiesGuid" });

            migrationBuilder.CreateTable(
                name: "Hotel_CustomerRecipt",
                schema: "Dbo",
                columns: table => new
                {
                    ReciptGuid = table.Column<Guid>(nullable: false),
                    CustomersGuid = table.Column<Guid>(nullable: false)
                });

            // Only ReciptGuid gets an index here; CustomersGuid has none of its own.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_CustomerRecipt_ReciptGuid",
                schema: "Dbo",
                table: "Hotel_CustomerRecipt",
                column: "ReciptGuid");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The composite key is dropped before the Guid key is re-added, because both use the
            // same name.
            migrationBuilder.DropTable(
                name: "Hotel_CustomerRecipt",
                schema: "Dbo");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Hotel_RoomFacilities",
                schema: "Dbo",
                table: "Hotel_RoomFacilities");

            // NEWID() gives each existing row a distinct value, which the key re-added below
            // needs. The dropped Guid values are not restored.
            migrationBuilder.AddColumn<Guid>(
                name: "Guid",
                schema: "Dbo",
                table: "Hotel_RoomFacilities",
                type: "uniqueidentifier",
                nullable: false,
                defaultValueSql: "NEWID()");

            // Existing rows get 1 January 1753, the earliest value the SQL Server datetime type
            // can hold.
            migrationBuilder.AddColumn<DateTime>(
                name: "Modified",
                schema: "Dbo",
                table: "Hotel_RoomFacilities",
                type: "datetime",
                nullable: false,
                defaultValue: new DateTime(1753, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<bool>(
                name: "Status",
                schema: "Dbo",
                table: "Hotel_RoomFacilities",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddPrimaryKey(
                name: "PK_Hotel_RoomFacilities",
                schema: "Dbo",
                table: "Hotel_RoomFacilities",
                column: "Guid");

            // This index is recreated because a key on Guid alone no longer covers lookups by
            // RoomGuid.
            migrationBuilder.CreateIndex(
                name: "IX_Hotel_RoomFacilities_RoomGuid",
                schema: "Dbo",
                table: "Hotel_RoomFacilities",
                column: "RoomGuid");
        }
    }
}
