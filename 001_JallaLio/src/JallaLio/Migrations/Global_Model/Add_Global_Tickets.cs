/*
 * Adds four ticket tables to the Dbo schema, and Down removes them in reverse dependency order. Up
 * creates Global_Ticket first, since both its own self-reference and Global_TicketDetail point at
 * it. It creates Global_TicketPart before Global_TicketPartDetail for the same reason. The two
 * indexes are added after their tables exist. Down drops each child table before the parent that
 * its foreign key names.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Global_Model
{
    /// <summary>
    /// The ticket tables Global_ModelContext maps (Entities.Tickets: Global_Ticket, Global_TicketDetail,
    /// Global_TicketPart and the part's targets Global_TicketPartDetail), as the model gives them; the
    /// first step's Acc_Ticket tables belong to the older ticket model and stay as they are.
    /// </summary>
    [DbContext(typeof(Global_ModelContext))]
    [Migration("20240305000000_Add_Global_Tickets")]
    public class Add_Global_Tickets : Migration
    {
        /// <summary>
        /// Up expects the Dbo schema to exist already, because every table and index here is
        /// created in it.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Title is required and at most 500 characters, so a longer title fails the insert.
            // Number is int, and StatusId, Priority, SourceType and TargetType are smallint.
            // ReferenceGuid is the only nullable column among the Guids, which lets a ticket refer
            // to no other ticket.
            migrationBuilder.CreateTable(
                name: "Global_Ticket",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    IsDisposed = table.Column<bool>(nullable: false),
                    Number = table.Column<int>(nullable: false),
                    Title = table.Column<string>(maxLength: 500, nullable: false),
                    DateM = table.Column<DateTime>(type: "datetime", nullable: false),
                    TargetType = table.Column<short>(nullable: false),
                    SourceType = table.Column<short>(nullable: false),
                    TargetGuid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    MetaData = table.Column<string>(nullable: true),
                    Description = table.Column<string>(nullable: true),
                    ReferenceGuid = table.Column<Guid>(nullable: true),
                    SourceGuid = table.Column<Guid>(nullable: false),
                    StatusId = table.Column<short>(nullable: false),
                    Priority = table.Column<short>(nullable: false),
                    Status = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Global_Ticket", x => x.Guid);
                    // This self-referencing key means a non-null ReferenceGuid must name an
                    // existing Global_Ticket row, while a NULL value is not checked. NoAction
                    // refuses to delete a ticket that another ticket still references.
                    table.ForeignKey(
                        name: "FK_Global_Ticket_Global_Ticket_ReferenceGuid",
                        column: x => x.ReferenceGuid,
                        principalSchema: "Dbo",
                        principalTable: "Global_Ticket",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // ParentGuid is nullable but not a foreign key, so the database does not check the
            // parent it names. Name is required and capped at 500 characters. Ordinal is smallint.
            migrationBuilder.CreateTable(
                name: "Global_TicketPart",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    IsDisposed = table.Column<bool>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Name = table.Column<string>(maxLength: 500, nullable: false),
                    ParentGuid = table.Column<Guid>(nullable: true),
                    Status = table.Column<bool>(nullable: false),
                    MetaData = table.Column<string>(nullable: true),
                    Description = table.Column<string>(nullable: true),
                    Ordinal = table.Column<short>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Global_TicketPart", x => x.Guid);
                });

            // DateM has a getdate() default, so an insert that leaves DateM out gets the database
            // server's local time. IsSeen is required, while SeenTime stays NULL until a value is
            // written.
            migrationBuilder.CreateTable(
                name: "Global_TicketDetail",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    IsDisposed = table.Column<bool>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    DateM = table.Column<DateTime>(type: "datetime", nullable: false, defaultValueSql: "getdate()"),
                    MetaData = table.Column<string>(nullable: true),
                    Description = table.Column<string>(nullable: true),
                    SourceGuid = table.Column<Guid>(nullable: false),
                    SourceType = table.Column<short>(nullable: false),
                    IsSeen = table.Column<bool>(nullable: false),
                    SeenTime = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Global_TicketDetail", x => x.Guid);
                    // Every detail row must belong to an existing Global_Ticket. NoAction then
                    // blocks deleting a ticket that still has details.
                    table.ForeignKey(
                        name: "FK_Global_TicketDetail_Global_Ticket_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Global_Ticket",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // This table has no surrogate key: each row is identified only by the part and target
            // it links.
            migrationBuilder.CreateTable(
                name: "Global_TicketPartDetail",
                schema: "Dbo",
                columns: table => new
                {
                    MasterGuid = table.Column<Guid>(nullable: false),
                    TargetGuid = table.Column<Guid>(nullable: false),
                    TargetType = table.Column<short>(nullable: false)
                },
                constraints: table =>
                {
                    // The composite key rejects a repeated (MasterGuid, TargetGuid, TargetType)
                    // triple, but it allows one TargetGuid under two different TargetType values.
                    // Because MasterGuid leads the key, lookups by part can use the key's own
                    // index without a separate one.
                    table.PrimaryKey("PK_Global_TicketPartDetail", x => new { x.MasterGuid, x.TargetGuid, x.TargetType });
                    // Only MasterGuid is checked by the database. TargetGuid has no foreign key,
                    // so any Guid is accepted there.
                    table.ForeignKey(
                        name: "FK_Global_TicketPartDetail_Global_TicketPart_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Global_TicketPart",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.NoAction);
                });

            // These two indexes cover the foreign-key columns that do not lead a primary key:
            // ReferenceGuid and the detail's MasterGuid.
            migrationBuilder.CreateIndex(
                name: "IX_Global_Ticket_ReferenceGuid",
                schema: "Dbo",
                table: "Global_Ticket",
                column: "ReferenceGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Global_TicketDetail_MasterGuid",
                schema: "Dbo",
                table: "Global_TicketDetail",
                column: "MasterGuid");
        }

        /// <summary>
        /// The drop order matters because SQL Server refuses to drop a table that another table's
        /// foreign key still references.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This table is dropped before Global_Ticket, whose key
            // FK_Global_TicketDetail_Global_Ticket_MasterGuid references.
            migrationBuilder.DropTable(name: "Global_TicketDetail", schema: "Dbo");

            // This table is dropped before Global_TicketPart for the same reason.
            migrationBuilder.DropTable(name: "Global_TicketPartDetail", schema: "Dbo");

            // Global_Ticket's self-referencing key and its ReferenceGuid index go with the table.
            migrationBuilder.DropTable(name: "Global_Ticket", schema: "Dbo");

            migrationBuilder.DropTable(name: "Global_TicketPart", schema: "Dbo");
        }
    }
}
