/*
 * An Entity Framework Core migration step for the accounting model's database, in schema "Dbo".
 * Applying it adds two non-nullable columns with defaults and makes Acc_Customer.TitleGuid
 * nullable. It also creates three tables, Acc_CustomerGroupRelation, Acc_PhoneBook and
 * Acc_PhoneBookNumbers, and indexes the relation table by group.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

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
            // Because the new column is non-nullable, existing Acc_TafsilNumbers rows need a
            // value, so every existing row gets false.
            migrationBuilder.AddColumn<bool>(
                name: "IsSmsActive",
                table: "Acc_TafsilNumbers",
                nullable: false,
                defaultValue: false,
                schema: "Dbo");

            // Every existing customer group is given Type 0 when the column is added.
            migrationBuilder.AddColumn<short>(
                name: "Type",
                table: "Acc_CustomerGroup",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");

            // The old type and nullability describe the column's previous shape, so the provider
            // can emit an in-place change from a required uniqueidentifier to a nullable one.
            migrationBuilder.AlterColumn<Guid>(
                name: "TitleGuid",
                table: "Acc_Customer",
                nullable: true,
                schema: "Dbo",
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: false);

            // The constraints block is empty, so this migration creates no primary or foreign key
            // on the relation table.
            migrationBuilder.CreateTable(
                name: "Acc_CustomerGroupRelation",
                columns: table => new
                {
                    GroupGuid = table.Column<Guid>(nullable: false),
                    CustomerGuid = table.Column<Guid>(nullable: false),
                    Type = table.Column<short>(nullable: false)
                },
                constraints: table =>
                {
                },
                schema: "Dbo");

            // Both date columns use the SQL "datetime" type and are required, so each inserted
            // phone book row must supply both dates.
            migrationBuilder.CreateTable(
                name: "Acc_PhoneBook",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    GuidCopyFrom = table.Column<Guid>(nullable: true),
                    UserSdguid = table.Column<bool>(nullable: false),
                    Name = table.Column<string>(maxLength: 500, nullable: false),
                    Family = table.Column<string>(maxLength: 500, nullable: false),
                    NationalCode = table.Column<string>(maxLength: 500, nullable: false),
                    Image = table.Column<string>(nullable: true),
                    Title = table.Column<string>(nullable: true),
                    Company = table.Column<string>(maxLength: 500, nullable: false),
                    LastTransferDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    LastTransfer = table.Column<string>(nullable: true),
                    LastPurchaseDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    LastPurchase = table.Column<string>(nullable: true)
                },
                schema: "Dbo",
                constraints: table =>
                {
                    // Guid is the only key column, so each phone book entry is identified by its
                    // Guid alone.
                    table.PrimaryKey("PK_Acc_PhoneBook", x => x.Guid);
                });

            // Like the relation table, this numbers table is created without any key constraint.
            migrationBuilder.CreateTable(
                name: "Acc_PhoneBookNumbers",
                columns: table => new
                {
                    Sdguid = table.Column<Guid>(nullable: false),
                    PhoneBookGuid = table.Column<long>(nullable: false),
                    Number = table.Column<string>(maxLength: 500, nullable: true)
                },
                constraints: table =>
                {
                },
                schema: "Dbo");

            // The index does not set unique, so a group may appear in many relation rows; it
            // speeds lookups by GroupGuid.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CustomerGroupRelation_GroupGuid",
                table: "Acc_CustomerGroupRelation",
                column: "GroupGuid",
                schema: "Dbo");
        }
    }
}
