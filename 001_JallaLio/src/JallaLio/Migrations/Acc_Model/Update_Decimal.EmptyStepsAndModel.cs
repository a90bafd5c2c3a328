/*
 * Records an EF Core migration that changes no schema: Up and Down are empty, so applying or
 * reverting it runs no SQL. BuildTargetModel gives the model snapshot that EF Core compares
 * against when it builds the next migration. The snapshot covers the Cash_Accounts and
 * Game_Game_History tables in the dbo schema. The attributes tie the migration to Acc_ModelContext
 * and give the id that EF Core stores in its migrations history table.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240427122012_Update_Decimal")]
    public partial class Update_Decimal : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {

        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // 128 is the SQL Server limit on identifier length, so longer generated names are
            // shortened.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.2")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Under SQL Server conventions, integer keys in this model default to IDENTITY
            // columns.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // Entities are named by string, so the snapshot does not depend on the current CLR
            // types.
            modelBuilder.Entity("JallaLio.Entities.Entity_Cash_Accounts", b =>
                {
                    b.Property<string>("Email")
                        .HasMaxLength(30)
                        .HasColumnType("nvarchar(30)")
                        .HasColumnName("Email");

                    b.Property<string>("Card_No")
                        .HasMaxLength(30)
                        .HasColumnType("nvarchar(30)")
                        .HasColumnName("Card_No");

                    b.Property<string>("Card_Password")
                        .HasMaxLength(30)
                        .HasColumnType("nvarchar(30)")
                        .HasColumnName("Card_Password");

                    // nchar is fixed length, so a code shorter than 3 characters is stored padded
                    // with spaces.
                    b.Property<string>("Currency_Code")
                        .HasMaxLength(3)
                        .HasColumnType("nchar(3)")
                        .HasColumnName("Currency_Code");

                    // decimal(10, 2) keeps 8 integer digits and 2 fractional ones, so the largest
                    // value is 99999999.99.
                    b.Property<decimal>("Debit_Balance")
                        .HasColumnType("decimal(10, 2)")
                        .HasColumnName("Debit_Balance");

                    b.Property<decimal>("Credit_Balance")
                        .HasColumnType("decimal(10, 2)")
                        .HasColumnName("Credit_Balance");

                    // A scale of 0 stores whole numbers only, up to 9999999999.
                    b.Property<decimal>("Withdraw_Limit")
                        .HasColumnType("decimal(10, 0)")
                        .HasColumnName("Withdraw_Limit");

                    b.Property<decimal>("Transfer_Limit")
                        .HasColumnType("decimal(10, 0)")
                        .HasColumnName("Transfer_Limit");

                    b.Property<DateTime>("Card_Expiry")
                        .HasColumnType("datetime")
                        .HasColumnName("Card_Expiry");

                    // When the bool is left at false on insert, EF Core omits it and lets a
                    // database default supply the value.
                    b.Property<bool>("Enabled")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasColumnName("Enabled");

                    b.Property<bool>("Deleted")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasColumnName("Deleted");

                    b.Property<bool>("Frozen")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bit")
                        .HasColumnName("Frozen");

                    b.Property<long?>("Object_Version")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasColumnName("Object_Version");

                    // The key is composite, so one card number may appear under several emails,
                    // but each Email and Card_No pair occurs only once.
                    b.HasKey("Email", "Card_No");

                    b.ToTable("Cash_Accounts", "dbo");
                });

            modelBuilder.Entity("JallaLio.Entities.Entity_Game_Game_History", b =>
                {
                    // Pot uses scale 0, so it holds whole amounts only.
                    b.Property<decimal>("Pot")
                        .HasColumnType("decimal(10, 0)")
                        .HasColumnName("Pot");

                    b.ToTable("Game_Game_History", "dbo");
                });
#pragma warning restore 612, 618
        }
    }
}
