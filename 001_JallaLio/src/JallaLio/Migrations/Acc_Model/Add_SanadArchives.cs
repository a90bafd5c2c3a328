/*
 * Entity Framework Core migration that adds, in schema Dbo, a new table keyed by Guid and a
 * nonclustered three-column index on the existing Acc_ReceptionCheck table. Down undoes both
 * steps.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230111112552_Add_SanadArchives")]
    public partial class Add_SanadArchives : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ChildsSign and Tag are the only nullable columns. Sum's decimal(18, 3) keeps three
            // fractional digits, so the largest value is 999999999999999.999.
            migrationBuilder.CreateTable(
                name: "Acc_SanadArchives",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    AcceptDateTime = table.Column<DateTime>(type: "datetime", nullable: false),
                    AcceptUserGuid = table.Column<Guid>(nullable: false),
                    ChildsCount = table.Column<short>(nullable: false),
                    ChildsSign = table.Column<byte[]>(nullable: true),
                    Sum = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    Tag = table.Column<string>(nullable: true),
                    NoeSanad = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    // Guid is the primary key, so an insert that repeats an existing Guid fails.
                    table.PrimaryKey("PK_Acc_SanadArchives", x => x.Guid);
                });

            // Column order sets which lookups can seek: Status alone, Status with Aval2re, or all
            // three. A search on A2re_PardazandeTafsilGuid alone cannot seek.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionCheque_Status_Aval2re_PardazandeTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck",
                columns: new[] { "Status", "Aval2re", "A2re_PardazandeTafsilGuid" })
                .Annotation("SqlServer:Clustered", false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also discards every row stored in it.
            migrationBuilder.DropTable(
                name: "Acc_SanadArchives",
                schema: "Dbo");

            // The index is dropped by the exact name Up gave it, so the two names must stay
            // identical.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionCheque_Status_Aval2re_PardazandeTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionCheck");
        }
    }
}
