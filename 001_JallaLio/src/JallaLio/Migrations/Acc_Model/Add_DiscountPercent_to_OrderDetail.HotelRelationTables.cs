/*
 * Adds three link tables when the migration is applied: customers to receipts, rooms to
 * facilities, and receipt details to services. Each table has only two non-null uniqueidentifier
 * columns. Together, those two columns form the primary key, and each one is a foreign key to the
 * Guid column of a principal table in the Dbo schema. The three tables do not reference each
 * other, so their order within Up does not matter. The principal tables must already exist when Up
 * runs.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_DiscountPercent_to_OrderDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both columns are non-null, so every link row must name a customer and a receipt, and
            // the two foreign keys below require that both exist.
            migrationBuilder.CreateTable(
                name: "Hotel_CustomerReciptRelation",
                columns: table => new
                {
                    CustomerGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ReciptGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key makes each customer and receipt pair unique. Inserting the
                    // same CustomerGuid and ReciptGuid twice fails, but one customer may link to
                    // many receipts and one receipt to many customers.
                    table.PrimaryKey("PK_Hotel_CustomerReciptRelation", x => new { x.CustomerGuid, x.ReciptGuid });
                    // No onDelete action is given, so the EF Core default of NoAction applies. The
                    // database rejects deleting an Acc_Customer row that still has link rows
                    // instead of cascading the delete.
                    table.ForeignKey(
                        name: "FK_Hotel_CustomerReciptRelation_Acc_Customer_CustomerGuid",
                        column: x => x.CustomerGuid,
                        principalTable: "Acc_Customer",
                        principalColumn: "Guid",
                        principalSchema: "Dbo");
                    table.ForeignKey(
                        name: "FK_Hotel_CustomerReciptRelation_Hotel_Recipt_ReciptGuid",
                        column: x => x.ReciptGuid,
                        principalTable: "Hotel_Recipt",
                        principalColumn: "Guid",
                        principalSchema: "Dbo");
                });

            migrationBuilder.CreateTable(
                name: "Hotel_RoomFacilitiesRelation",
                columns: table => new
                {
                    RoomGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    FacilitiesGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // RoomGuid leads the key, so lookups by room can use the key's index directly.
                    table.PrimaryKey("PK_Hotel_RoomFacilitiesRelation", x => new { x.RoomGuid, x.FacilitiesGuid });
                    table.ForeignKey(
                        name: "FK_Hotel_RoomFacilitiesRelation_Hotel_Facilities_FacilitiesGuid",
                        column: x => x.FacilitiesGuid,
                        principalTable: "Hotel_Facilities",
                        principalColumn: "Guid",
                        principalSchema: "Dbo");
                    table.ForeignKey(
                        name: "FK_Hotel_RoomFacilitiesRelation_Hotel_Room_RoomGuid",
                        column: x => x.RoomGuid,
                        principalTable: "Hotel_Room",
                        principalColumn: "Guid",
                        principalSchema: "Dbo");
                });

            migrationBuilder.CreateTable(
                name: "Hotel_ServiceRecieptDetailRelation",
                columns: table => new
                {
                    RecieptDetailGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ServiceGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // A receipt detail may carry several services, but each service only once.
                    table.PrimaryKey("PK_Hotel_ServiceRecieptDetailRelation", x => new { x.RecieptDetailGuid, x.ServiceGuid });
                    table.ForeignKey(
                        name: "FK_Hotel_ServiceRecieptDetailRelation_Hotel_ReciptDetal_RecieptDetailGuid",
                        column: x => x.RecieptDetailGuid,
                        principalTable: "Hotel_ReciptDetal",
                        principalColumn: "Guid",
                        principalSchema: "Dbo");
                    // ServiceGuid references Acc_Product, so a service here is a product row. With
                    // NoAction on delete, that product cannot be deleted while rows here point to
                    // it.
                    table.ForeignKey(
                        name: "FK_Hotel_ServiceRecieptDetailRelation_Acc_Product_ServiceGuid",
                        column: x => x.ServiceGuid,
                        principalTable: "Acc_Product",
                        principalColumn: "Guid",
                        principalSchema: "Dbo");
                });
        }
    }
}
