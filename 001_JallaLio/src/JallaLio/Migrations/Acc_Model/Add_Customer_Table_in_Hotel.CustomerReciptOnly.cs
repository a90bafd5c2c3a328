/*
 * Adds a join table to the database that pairs customers with hotel receipts, one row per pairing.
 * Each row must point at an existing customer and an existing receipt.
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
    [Migration("20230319111300_Add_Customer_Table_in_Hotel")]
    public partial class Add_Customer_Table_in_Hotel : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both key columns are non-nullable GUIDs, so a row cannot be stored without both a
            // customer and a receipt.
            migrationBuilder.CreateTable(
                name: "Hotel_CustomerRecipt",
                schema: "Dbo",
                columns: table => new
                {
                    CustomerGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ReciptGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key lets a customer have many receipts and a receipt have many
                    // customers, but the same pair cannot be stored twice.
                    table.PrimaryKey("PK_Hotel_CustomerRecipt", x => new { x.CustomerGuid, x.ReciptGuid });
                    // A row is rejected unless its CustomerGuid matches an existing
                    // Acc_Customer.Guid.
                    table.ForeignKey(
                        name: "FK_Hotel_CustomerRecipt_Acc_Customer_CustomerGuid",
                        column: x => x.CustomerGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Customer",
                        principalColumn: "Guid");
                    // Likewise, ReciptGuid must match an existing Hotel_Recipt.Guid, so the
                    // receipt has to be saved before it is linked.
                    table.ForeignKey(
                        name: "FK_Hotel_CustomerRecipt_Hotel_Recipt_ReciptGuid",
                        column: x => x.ReciptGuid,
                        principalSchema: "Dbo",
                        principalTable: "Hotel_Recipt",
                        principalColumn: "Guid");
                });
        }
    }
}
