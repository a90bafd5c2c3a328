#nullable disable
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240814082350_Add_ProfitSum_to_aghsatMGroup")]
    partial class Add_ProfitSum_to_aghsatMGroup
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.4")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, 1, 1);

            modelBuilder.Entity("JallaLio.Model.aghsatMGroup", b =>
                {
                    b.Property<int>("MasterHesabListRef")
                        .HasColumnType("int");

                    b.Property<double?>("CustomerRequestPrice")
                        .HasColumnType("float");

                    b.Property<double>("FirstPrice")
                        .HasColumnType("float");

                    b.Property<DateTime>("FirstPriceDate")
                        .HasColumnType("datetime2");

                    b.Property<short>("GRef")
                        .HasColumnType("smallint");

                    b.Property<int>("MainFactorDetailRef")
                        .HasColumnType("int");

                    b.Property<double?>("ProfitPercentage")
                        .HasColumnType("float");

                    b.Property<double?>("ProfitPrice")
                        .HasColumnType("float");

                    b.Property<double>("ProfitSum")
                        .HasColumnType("float");

                    b.HasIndex("GRef");

                    b.HasIndex("MasterHesabListRef");

                    b.HasIndex("MainFactorDetailRef", "GRef")
                        .IsUnique();

                    b.ToTable("aghsatMGroup");

                    b.HasCheckConstraint("CK_aghsatMGroup_Check", "MainFactorDetailRef != 0 AND GRef != 0 AND MasterHesabListRef != 0");
                });
#pragma warning restore 612, 618
        }
    }
}
