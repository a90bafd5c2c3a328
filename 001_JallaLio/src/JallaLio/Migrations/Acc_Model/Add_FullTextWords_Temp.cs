/*
 * An EF Core migration that adds a one-column table of words in the Dbo schema, each tied to a
 * word in Acc_FullTextWords; Down removes it again.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230424173314_Add_FullTextWords_Temp")]
    public class Add_FullTextWords_Temp : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
               name: "Acc_FullTextWords_temp",
               columns: table => new
               {
                   Word = table.Column<string>(maxLength: 400, nullable: false),
               },
               schema: "Dbo",
               constraints: table =>
               {
                   // The key on Word means each word can appear only once in this table.
                   table.PrimaryKey("PK_Acc_FullTextWords_temp", x => x.Word);
                   // A word must already exist in Acc_FullTextWords before it can be inserted
                   // here, and with NoAction a referenced word can't be deleted from
                   // Acc_FullTextWords.
                   table.ForeignKey(
                       name: "FK_Acc_FullTextWords_temp_Acc_FullTextWords_Word",
                       column: x => x.Word,
                       principalSchema: "Dbo",
                       principalTable: "Acc_FullTextWords",
                       principalColumn: "Word",
                       onDelete: ReferentialAction.NoAction);
               });
        }
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its key and foreign key, leaving Acc_FullTextWords
            // untouched.
            migrationBuilder.DropTable(
               name: "Acc_FullTextWords_temp",
               schema: "Dbo");

        }
    }
}
