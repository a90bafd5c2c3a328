/*
 * An Entity Framework Core migration for Acc_ModelContext that adds an integer Ordinal column to
 * seven receipt and payment tables in the Dbo schema, and removes them again on rollback. The
 * migration id in the attribute sets where this step falls among the context's other migrations.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221206092007_Add_Ordinal_to_KhazaneItem")]
    public partial class Add_Ordinal_to_KhazaneItem : Migration
    {
        /// <summary>
        /// The column is non-nullable, so the default of 0 is what lets rows that already exist
        /// receive a value when the column is added.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<int>("Ordinal", "Acc_ReceptionNaghd", nullable: false, defaultValue: 0, schema: "Dbo");
            migrationBuilder.AddColumn<int>("Ordinal", "Acc_ReceptionHavale", nullable: false, defaultValue: 0, schema: "Dbo");
            migrationBuilder.AddColumn<int>("Ordinal", "Acc_ReceptionCheck", nullable: false, defaultValue: 0, schema: "Dbo");
            migrationBuilder.AddColumn<int>("Ordinal", "Acc_PardakhtNaghd", nullable: false, defaultValue: 0, schema: "Dbo");
            migrationBuilder.AddColumn<int>("Ordinal", "Acc_PardakhtCheckSh", nullable: false, defaultValue: 0, schema: "Dbo");
            migrationBuilder.AddColumn<int>("Ordinal", "Acc_PardakhtCheckM", nullable: false, defaultValue: 0, schema: "Dbo");
            migrationBuilder.AddColumn<int>("Ordinal", "Acc_PardakhtBank", nullable: false, defaultValue: 0, schema: "Dbo");
        }
        /// <summary>
        /// Rolling back drops the same seven columns. Any Ordinal values stored since Up ran are
        /// lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The positional arguments are column name, table name, then schema.
            migrationBuilder.DropColumn("Ordinal", "Acc_ReceptionNaghd", "Dbo");
            migrationBuilder.DropColumn("Ordinal", "Acc_ReceptionHavale", "Dbo");
            migrationBuilder.DropColumn("Ordinal", "Acc_ReceptionCheck", "Dbo");
            migrationBuilder.DropColumn("Ordinal", "Acc_PardakhtNaghd", "Dbo");
            migrationBuilder.DropColumn("Ordinal", "Acc_PardakhtCheckSh", "Dbo");
            migrationBuilder.DropColumn("Ordinal", "Acc_PardakhtCheckM", "Dbo");
            migrationBuilder.DropColumn("Ordinal", "Acc_PardakhtBank", "Dbo");
        }
    }
}
