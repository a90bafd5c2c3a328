/*
 * Defines a schema migration under the Dbo schema. Up creates three tables: one linking
 * Acc_Peoples rows to Acc_CustomerGroup rows, Acc_PhoneBook, and Acc_PhoneBookNumbers, which holds
 * the numbers for each Acc_PhoneBook row. It then indexes their foreign key columns and finally
 * makes four existing tables reference Acc_PhoneBook. Down undoes this in reverse, removing every
 * constraint that points at Acc_PhoneBook before dropping the tables. Steps run in the order
 * written, so each table must exist before any key or index names it.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260405074352_PhoneBook")]
    public partial class PhoneBook : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The two referenced tables, Acc_CustomerGroup and Acc_Peoples, are not created here,
            // so they must already exist in Dbo when Up runs.
            migrationBuilder.CreateTable(
                name: "Acc_CustomerGroupRelation",
                schema: "Dbo",
                columns: table => new
                {
                    CustomerGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    GroupGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key allows a person to be in many groups and a group to hold
                    // many people, but rejects a second row with the same pair. Its index leads
                    // with CustomerGuid, so it also serves lookups by person alone.
                    table.PrimaryKey("PK_Acc_CustomerGroupRelation", x => new { x.CustomerGuid, x.GroupGuid });
                    // No onDelete is given, so the default of no action applies: deleting a group
                    // that still has link rows fails instead of cascading.
                    table.ForeignKey(
                        name: "FK_Acc_CustomerGroupRelation_Acc_CustomerGroup_GroupGuid",
                        column: x => x.GroupGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_CustomerGroup",
                        principalColumn: "Guid");
                    // Same no-action rule as the group key: a person row cannot be deleted while
                    // link rows still name it.
                    table.ForeignKey(
                        name: "FK_Acc_CustomerGroupRelation_Acc_Peoples_CustomerGuid",
                        column: x => x.CustomerGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Peoples",
                        principalColumn: "Guid");
                });

            // Created before Acc_PhoneBookNumbers because that table's foreign key references this
            // one.
            migrationBuilder.CreateTable(
                name: "Acc_PhoneBook",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ParentGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CompanyGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreatorGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreateDate = table.Column<Int64>(type: "bigint", nullable: false),
                    EditorGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    EditDate = table.Column<Int64>(type: "bigint", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    Title = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    Color = table.Column<int>(type: "int", nullable: false),
                    HasGroup = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    // A single Guid key, which is the column that the numbers table and the four
                    // existing tables reference later in Up.
                    table.PrimaryKey("PK_Acc_PhoneBook", x => x.Guid);
                    // CompanyGuid is non-nullable, so every row must name an existing
                    // Acc_CompanyRelated row.
                    table.ForeignKey(
                        name: "FK_Acc_PhoneBook_Acc_CompanyRelated_CompanyGuid",
                        column: x => x.CompanyGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_CompanyRelated",
                        principalColumn: "Guid");
                    // CreatorGuid is required, while EditorGuid and ParentGuid below are nullable.
                    // A null in those two skips the check, and a non-null value must match an
                    // Acc_Peoples row.
                    table.ForeignKey(
                        name: "FK_Acc_PhoneBook_Acc_Peoples_CreatorGuid",
                        column: x => x.CreatorGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Peoples",
                        principalColumn: "Guid");
                    // Separate constraint names let the same principal table be referenced three
                    // times from this table without clashing.
                    table.ForeignKey(
                        name: "FK_Acc_PhoneBook_Acc_Peoples_EditorGuid",
                        column: x => x.EditorGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Peoples",
                        principalColumn: "Guid");
                    // ParentGuid points at Acc_Peoples, not back at Acc_PhoneBook, so this is not
                    // a self-reference within the phone book.
                    table.ForeignKey(
                        name: "FK_Acc_PhoneBook_Acc_Peoples_ParentGuid",
                        column: x => x.ParentGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Peoples",
                        principalColumn: "Guid");
                });

            // Number is nvarchar(450), not max, because it is a key column and a max-length column
            // cannot be part of an index key. At two bytes per character that caps the value at
            // 900 bytes.
            migrationBuilder.CreateTable(
                name: "Acc_PhoneBookNumbers",
                schema: "Dbo",
                columns: table => new
                {
                    MasterGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Number = table.Column<string>(type: "nvarchar(450)", nullable: false)
                },
                constraints: table =>
                {
                    // The key is the pair, so one phone book row can hold many numbers, but the
                    // same number cannot appear twice for the same row.
                    table.PrimaryKey("PK_Acc_PhoneBookNumbers", x => new { x.MasterGuid, x.Number });
                    // With no cascade, an Acc_PhoneBook row cannot be deleted until its number
                    // rows are removed.
                    table.ForeignKey(
                        name: "FK_Acc_PhoneBookNumbers_Acc_PhoneBook_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_PhoneBook",
                        principalColumn: "Guid");
                });

            // The link table's primary key leads with CustomerGuid, so this index gives the group
            // column its own lookup path for joins and for the foreign key check on deletes from
            // Acc_CustomerGroup.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CustomerGroupRelation_GroupGuid",
                schema: "Dbo",
                table: "Acc_CustomerGroupRelation",
                column: "GroupGuid");

            // Each Acc_PhoneBook foreign key column gets its own index, matching the four
            // constraints declared on that table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PhoneBook_CompanyGuid",
                schema: "Dbo",
                table: "Acc_PhoneBook",
                column: "CompanyGuid");

            // Index on CreatorGuid.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PhoneBook_CreatorGuid",
                schema: "Dbo",
                table: "Acc_PhoneBook",
                column: "CreatorGuid");

            // EditorGuid is nullable, and nulls are stored in this index like any other value.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PhoneBook_EditorGuid",
                schema: "Dbo",
                table: "Acc_PhoneBook",
                column: "EditorGuid");

            // Index on ParentGuid.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PhoneBook_ParentGuid",
                schema: "Dbo",
                table: "Acc_PhoneBook",
                column: "ParentGuid");

            // Index on MasterGuid for the numbers table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PhoneBookNumbers_MasterGuid",
                schema: "Dbo",
                table: "Acc_PhoneBookNumbers",
                column: "MasterGuid");

            // Added only after Acc_PhoneBook exists. Acc_Peoples.PhoneBookGuid must already be
            // present, and any non-null values in it must match a Guid in the new, empty table, or
            // adding the constraint fails.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Peoples_Acc_PhoneBook_PhoneBookGuid",
                schema: "Dbo",
                table: "Acc_Peoples",
                column: "PhoneBookGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_PhoneBook",
                principalColumn: "Guid");

            // Same precondition: existing non-null CustomerGuid values in Acc_Secondary would have
            // no match in the empty Acc_PhoneBook.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Secondary_Acc_PhoneBook_CustomerGuid",
                schema: "Dbo",
                table: "Acc_Secondary",
                column: "CustomerGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_PhoneBook",
                principalColumn: "Guid");

            // Acc_UserPeoples.CustomerGuid is tied to Acc_PhoneBook rather than to Acc_Peoples.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_UserPeoples_Acc_PhoneBook_CustomerGuid",
                schema: "Dbo",
                table: "Acc_UserPeoples",
                column: "CustomerGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_PhoneBook",
                principalColumn: "Guid");

            // Pos_Invoice rows reference a phone book entry through FinancialGuid. This is the
            // last step of Up.
            migrationBuilder.AddForeignKey(
                name: "FK_Pos_Invoice_Acc_PhoneBook_FinancialGuid",
                schema: "Dbo",
                table: "Pos_Invoice",
                column: "FinancialGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_PhoneBook",
                principalColumn: "Guid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The four constraints that reference Acc_PhoneBook are dropped first because the
            // database refuses to drop a table that other constraints still reference.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Peoples_Acc_PhoneBook_PhoneBookGuid",
                schema: "Dbo",
                table: "Acc_Peoples");

            // Dropping the constraint leaves the CustomerGuid column and its data in Acc_Secondary
            // as they are.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Secondary_Acc_PhoneBook_CustomerGuid",
                schema: "Dbo",
                table: "Acc_Secondary");

            // Only the constraint is removed, and the Acc_UserPeoples column stays.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_UserPeoples_Acc_PhoneBook_CustomerGuid",
                schema: "Dbo",
                table: "Acc_UserPeoples");

            // Last reference to Acc_PhoneBook from outside the new tables. After this, the three
            // tables can be dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_Pos_Invoice_Acc_PhoneBook_FinancialGuid",
                schema: "Dbo",
                table: "Pos_Invoice");

            // The link table references nothing created here, so it can go in any order relative
            // to the other two. Its index is dropped with it.
            migrationBuilder.DropTable(
                name: "Acc_CustomerGroupRelation",
                schema: "Dbo");

            // Dropped before Acc_PhoneBook because its MasterGuid foreign key still references
            // that table.
            migrationBuilder.DropTable(
                name: "Acc_PhoneBookNumbers",
                schema: "Dbo");

            // Dropping the table also removes its indexes and the four foreign keys declared on
            // it.
            migrationBuilder.DropTable(
                name: "Acc_PhoneBook",
                schema: "Dbo");
        }
    }
}
