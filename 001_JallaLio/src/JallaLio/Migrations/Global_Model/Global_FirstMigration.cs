/*
 * Undoes this migration by dropping twenty-one tables from the Dbo schema when EF Core rolls the
 * database back past it. Down makes one DropTable call per table, naming both the table and its
 * schema. The drops run in the order listed, so a table that another still references by a foreign
 * key has to come after that table.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Global_Model
{
    public partial class Global_FirstMigration : Migration
    {
        /// <summary>
        /// EF Core calls Down when the database is migrated to a point before this migration.
        /// DropTable removes each table along with all of its rows.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each name and schema pair must match an existing table, or the drop fails at that
            // step.
            migrationBuilder.DropTable(
                name: "Acc_BackupLog",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_BackupSchedule",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_BackupSettings",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_BackupTime",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_CheckedSave",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_ContactUs",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_Desc",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_FileInfo",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_FileInfoReTryDownload",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_HyperLink",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_L2F",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_LocalSetting",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_Log",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_Naghz",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_News",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_TicketDet",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_UploadFile",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_UploadFilePart",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_UserInformation",
                schema: "Dbo");

            // Acc_Ticket and Acc_TicketPart are dropped last, after Acc_TicketDet. A table that
            // another table still references by a foreign key cannot be dropped first, so moving
            // these drops earlier would fail if such a reference exists.
            migrationBuilder.DropTable(
                name: "Acc_Ticket",
                schema: "Dbo");

            migrationBuilder.DropTable(
                name: "Acc_TicketPart",
                schema: "Dbo");
        }
    }
}
