/*
 * Reverts the advertising model's tables by dropping twenty-one of them from the "Dbo" schema, one
 * call per table. The class is partial and derives from the Entity Framework Core Migration base,
 * so the migrations tooling runs Down when this migration is rolled back. Each DropTable call only
 * records an operation on the builder, and the tooling later turns those operations into SQL.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace JallaLio.Migrations.Adv_Model
{
    public partial class Adv_FirstMigration : Migration
    {
        /// <summary>
        /// Each DropTable call adds one drop operation to the builder's list in the order written,
        /// so the generated script drops the tables in this alphabetical sequence.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Passing schema qualifies the name, so the drop targets Dbo.Adv_Advertise and not a
            // table of that name in the connection's default schema.
            migrationBuilder.DropTable(
                name: "Adv_Advertise",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_AdvertiseLog",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_Category",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_CategoryGroup",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_ChatNumbers",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_City",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_ContentBlackList",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_Department",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_DepartmentCategory",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_DivarCities",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_Group",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_Owner",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_Region",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_SheypoorCities",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_SimCard",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_State",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_TitleBlackList",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_Tokens",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_Visitor",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Adv_VisitorAdv",
                schema: "Dbo");

            // This is the final drop; after it runs, every table listed here is gone from Dbo
            // along with the data it held.
            migrationBuilder.DropTable(
                name: "Adv_VisitorCity",
                schema: "Dbo");
        }
    }
}
