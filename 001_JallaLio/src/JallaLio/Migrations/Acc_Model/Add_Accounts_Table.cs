/*
 * Creates the Acc_Accounts table as an Entity Framework Core migration bound to Acc_ModelContext.
 * Each row ties one Moein row to one Tafsil row. The pair of those references is the row's
 * identity, and the row also holds account data, a soft-delete flag and timestamps.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20230219082628_Add_Accounts_Table")]
    public partial class Add_Accounts_Table: Migration
    {
        /// <summary>
        /// Runs when the migration is applied and builds the table, its columns and its constraints
        /// in a single CreateTable call.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Server-side defaults fill Guid, IsDeleted and both timestamps when an insert omits
            // them. AccountNo keeps three decimals, so 1204.5 is stored as 1204.500.
            migrationBuilder.CreateTable(
                "Acc_Accounts",
                table => new
                {
                    Guid = table.Column<Guid>("uniqueidentifier",
                        nullable: false, defaultValueSql: "(newid())"),
                    IsDeleted = table.Column<bool>("bit", nullable: false,
                        defaultValueSql: "((0))"),
                    InsertTime = table.Column<DateTime>("datetime2",
                        nullable: false, defaultValueSql: "(getdate())"),
                    LastUpdateTime = table.Column<DateTime>("datetime2",
                        nullable: false, defaultValueSql: "(getdate())"),
                    AccountNo = table.Column<decimal>("numeric(29, 3)", nullable: false),
                    AccountTitle = table.Column<string>("nvarchar(4000)", nullable:true,
                        unicode: true, maxLength: 4000),
                    AccountType = table.Column<byte>("tinyint", nullable: true),
                    BalanceType = table.Column<string>("nchar", nullable: true,
                        unicode: true, maxLength: 1),
                    MoeinGuid = table.Column<Guid>("uniqueidentifier", nullable: false),
                    TafsilGuid = table.Column<Guid>("uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key allows each MoeinGuid and TafsilGuid pair only once. The
                    // Guid column is not part of the key, even though newid() fills it.
                    table.PrimaryKey("PK_Acc_Accounts", x => new {x.MoeinGuid, x.TafsilGuid});
                    // Any MoeinGuid must already exist in the Guid column of Dbo.Acc_Moein, or the
                    // insert fails.
                    table.ForeignKey("FK_Acc_Accounts_Acc_Moein_MoeinGuid", x => x.MoeinGuid, "Acc_Moein", "Guid", "Dbo");
                    // The same rule applies to TafsilGuid against Dbo.Acc_Tafsil.
                    table.ForeignKey("FK_Acc_Accounts_Acc_Tafsil_TafsilGuid",
                        x => x.TafsilGuid, "Acc_Tafsil", "Guid", "Dbo");
                });

        }
    }
}
