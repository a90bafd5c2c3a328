/*
 * Entity Framework Core migration that adds the Dbo.Acc_TempBarcodePrint table to the schema of
 * Acc_ModelContext. Applying it runs Up, which creates the table with its primary key and two
 * foreign keys, then indexes both foreign-key columns. Reverting runs Down, which drops the table
 * again.
 */
#nullable disable

using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241120123906_Add_TempBarcodePrint")]
    public partial class Add_TempBarcodePrint : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Guid has no default value, so every insert must supply its own key. The four date
            // columns use the SQL "datetime" type. TafsilGuid, BatchNo, SerialNo, Type,
            // Description, ProductionDate and ExpiryDate accept null; all other columns are
            // required.
            migrationBuilder.CreateTable(
                name: "Acc_TempBarcodePrint",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Date = table.Column<DateTime>(type: "datetime", nullable: false),
                    ProductGuid = table.Column<Guid>(nullable: false),
                    UserGuid = table.Column<Guid>(nullable: false),
                    TafsilGuid = table.Column<Guid>(nullable: true),
                    BatchNo = table.Column<string>(maxLength: 500, nullable: true),
                    SerialNo = table.Column<string>(maxLength: 500, nullable: true),
                    Row = table.Column<short>(nullable: false),
                    Type = table.Column<string>(nullable: true),
                    Description = table.Column<string>(nullable: true),
                    PrintDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ProductionDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    ExpiryDate = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    // Guid is the primary key, so inserting a row with a Guid already in the table
                    // fails.
                    table.PrimaryKey("PK_Acc_TempBarcodePrint", x => x.Guid);
                    // With Cascade, deleting an Acc_Product row also deletes every print row that
                    // references it through ProductGuid.
                    table.ForeignKey(
                        name: "FK_Acc_TempBarcodePrint_Acc_Product_ProductGuid",
                        column: x => x.ProductGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Product",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Cascade);
                    // TafsilGuid is nullable, so rows with a null value are not checked against
                    // Acc_Tafsil. Deleting a Tafsil row cascades to the rows that do reference it.
                    table.ForeignKey(
                        name: "FK_Acc_TempBarcodePrint_Acc_Tafsil_TafsilGuid",
                        column: x => x.TafsilGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Tafsil",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexing each foreign-key column speeds up lookups by product or Tafsil and the row
            // searches that cascade deletes perform.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_TempBarcodePrint_ProductGuid",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                column: "ProductGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_TempBarcodePrint_TafsilGuid",
                schema: "Dbo",
                table: "Acc_TempBarcodePrint",
                column: "TafsilGuid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its keys, its indexes and every stored row, so
            // reverting this migration loses that data.
            migrationBuilder.DropTable(
                name: "Acc_TempBarcodePrint",
                schema: "Dbo");
        }
    }
}
