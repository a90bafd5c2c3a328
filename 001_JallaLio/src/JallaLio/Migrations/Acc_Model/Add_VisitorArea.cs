/*
 * An Entity Framework Core migration that creates the Acc_VisitorArea table in the Dbo schema and
 * drops it again on rollback. The attributes tie it to Acc_ModelContext and to its migration id,
 * which the migrations runner uses to decide whether Up or Down should run.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220226115712_Add_VisitorArea")]
    public partial class Add_VisitorArea : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only VisitorSiteGuid and VisitorAreaName accept nulls. VisitorDateCreated is pinned
            // to the datetime column type, while the other columns take the provider's default
            // types.
            migrationBuilder.CreateTable(
                name: "Acc_VisitorArea",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    VisitorNumber = table.Column<short>(nullable: false),
                    VisitorName = table.Column<string>(nullable: false),
                    VisitorSiteGuid = table.Column<Guid>(nullable: true),
                    VisitorAreaName = table.Column<string>(nullable: true),
                    VisitorFuncDeleted = table.Column<bool>(nullable: false),
                    VisitorDateCreated = table.Column<DateTime>(type: "datetime", nullable: false),
                    VisitorCreatorLongId = table.Column<long>(nullable: false),
                    VisitorEditorLongId = table.Column<long>(nullable: false)
                },
                constraints: table =>
                {
                    // The key is the Guid column alone, so each row needs a distinct Guid. No
                    // database default is declared for it here.
                    table.PrimaryKey("PK_Acc_VisitorArea", x => x.Guid);
                });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This drops the whole table, so any rows stored in it are lost on rollback.
            migrationBuilder.DropTable(
                name: "Acc_VisitorArea",
                schema: "Dbo");
        }
    }
}
