/*
 * Tells Entity Framework Core what the Acc_Product table in the Dbo schema looks like under
 * Acc_ModelContext after the latest migration. When a new migration is added, EF Core compares the
 * current model with the model built here and writes only the differences into the new migration.
 * This file must therefore stay in step with the migrations. A hand edit here makes the next
 * generated migration add, drop or alter columns that the database does not match. BuildModel sets
 * the schema defaults, declares each column by name and CLR type, and then declares the key, the
 * indexes and the table name.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    partial class Acc_ModelContextModelSnapshot : ModelSnapshot
    {
        /// <summary>
        /// Entity and property names are given as strings rather than through the classes in
        /// JallaLio.Model, so changes to those classes do not alter this shape by themselves.
        /// </summary>
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Any table or index without its own schema goes under Dbo. The 128-character limit
            // matches SQL Server's identifier length, and EF Core keeps generated key and index
            // names within it.
            modelBuilder
                .HasDefaultSchema("Dbo")
                .HasAnnotation("ProductVersion", "6.0.8")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes integer keys marked ValueGeneratedOnAdd into SQL Server IDENTITY columns,
            // which is how Id below gets its values from the database.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            modelBuilder.Entity("JallaLio.Model.Acc_Product", b =>
                {
                    // A string property with HasMaxLength but no IsRequired becomes a nullable
                    // nvarchar(n) column, so this one allows NULL and at most 100 characters.
                    b.Property<string>("BalanceSheetCode")
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.Property<string>("CausingUnitConversionCoefficient")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // IsRequired makes the column NOT NULL. Code, CountableUnits and
                    // InternationalCode are the only required strings here, so an insert leaving
                    // any of them null is rejected.
                    b.Property<string>("Code")
                        .IsRequired()
                        .HasMaxLength(40)
                        .HasColumnType("nvarchar(40)");

                    b.Property<string>("CountableUnits")
                        .IsRequired()
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)");

                    // Nullable int maps to a nullable int column. This column and DescribsGuid and
                    // HsCodeGuid are ints despite their names, and each has a plain index declared
                    // below.
                    b.Property<int?>("CountryGroupGuid")
                        .HasColumnType("int");

                    b.Property<string>("CountrySymbol")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // A bool? maps to a nullable bit, while Deleted below is a plain bool and so
                    // becomes NOT NULL.
                    b.Property<bool?>("DefaultDeleted")
                        .HasColumnType("bit");

                    b.Property<bool>("Deleted")
                        .HasColumnType("bit");

                    b.Property<int?>("DescribsGuid")
                        .HasColumnType("int");

                    b.Property<string>("Description")
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)");

                    b.Property<string>("Description2")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Description3")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int?>("DocumentSection")
                        .HasColumnType("int");

                    b.Property<bool?>("DontImportToReport")
                        .HasColumnType("bit");

                    b.Property<string>("ECodeMinistry")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("ElamConditionalCode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("ElamRequestTypeName")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("ElamTraceabilityCode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("ElamTracibilityCode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<bool?>("ExportVatExempt")
                        .HasColumnType("bit");

                    b.Property<string>("ExportVatExemptLawTitle")
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)");

                    b.Property<string>("FreeProductCodes")
                        .HasMaxLength(500)
                        .HasColumnType("nvarchar(500)");

                    // Nullable uniqueidentifier that the unique index below keeps distinct across
                    // rows.
                    b.Property<Guid?>("Guid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<int?>("HsCodeGuid")
                        .HasColumnType("int");

                    // Id is the primary key. The "1, 1" annotation gives an identity seed of 1 and
                    // an increment of 1, so the first inserted row gets 1, the next 2, and so on;
                    // the application does not supply it.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int")
                        .HasAnnotation("SqlServer:Identity", "1, 1");

                    b.Property<bool?>("IncludeHsCode")
                        .HasColumnType("bit");

                    b.Property<bool?>("InheritSpecialProductCode")
                        .HasColumnType("bit");

                    b.Property<bool?>("IsCustomDuty")
                        .HasColumnType("bit");

                    b.Property<bool?>("IsLegalPersonRelated")
                        .HasColumnType("bit");

                    b.Property<bool?>("IsNaturalPersonRelated")
                        .HasColumnType("bit");

                    b.Property<bool?>("IsPhone")
                        .HasColumnType("bit");

                    b.Property<bool?>("IsPreventImportIfHsCodeRestriction")
                        .HasColumnType("bit");

                    b.Property<bool?>("IsPreventImportIfSumCountableUnitRestriction")
                        .HasColumnType("bit");

                    b.Property<bool?>("IsProductForElamReport")
                        .HasColumnType("bit");

                    b.Property<bool?>("IsProductServices")
                        .HasColumnType("bit");

                    b.Property<bool?>("IsSpecifiedProductFreeSale")
                        .HasColumnType("bit");

                    b.Property<bool?>("IsTire")
                        .HasColumnType("bit");

                    b.Property<string>("InternationalCode")
                        .IsRequired()
                        .HasMaxLength(40)
                        .HasColumnType("nvarchar(40)");

                    b.Property<string>("LatinDescription")
                        .HasMaxLength(200)
                        .HasColumnType("nvarchar(200)");

                    b.Property<bool?>("MonitorInventory")
                        .HasColumnType("bit");

                    b.Property<string>("ProducedConsumableProductCodes")
                        .HasMaxLength(500)
                        .HasColumnType("nvarchar(500)");

                    b.Property<string>("ProducedProductCodes")
                        .HasMaxLength(500)
                        .HasColumnType("nvarchar(500)");

                    b.Property<int>("ProductType")
                        .HasColumnType("int");

                    // HasPrecision(18) with no scale yields decimal(18,0), so this column and the
                    // other decimal(18,0) columns keep up to 18 digits and no fractional part.
                    b.Property<decimal?>("ReinforcementUnit")
                        .HasPrecision(18)
                        .HasColumnType("decimal(18,0)");

                    b.Property<decimal?>("ReplenishmentUnit")
                        .HasPrecision(18)
                        .HasColumnType("decimal(18,0)");

                    b.Property<bool?>("ReplicationDeleted")
                        .HasColumnType("bit");

                    b.Property<bool?>("ReplicationHasIssue")
                        .HasColumnType("bit");

                    b.Property<Guid?>("ReplicationIssueId")
                        .HasColumnType("uniqueidentifier");

                    // datetime2 columns store the UTC timestamps without the narrower range of the
                    // older datetime type.
                    b.Property<DateTime?>("ReplicationIssueUtcInsertDate")
                        .HasColumnType("datetime2");

                    b.Property<DateTime?>("ReplicationLastCheckUtcDate")
                        .HasColumnType("datetime2");

                    // No max length is set, so the column becomes nvarchar(max).
                    b.Property<string>("ReplicationUnknownUniqueFields")
                        .HasColumnType("nvarchar(max)");

                    b.Property<Guid?>("SellerGuid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<decimal?>("SerialPattern")
                        .HasPrecision(18)
                        .HasColumnType("decimal(18,0)");

                    b.Property<string>("ShortName")
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)");

                    b.Property<decimal?>("SupportUnit")
                        .HasPrecision(18)
                        .HasColumnType("decimal(18,0)");

                    b.Property<int?>("TaxRate")
                        .HasColumnType("int");

                    b.Property<Guid?>("TolidFormulaGuid")
                        .HasColumnType("uniqueidentifier");

                    b.Property<string>("TracibilityCode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int?>("TracibilityProductType")
                        .HasColumnType("int");

                    // Id is the only key column.
                    b.HasKey("Id");

                    // Every index here is non-unique except the one on Guid. They speed up lookups
                    // and joins on these columns.
                    b.HasIndex("CountryGroupGuid");

                    b.HasIndex("DescribsGuid");

                    b.HasIndex("Guid")
                        .IsUnique();

                    b.HasIndex("HsCodeGuid");

                    b.HasIndex("InternationalCode");

                    b.HasIndex("SellerGuid");

                    // Matches IX_Acc_Product_TolidFormulaGuid created by the
                    // Add_TolidFormulaGuid_to_Product migration.
                    b.HasIndex("TolidFormulaGuid");

                    // With the default schema set above, this maps the entity to Dbo.Acc_Product.
                    b.ToTable("Acc_Product");
                });
        }
    }
}
