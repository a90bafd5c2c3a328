#pragma warning disable IDE1006

namespace JallaLio.Migrations.Acc_Model;

using System;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

using JallaLio.Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20241201134851_Add_ProductPriceLevel")]
public partial class Add_ProductPriceLevel : Migration {
    /// <summary>
    /// Creating the table must come before the indexes, since each CreateIndex refers to this table
    /// by name and schema.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder) {
        migrationBuilder.CreateTable(
                name: "Acc_ProductPriceLevel",
                schema: "Dbo",
                columns: table => new {
                    Guid                         = table.Column<Guid>(nullable: false),
                    Name                         = table.Column<string>(maxLength: 500, nullable: false),
                    DistributorGuid              = table.Column<string>(nullable: false),
                    Deleted                      = table.Column<short>(nullable: false),
                    ServerDate                   = table.Column<DateTime>(type: "datetime", nullable: false),
                    ServerStatus                 = table.Column<bool>(nullable: false),
                    ServerId                     = table.Column<short>(nullable: false),
                    ModifyDate                   = table.Column<DateTime>(type: "datetime", nullable: true),
                    Ts                           = table.Column<int>(nullable: false),
                    Fk_HasGuidDependenceInServer = table.Column<string>(nullable: true),
                    Ordinal                      = table.Column<string>(nullable: true),
                    Status                       = table.Column<string>(nullable: true),
                },
                constraints: table => {
                    // The key column Guid is declared non-null above, so every row needs a Guid,
                    // and two rows cannot share one.
                    table.PrimaryKey("PK_Acc_ProductPriceLevel", x => x.Guid);
                });

        // This unique index has no filter, so every row counts toward it whatever its other
        // columns hold. A second row named "Retail" is rejected even if the first row's Deleted
        // value has changed.
        migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceLevel_Name",
                schema: "Dbo",
                table: "Acc_ProductPriceLevel",
                column: "Name",
                unique: true);

        // This index on ServerStatus is not unique, so any number of rows may share a value.
        migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceLevel_ServerStatus",
                schema: "Dbo",
                table: "Acc_ProductPriceLevel",
                column: "ServerStatus");

        // Uniqueness applies to the Ordinal and Status pair, not to either column alone. The rows
        // (1, A) and (1, B) can coexist, but a second (1, A) fails.
        migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductPriceLevel_Ordinal_Status",
                schema: "Dbo",
                table: "Acc_ProductPriceLevel",
                columns: new[] { "Ordinal", "Status" },
                unique: true);
    }

    /// <summary>
    /// Dropping the table also drops its primary key and indexes, so no separate DropIndex calls
    /// are needed.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder) {
        migrationBuilder.DropTable(name: "Acc_ProductPriceLevel", schema: "Dbo");
    }
}
