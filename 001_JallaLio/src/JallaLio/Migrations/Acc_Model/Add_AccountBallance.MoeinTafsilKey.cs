/*
 * Creates the Acc_AccountBallance table when this migration is applied to the Acc_ModelContext
 * database, with one row per pair of GUID values.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230416112136_Add_AccountBallance")]
    public partial class Add_AccountBallance : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both columns are non-nullable uniqueidentifier, so every inserted row must supply
            // both values.
            migrationBuilder.CreateTable(
                name: "Acc_AccountBallance",
                columns: table => new
                {
                    MoeinGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TafsilGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key makes each MoeinGuid and TafsilGuid pair unique, while
                    // either value alone may repeat across rows.
                    table.PrimaryKey("PK_Acc_AccountBallance", x => new { x.MoeinGuid, x.TafsilGuid });
                });
        }
    }
}
