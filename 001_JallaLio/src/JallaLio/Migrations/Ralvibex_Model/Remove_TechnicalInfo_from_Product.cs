/*
 * Removes eight string columns, T1 through T8, from the Ralvibex_Product table in the Dbo schema
 * of the Ralvibex_ModelContext database, as an Entity Framework Core migration. Up passes the
 * builder to ConnectionSqlQueries.FixTechnicalInfo first and then queues one drop per column. Down
 * queues the eight columns again as required nvarchar(max) strings. The identifier in the
 * Migration attribute is what Entity Framework records in its history table and sorts by when it
 * decides which migrations are pending.
 */
using JallaLio.AssistanceClasses;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20231113103222_Remove_TechnicalInfo_from_Product")]
    public partial class Remove_TechnicalInfo_from_Product : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This call receives the same builder and comes before the drops. Whatever operations
            // it queues therefore run ahead of them in this migration, while T1 through T8 still
            // exist. If it were moved below the drops, anything it queues that touches those
            // columns would run after they are gone.
            ConnectionSqlQueries.FixTechnicalInfo(migrationBuilder);
            // Dropping a column deletes its values for every row in Ralvibex_Product. Rolling back
            // brings the columns back but not the data that was in them.
            migrationBuilder.DropColumn(name: "T1",
                                        table: "Ralvibex_Product",
                                        schema: "Dbo");

            migrationBuilder.DropColumn(name: "T2",
                                        table: "Ralvibex_Product",
                                        schema: "Dbo");

            migrationBuilder.DropColumn(name: "T3",
                                        table: "Ralvibex_Product",
                                        schema: "Dbo");

            migrationBuilder.DropColumn(name: "T4",
                                        table: "Ralvibex_Product",
                                        schema: "Dbo");

            migrationBuilder.DropColumn(name: "T5",
                                        table: "Ralvibex_Product",
                                        schema: "Dbo");

            migrationBuilder.DropColumn(name: "T6",
                                        table: "Ralvibex_Product",
                                        schema: "Dbo");

            migrationBuilder.DropColumn(name: "T7",
                                        table: "Ralvibex_Product",
                                        schema: "Dbo");

            // Each drop names a separate column with the same table and schema, so the eight drops
            // do not depend on one another's order. The Dbo schema and the Ralvibex_Product table
            // name must match the ones Down uses, or a rollback would add the columns somewhere
            // else.
            migrationBuilder.DropColumn(name: "T8",
                                        table: "Ralvibex_Product",
                                        schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down has no counterpart to the FixTechnicalInfo call in Up, so a rollback only
            // changes the schema. Each column comes back as non-nullable, which means the database
            // must give every existing row a value when the column is added. The empty-string
            // default supplies that value, so after rolling back every row reads "" in all eight
            // columns.
            migrationBuilder.AddColumn<string>(name: "T1",
                                               table: "Ralvibex_Product",
                                               type: "nvarchar(max)",
                                               nullable: false,
                                               defaultValue: "",
                                               schema: "Dbo");

            migrationBuilder.AddColumn<string>(name: "T2",
                                               table: "Ralvibex_Product",
                                               type: "nvarchar(max)",
                                               nullable: false,
                                               defaultValue: "",
                                               schema: "Dbo");

            migrationBuilder.AddColumn<string>(name: "T3",
                                               table: "Ralvibex_Product",
                                               type: "nvarchar(max)",
                                               nullable: false,
                                               defaultValue: "",
                                               schema: "Dbo");

            migrationBuilder.AddColumn<string>(name: "T4",
                                               table: "Ralvibex_Product",
                                               type: "nvarchar(max)",
                                               nullable: false,
                                               defaultValue: "",
                                               schema: "Dbo");

            migrationBuilder.AddColumn<string>(name: "T5",
                                               table: "Ralvibex_Product",
                                               type: "nvarchar(max)",
                                               nullable: false,
                                               defaultValue: "",
                                               schema: "Dbo");

            migrationBuilder.AddColumn<string>(name: "T6",
                                               table: "Ralvibex_Product",
                                               type: "nvarchar(max)",
                                               nullable: false,
                                               defaultValue: "",
                                               schema: "Dbo");

            migrationBuilder.AddColumn<string>(name: "T7",
                                               table: "Ralvibex_Product",
                                               type: "nvarchar(max)",
                                               nullable: false,
                                               defaultValue: "",
                                               schema: "Dbo");

            // The type is given as an explicit string rather than taken from the current model, so
            // a rollback recreates nvarchar(max) even if the model no longer describes these
            // properties. Any change to the type or nullability here only affects what a rollback
            // produces.
            migrationBuilder.AddColumn<string>(name: "T8",
                                               table: "Ralvibex_Product",
                                               type: "nvarchar(max)",
                                               nullable: false,
                                               defaultValue: "",
                                               schema: "Dbo");
        }
    }
}
