/*
 * Creates the Acc_AIPrompt table in the Dbo schema when migrating up, and drops it again when
 * rolling back.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_AIPrompt : Migration
    {
        /// <summary>
        /// Creates Acc_AIPrompt as the model maps the AIPrompt entity (no later step changes it).
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The table is new and holds no rows yet, so the non-null columns need no default
            // values. Temperature keeps three fractional digits, so 0.7 is stored as 0.700.
            migrationBuilder.CreateTable(
                name: "Acc_AIPrompt",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    FormName = table.Column<string>(nullable: true),
                    Ordinal = table.Column<short>(nullable: false),
                    ModelEconomic = table.Column<string>(nullable: true),
                    ModelProfessional = table.Column<string>(nullable: true),
                    Temperature = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    PrompVersion = table.Column<int>(nullable: false),
                    Description = table.Column<string>(nullable: true),
                    Prompt = table.Column<string>(nullable: true),
                    IsSystem = table.Column<bool>(nullable: false),
                    Query = table.Column<string>(nullable: true),
                    ApplicationVersion = table.Column<string>(nullable: true),
                    UiAppearance = table.Column<string>(nullable: true),
                    ServerStatus = table.Column<short>(nullable: false),
                    DeliveryDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    DeliveryId = table.Column<int>(nullable: false),
                    DeliveryMessage = table.Column<string>(nullable: true),
                    DeliveryShortMessage = table.Column<string>(nullable: true),
                    HostRefrenced = table.Column<string>(nullable: true),
                },
                constraints: table =>
                {
                    // The key is Guid alone, and the column has no default or identity, so every
                    // insert must supply its own distinct Guid value.
                    table.PrimaryKey("PK_Acc_AIPrompt", x => x.Guid);
                });
        }

        /// <summary>
        /// Rolling back removes the whole table, so every stored prompt row is lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The schema must match the "Dbo" used in Up, or the drop would look for a table in
            // another schema.
            migrationBuilder.DropTable(
                name: "Acc_AIPrompt",
                schema: "Dbo");
        }
    }
}
