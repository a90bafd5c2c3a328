/*
 * Schema migration that adds a decimal Length column to Acc_Product, a nullable RoleGuid column to
 * Acc_Customer, and a new Acc_CustomerRole table in the Dbo schema that RoleGuid points to through
 * an indexed foreign key. Up creates the columns, then the principal table, then the index and
 * constraint that need both. Down undoes these, dropping the foreign key before the table it
 * refers to.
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
    [Migration("20230603130244_Add_CustomerRole")]
    public partial class Add_CustomerRole : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing product rows are filled with the default 0
            // when it is added.
            migrationBuilder.AddColumn<decimal>(
                name: "Length",
                schema: "Dbo",
                table: "Acc_Product",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // Nullable, so existing customers keep no role and no default value is needed.
            migrationBuilder.AddColumn<Guid>(
                name: "RoleGuid",
                schema: "Dbo",
                table: "Acc_Customer",
                nullable: true);

            // Table created after RoleGuid exists but before the foreign key, which needs this
            // table as its principal.
            migrationBuilder.CreateTable(
                name: "Acc_CustomerRole",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Create = table.Column<DateTime>(type: "datetime", nullable: false),
                    Is_Deleted = table.Column<bool>(nullable: false),
                    Name_En = table.Column<string>(maxLength: 500, nullable: true),
                    Name_Ar = table.Column<string>(maxLength: 500, nullable: true),
                    Note = table.Column<string>(nullable: true),
                    Status = table.Column<short>(nullable: false),
                    Key = table.Column<string>(nullable: true),
                    Rev = table.Column<short>(nullable: false),
                    Rev_Time = table.Column<DateTime>(type: "datetime", nullable: true),
                    Version = table.Column<int>(nullable: false),
                    Code = table.Column<string>(nullable: true),
                    Description = table.Column<string>(nullable: true),
                    Permissions = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The Guid column is the primary key, and it is the column the customer
                    // foreign key below refers to.
                    table.PrimaryKey("PK_Acc_CustomerRole", x => x.Guid);
                });

            // Indexes RoleGuid so role lookups and foreign-key checks on customers do not scan the
            // table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Customer_RoleGuid",
                schema: "Dbo",
                table: "Acc_Customer",
                column: "RoleGuid");

            // No cascade option is given here, so the provider's default delete behaviour applies.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Customer_Acc_CustomerRole_RoleGuid",
                schema: "Dbo",
                table: "Acc_Customer",
                column: "RoleGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_CustomerRole",
                principalColumn: "Guid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Must come first, since the role table cannot be dropped while a constraint still
            // references it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Customer_Acc_CustomerRole_RoleGuid",
                schema: "Dbo",
                table: "Acc_Customer");

            migrationBuilder.DropTable(
                name: "Acc_CustomerRole",
                schema: "Dbo");

            // The index is removed before its RoleGuid column is dropped below.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Customer_RoleGuid",
                schema: "Dbo",
                table: "Acc_Customer");

            migrationBuilder.DropColumn(
                name: "Length",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "RoleGuid",
                schema: "Dbo",
                table: "Acc_Customer");
        }
    }
}
