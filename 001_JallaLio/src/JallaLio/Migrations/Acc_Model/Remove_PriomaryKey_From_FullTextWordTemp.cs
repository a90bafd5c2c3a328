/*
 * Entity Framework Core migration that removes both constraints from Dbo.Acc_FullTextWords_temp:
 * Up drops its foreign key to Acc_FullTextWords and then its primary key, and Down recreates both
 * on the Word column in reverse order.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230425112628_Remove_PriomaryKey_From_FullTextWordTemp")]
    public partial class Remove_PriomaryKey_From_FullTextWordTemp : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Without this constraint, Word values in the temp table no longer have to exist in
            // Acc_FullTextWords.Word.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_FullTextWords_temp_Acc_FullTextWords_Word",
                table: "Acc_FullTextWords_temp",
                schema: "Dbo");

            // After this, the temp table can hold the same Word more than once.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_FullTextWords_temp",
                table: "Acc_FullTextWords_temp",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // If duplicate Word values were stored while the key was absent, adding it back fails.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_FullTextWords_temp",
                table: "Acc_FullTextWords_temp",
                schema: "Dbo",
                column: "Word");

            // Re-adding this succeeds only if every Word in the temp table also exists in
            // Acc_FullTextWords.Word.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_FullTextWords_temp_Acc_FullTextWords_Word",
                table: "Acc_FullTextWords_temp",
                column: "Word",
                principalTable: "Acc_FullTextWords",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Word");
        }
    }
}
