/*
 * Migration that makes bank names in the suggested-bank table unique: Up retypes the column from
 * the model, empties the table, then adds a filtered unique index, while Down drops the index
 * before widening the column.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211123091520_Add_Unique_Index_on_BankSuggest")]
    public partial class Add_Unique_Index_on_BankSuggest : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No type is given, so it comes from the model; SQL Server cannot index nvarchar(max),
            // so this must run before CreateIndex.
            migrationBuilder.AlterColumn<string>(
                name: "BankName",
                schema: "Dbo",
                table: "Acc_SuggestedBank",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);
             
            // Removing every row means no duplicate names can make the unique index fail.
            migrationBuilder.Sql("Truncate table Acc_SuggestedBank", suppressTransaction: false);
            // The filter lets many rows keep a NULL name.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_SuggestedBank_BankName",
                table: "Acc_SuggestedBank",
                column: "BankName",
                schema: "Dbo",
                unique: true,
                filter: "[BankName] IS NOT NULL");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped first, since an indexed column cannot become nvarchar(max).
            migrationBuilder.DropIndex(
                name: "IX_Acc_SuggestedBank_BankName",
                table: "Acc_SuggestedBank",
                schema: "Dbo");

            migrationBuilder.AlterColumn<string>(
                name: "BankName",
                schema: "Dbo",
                table: "Acc_SuggestedBank",
                type: "nvarchar(max)",
                nullable: true,
                oldClrType: typeof(string),
                oldNullable: true);
        }
    }
}
