/*
 * Entity Framework Core schema migration: Up adds a nullable SanadGuid column to
 * Dbo.Acc_SanadStatusReport and creates the Dbo.Acc_CallCenterQueueLog table keyed by Guid, and
 * Down reverses both steps in the opposite order.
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
    [Migration("20260404071713_Add_CallCenterQueueLog")]
    public partial class Add_CallCenterQueueLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, the column can be added to a table that already has rows without
            // supplying a default value; those rows get null.
            migrationBuilder.AddColumn<Guid>(
                name: "SanadGuid",
                table: "Acc_SanadStatusReport",
                schema: "Dbo",
                nullable: true);

            // No foreign key is declared for QueueGuid, so the database does not check it against
            // any other table.
            migrationBuilder.CreateTable(
                name: "Acc_CallCenterQueueLog",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    QueueGuid = table.Column<Guid>(nullable: false),
                    StatusId = table.Column<short>(nullable: true),
                    OldStatusId = table.Column<short>(nullable: true),
                    ChangedDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ChangedByPersonnelCode = table.Column<short>(nullable: false),
                    UserId = table.Column<short>(nullable: true)
                },
                constraints: table =>
                {
                    // The migration sets no database default for Guid, so each insert must supply
                    // its own key value.
                    table.PrimaryKey("PK_Acc_CallCenterQueueLog", x => x.Guid);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also deletes every log row written since Up ran.
            migrationBuilder.DropTable(
                name: "Acc_CallCenterQueueLog",
                schema: "Dbo");

            // Any SanadGuid values stored since Up ran are lost when the column is dropped.
            migrationBuilder.DropColumn(
                name: "SanadGuid",
                table: "Acc_SanadStatusReport",
                schema: "Dbo");
        }
    }
}
