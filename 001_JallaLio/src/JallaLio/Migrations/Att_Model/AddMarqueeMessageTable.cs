/*
 * Creates the marquee message table, MarqueeMessages in the Dbo schema, with nine columns and a
 * primary key on Guid, and Down drops it again. No column has a database default yet;
 * AddDefValueToMarqueeMessageTable later renames this table and adds defaults. BuildTargetModel
 * records the resulting entity so later migrations can be compared against it.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Att_Model
{
    [DbContext(typeof(Att_ModelContext))]
    [Migration("20210628062624_AddMarqueeMessageTable")]
    public class AddMarqueeMessageTable : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // CreateTable below places the table in Dbo, so that schema must exist first.
            // EnsureSchema creates it only if it is missing.
            migrationBuilder.EnsureSchema(
                name: "Dbo");

            // Message is the only nullable column, so every other column needs a value on insert.
            // The three date columns are declared as datetime instead of EF Core's default
            // datetime2 mapping for DateTime.
            migrationBuilder.CreateTable(
                name: "MarqueeMessages",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Message = table.Column<string>(nullable: true),
                    FromDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ToDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ForBelowVersions = table.Column<int>(nullable: false),
                    EnSource = table.Column<short>(nullable: false),
                    RepeatCount = table.Column<int>(nullable: false),
                    Enable = table.Column<bool>(nullable: false),
                    ModifiedDate = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    // AddDefValueToMarqueeMessageTable drops this key by the name
                    // PK_MarqueeMessages, so the two names must stay in step.
                    table.PrimaryKey("PK_MarqueeMessages", x => x.Guid);
                });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table deletes every stored message. The Dbo schema created by
            // EnsureSchema is left in place.
            migrationBuilder.DropTable(
                name: "MarqueeMessages",
                schema: "Dbo");
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("Dbo")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            modelBuilder.Entity("JallaLio.Entities.Attendance.MarqueeMessage", b =>
                {
                    // A Guid key marked ValueGeneratedOnAdd with no default SQL is filled in by EF
                    // Core on the client when the entity still holds Guid.Empty, before the INSERT
                    // is sent.
                    b.Property<Guid>("Guid")
                        .ValueGeneratedOnAdd()
                        .HasColumnType(typeName: "uniqueidentifier");

                    b.Property<short>("EnSource")
                        .HasColumnType(typeName: "smallint");

                    b.Property<bool>("Enable")
                        .HasColumnType(typeName: "bit");

                    b.Property<int>("ForBelowVersions")
                        .HasColumnType(typeName: "int");

                    b.Property<DateTime>("FromDate")
                        .HasColumnType(typeName: "datetime");

                    b.Property<string>("Message")
                        .HasColumnType(typeName: "nvarchar(max)");

                    b.Property<DateTime>("ModifiedDate")
                        .HasColumnType(typeName: "datetime");

                    b.Property<int>("RepeatCount")
                        .HasColumnType(typeName: "int");

                    b.Property<DateTime>("ToDate")
                        .HasColumnType(typeName: "datetime");

                    b.HasKey("Guid");

                    // This records the table name from before the rename, matching what Up
                    // creates.
                    b.ToTable(name: "MarqueeMessages");
                });
        }
    }
}
