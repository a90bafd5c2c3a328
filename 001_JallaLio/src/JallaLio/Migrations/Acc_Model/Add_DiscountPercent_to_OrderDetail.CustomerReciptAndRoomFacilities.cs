/*
 * Schema migration whose Up step adds two link tables, Hotel_CustomerRecipt and
 * Hotel_RoomFacilities. Each pairs rows of two existing tables in the Dbo schema through two
 * non-null Guid columns. Those columns form a composite primary key, and each is a foreign key to
 * its parent table's Guid column. The parent tables must already exist when this runs.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230812133515_Add_DiscountPercent_to_OrderDetail")]
    public partial class Add_DiscountPercent_to_OrderDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Hotel_CustomerRecipt",
                columns: table => new
                {
                    CustomerGuid = table.Column<Guid>(nullable: false),
                    ReciptGuid = table.Column<Guid>(nullable: false)
                },
                constraints: table =>
                {
                    // The composite key lets a customer hold many recipts and a recipt have many
                    // customers, but a second row with the same CustomerGuid and ReciptGuid pair
                    // is rejected.
                    table.PrimaryKey("PK_Hotel_CustomerRecipt", x => new { x.CustomerGuid, x.ReciptGuid });
                    // With NoAction, deleting an Acc_Customer that still has rows here fails in
                    // the database instead of removing those rows.
                    table.ForeignKey(
                        name: "FK_Hotel_CustomerRecipt_Acc_Customer_CustomerGuid",
                        column: x => x.CustomerGuid,
                        principalTable: "Acc_Customer",
                        principalColumn: "Guid",
                        principalSchema: "Dbo",
                        onDelete: ReferentialAction.NoAction);
                    // NoAction here too, so link rows must be deleted before their Hotel_Recipt.
                    table.ForeignKey(
                        name: "FK_Hotel_CustomerRecipt_Hotel_Recipt_ReciptGuid",
                        column: x => x.ReciptGuid,
                        principalTable: "Hotel_Recipt",
                        principalColumn: "Guid",
                        principalSchema: "Dbo",
                        onDelete: ReferentialAction.NoAction);
                });

            // No schema argument is passed for either new table, unlike the Dbo principal tables
            // the keys point to.
            migrationBuilder.CreateTable("Hotel_RoomFacilities",
                table => new
                {
                    RoomGuid = table.Column<Guid>(nullable: false),
                    FacilitiesGuid = table.Column<Guid>(nullable: false)
                },
                constraints: table =>
                {
                    // Each room and facility pair is stored at most once.
                    table.PrimaryKey("PK_Hotel_RoomFacilities", x => new { x.RoomGuid, x.FacilitiesGuid });
                    table.ForeignKey(
                        name: "FK_Hotel_RoomFacilities_Hotel_Facilities_FacilitiesGuid",
                        column: x => x.FacilitiesGuid,
                        principalTable: "Hotel_Facilities",
                        principalColumn: "Guid",
                        principalSchema: "Dbo",
                        onDelete: ReferentialAction.NoAction);
                    // Deleting a Hotel_Room or Hotel_Facilities row that is still linked here is
                    // refused.
                    table.ForeignKey(
                        name: "FK_Hotel_RoomFacilities_Hotel_Room_RoomGuid",
                        column: x => x.RoomGuid,
                        principalTable: "Hotel_Room",
                        principalColumn: "Guid",
                        principalSchema: "Dbo",
                        onDelete: ReferentialAction.NoAction);
                });
        }
    }
}
