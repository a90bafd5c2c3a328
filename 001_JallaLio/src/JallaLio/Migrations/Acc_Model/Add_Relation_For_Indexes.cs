/*
 * Adds referential integrity between the word-index tables and the word table. Up creates nine
 * foreign keys, one from the customer index table and one from each of the eight numbered product
 * index tables, each tying its WordId column to Id in Acc_FullTextWords in the Dbo schema. Down
 * removes the same nine constraints by name, so applying and then reverting leaves the schema as
 * it was before. The DbContext and Migration attributes bind the class to Acc_ModelContext and
 * place it in the migration sequence by the timestamp at the start of its identifier.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210510054539_Add_Relation_For_Indexes")]
    public partial class Add_Relation_For_Indexes : Migration
    {
        /// <summary>
        /// Once these constraints exist, the database refuses any insert or update that sets WordId
        /// to a value with no matching Id in Acc_FullTextWords. Existing rows with unmatched WordId
        /// values can therefore stop this migration from applying.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // With NoAction for both update and delete, deleting a word or changing its Id while
            // rows here still reference it is refused by the database. The change is not cascaded
            // to this table and the WordId values are not cleared.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxCustomerAllFields_Acc_FullTextWords_WordId",
                table: "Acc_IxCustomerAllFields",
                column: "WordId",
                principalTable: "Acc_FullTextWords",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Id",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);

            // The same pattern repeats for product index tables T1 through T8. Each constraint
            // name follows FK_<table>_<principal table>_<column> and must be repeated exactly in
            // Down.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT1Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT1Field",
                column: "WordId",
                principalTable: "Acc_FullTextWords",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Id",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT2Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT2Field",
                column: "WordId",
                principalTable: "Acc_FullTextWords",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Id",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT3Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT3Field",
                column: "WordId",
                principalTable: "Acc_FullTextWords",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Id",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT4Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT4Field",
                column: "WordId",
                principalTable: "Acc_FullTextWords",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Id",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT5Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT5Field",
                column: "WordId",
                principalTable: "Acc_FullTextWords",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Id",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT6Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT6Field",
                column: "WordId",
                principalTable: "Acc_FullTextWords",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Id",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT7Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT7Field",
                column: "WordId",
                principalTable: "Acc_FullTextWords",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Id",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT8Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT8Field",
                column: "WordId",
                principalTable: "Acc_FullTextWords",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Id",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Only the constraints are removed; the tables, their WordId columns and their data stay
        /// as they are. Each name and table must match what Up created, or the drop will not find
        /// its constraint.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The schema is given again as in Up, because the constraint belongs to the table in
            // Dbo.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxCustomerAllFields_Acc_FullTextWords_WordId",
                table: "Acc_IxCustomerAllFields",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT1Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT1Field",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT2Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT2Field",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT3Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT3Field",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT4Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT4Field",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT5Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT5Field",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT6Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT6Field",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT7Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT7Field",
                schema: "Dbo");

            // The drops can run in any order, since none of the nine constraints depends on
            // another.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT8Field_Acc_FullTextWords_WordId",
                table: "Acc_IxProductT8Field",
                schema: "Dbo");
        }
    }
}
