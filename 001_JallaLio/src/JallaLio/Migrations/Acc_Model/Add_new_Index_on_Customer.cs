/*
 * Replaces the unique index on the User and Email pair of Dbo.Acc_Customer with one unique index
 * per column, and the reverse step restores the pair index. Each new index is filtered, so any
 * number of rows may hold NULL in that column.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211101090339_Add_new_Index_on_Customer")]
    public partial class Add_new_Index_on_Customer : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old index only rejected a repeated (User, Email) pair, so two rows with the same
            // Email but different Users passed it.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Customer_User_Email",
                table: "Acc_Customer",
                schema: "Dbo");

            // The NULL filter lets several customers without an email coexist under the unique
            // rule.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Customer_Email",
                table: "Acc_Customer",
                column: "Email",
                schema: "Dbo",
                unique: true,
                filter: "[Email] IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Customer_User",
                table: "Acc_Customer",
                column: "User",
                schema: "Dbo",
                unique: true,
                filter: "[User] IS NOT NULL");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_Customer_Email",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Customer_User",
                table: "Acc_Customer",
                schema: "Dbo");

            // Rows that are unique per column are also unique as a pair, so rebuilding this index
            // cannot fail on data written while the per-column indexes were in place.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Customer_User_Email",
                table: "Acc_Customer",
                columns: new[] { "User", "Email" },
                schema: "Dbo",
                unique: true,
                filter: "[User] IS NOT NULL AND [Email] IS NOT NULL");
        }
    }
}
