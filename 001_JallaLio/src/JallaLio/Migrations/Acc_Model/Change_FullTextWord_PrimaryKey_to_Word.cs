/*
 * Makes Word the primary key of Acc_FullTextWords in schema Dbo, while Id stays unique and remains
 * the column that nine index tables reference through WordId. Up first drops every foreign key
 * pointing at the table, because the key they depend on is being replaced. It then swaps the
 * primary key, adds a unique constraint and a unique index on Id, and recreates the nine foreign
 * keys under new names. Down reverses each step, restoring the primary key on Id, the unique index
 * on Word and the original foreign key names.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230424155337_Change_FullTextWord_PrimaryKey_to_Word")]
    public partial class Change_FullTextWord_PrimaryKey_to_Word : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each of the nine foreign keys dropped here references Acc_FullTextWords.Id through
            // the primary key removed below. A relational database rejects dropping a key that a
            // foreign key still references, so all nine must go first: the customer table, then
            // the eight product tables T1 to T8.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxCustomerAllFields_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxCustomerAllFields");

            // The name must match the constraint in the database exactly, including the FK_Acc_
            // prefix, or the drop fails.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT1Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT1Field");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT2Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT2Field");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT3Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT3Field");

            // Same pattern for product table T4; WordId itself is left untouched, only the
            // constraint on it goes.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT4Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT4Field");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT5Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT5Field");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT6Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT6Field");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT7Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT7Field");

            // Last of the nine drops; from here until the re-adds below, nothing stops index rows
            // from referencing a missing word.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_IxProductT8Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT8Field");

            // The key is dropped rather than altered because the name PK_Acc_FullTextWords is
            // reused below for the key on Word, and a table can hold only one primary key.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_FullTextWords",
                schema: "Dbo",
                table: "Acc_FullTextWords");

            // The unique index on Word is removed since the new primary key on Word enforces the
            // same uniqueness.
            migrationBuilder.DropIndex(
                name: "IX_Acc_FullTextWords_Word",
                schema: "Dbo",
                table: "Acc_FullTextWords");

            // Id stops being the primary key, yet the foreign keys recreated below still point at
            // Id, and a foreign key may only reference a primary key or a unique constraint; this
            // alternate key gives them that target.
            migrationBuilder.AddUniqueConstraint(
                name: "AK_Acc_FullTextWords_Id",
                schema: "Dbo",
                table: "Acc_FullTextWords",
                column: "Id");

            // This statement fails if any existing row holds a null Word or a Word that repeats in
            // another row.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_FullTextWords",
                schema: "Dbo",
                table: "Acc_FullTextWords",
                column: "Word");

            // A second unique structure on Id, this time an index, next to the alternate key
            // above; Down drops both separately.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_FullTextWords_Id",
                schema: "Dbo",
                table: "Acc_FullTextWords",
                column: "Id",
                unique: true);

            // Recreated under a new name with the Fk_ prefix and without the Acc_ parts; the
            // column and target are unchanged, Id of Acc_FullTextWords, now backed by the
            // alternate key. NoAction means deleting a word that any customer index row still
            // references is rejected instead of cascading.
            migrationBuilder.AddForeignKey(
                name: "Fk_IxCustomerAllFields_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxCustomerAllFields",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // The product tables follow the same shape: WordId still points at Id, not at the new
            // primary key Word, so the stored WordId values need no change.
            migrationBuilder.AddForeignKey(
                name: "Fk_IxProductT1Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT1Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "Fk_IxProductT2Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT2Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "Fk_IxProductT3Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT3Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // Same as above for T4; the Fk_ name here is the one Down must use to drop it.
            migrationBuilder.AddForeignKey(
                name: "Fk_IxProductT4Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT4Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "Fk_IxProductT5Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT5Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "Fk_IxProductT6Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT6Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "Fk_IxProductT7Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT7Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // Last of the nine; every reference that existed before Up is back, only under the new
            // names that Down relies on when it drops them.
            migrationBuilder.AddForeignKey(
                name: "Fk_IxProductT8Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT8Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops the foreign keys by the Fk_ names Up created, otherwise the drop fails;
            // they go first because they depend on the alternate key on Id removed below.
            migrationBuilder.DropForeignKey(
                name: "Fk_IxCustomerAllFields_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxCustomerAllFields");

            migrationBuilder.DropForeignKey(
                name: "Fk_IxProductT1Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT1Field");

            migrationBuilder.DropForeignKey(
                name: "Fk_IxProductT2Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT2Field");

            migrationBuilder.DropForeignKey(
                name: "Fk_IxProductT3Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT3Field");

            // Same as above for T4, matching the name Up gave it.
            migrationBuilder.DropForeignKey(
                name: "Fk_IxProductT4Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT4Field");

            migrationBuilder.DropForeignKey(
                name: "Fk_IxProductT5Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT5Field");

            migrationBuilder.DropForeignKey(
                name: "Fk_IxProductT6Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT6Field");

            migrationBuilder.DropForeignKey(
                name: "Fk_IxProductT7Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT7Field");

            // After this drop no foreign key references Acc_FullTextWords, so its keys can be
            // changed freely.
            migrationBuilder.DropForeignKey(
                name: "Fk_IxProductT8Field_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT8Field");

            // Removing the alternate key is only allowed once no foreign key references it, which
            // the nine drops above ensure.
            migrationBuilder.DropUniqueConstraint(
                name: "AK_Acc_FullTextWords_Id",
                schema: "Dbo",
                table: "Acc_FullTextWords");

            // The primary key on Word has to go before the key on Id can be added under the same
            // name.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Acc_FullTextWords",
                schema: "Dbo",
                table: "Acc_FullTextWords");

            // Drops the unique index on Id that Up created; the primary key added next takes over
            // uniqueness for Id.
            migrationBuilder.DropIndex(
                name: "IX_Acc_FullTextWords_Id",
                schema: "Dbo",
                table: "Acc_FullTextWords");

            // Restores Id as the primary key, giving the foreign keys recreated below a key to
            // reference again.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Acc_FullTextWords",
                schema: "Dbo",
                table: "Acc_FullTextWords",
                column: "Id");

            // Word loses its primary key status in Down, so this unique index restores the rule
            // that no two rows share a Word; it fails if rows with the same Word were added while
            // Word was the key, which the key itself prevented.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_FullTextWords_Word",
                schema: "Dbo",
                table: "Acc_FullTextWords",
                column: "Word",
                unique: true);

            // The original FK_Acc_ names are restored so the schema matches the state before Up;
            // NoAction again blocks deleting a referenced word.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxCustomerAllFields_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxCustomerAllFields",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT1Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT1Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT2Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT2Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT3Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT3Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // Same as above for T4 under its original name.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT4Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT4Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT5Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT5Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT6Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT6Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT7Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT7Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // Final foreign key; with it the word table and all nine index tables are back to
            // their state before Up.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_IxProductT8Field_Acc_FullTextWords_WordId",
                schema: "Dbo",
                table: "Acc_IxProductT8Field",
                column: "WordId",
                principalSchema: "Dbo",
                principalTable: "Acc_FullTextWords",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
