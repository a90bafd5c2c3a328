namespace JallaLio.Migrations.Att_Model
{
    using System;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
    using JallaLio.Model;

    [DbContext(typeof(Att_ModelContext))]
    [Migration("20250903121128_Biometrics")]
    public class Biometrics : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey(
                name: "PK_Att_BioWriteDevice",
                table: "Att_BioWriteDevice",
                schema: "Dbo");

            migrationBuilder.AddPrimaryKey(
                name: "PK_Att_BioWriteDevice",
                table: "Att_BioWriteDevice",
                columns: new[] { "BioGuid", "DeviceGuid", "HardwareCode" },
                schema: "Dbo");
        }
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey(
                name: "PK_Att_BioWriteDevice",
                table: "Att_BioWriteDevice",
                schema: "Dbo");

            // اضافه کردن دوباره کلید اصلی با columns اصلی قبل از این Migration
            migrationBuilder.AddPrimaryKey(
                name: "PK_Att_BioWriteDevice",
                table: "Att_BioWriteDevice",
                columns: new[] { "BioGuid", "DeviceGuid" },
                schema: "Dbo");
        }
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("Dbo")
                .HasAnnotation("ProductVersion", "3.1.22")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.AttDepartment", b =>
            {
                b.Property<System.Guid>("Guid")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b.Property<System.Guid?>("AdminGuid")
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime>("CreatedDate")
                    .HasColumnType("datetime");

                b.Property<DateTime?>("DeliveryDate")
                    .HasColumnType("datetime");

                b.Property<int>("DeliveryId")
                    .HasColumnType("int");

                b.Property<string>("DeliveryMessage")
                    .HasColumnType("nvarchar(max)");

                b.Property<string>("DeliveryShortMessage")
                    .HasColumnType("nvarchar(max)");

                b.Property<string>("HostRefrenced")
                    .HasColumnType("nvarchar(max)");

                b.Property<string>("MetaData")
                    .HasColumnType("nvarchar(max)");

                b.Property<DateTime>("Modified")
                    .HasColumnType("datetime");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)");

                b.Property<short>("ServerStatus")
                    .HasColumnType("smallint");

                b.Property<bool>("Status")
                    .HasColumnType("bit");

                b.HasKey("Guid");

                b.ToTable("Att_Department");
            });

            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.AttPersonLeave", b =>
            {
                b.Property<System.Guid>("Guid")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime>("DateFrom")
                    .HasColumnType("datetime");

                b.Property<DateTime>("DateTo")
                    .HasColumnType("datetime");

                b.Property<DateTime?>("DeliveryDate")
                    .HasColumnType("datetime");

                b.Property<int>("DeliveryId")
                    .HasColumnType("int");

                b.Property<string>("DeliveryMessage")
                    .HasColumnType("nvarchar(max)");

                b.Property<string>("DeliveryShortMessage")
                    .HasColumnType("nvarchar(max)");

                b.Property<string>("HostRefrenced")
                    .HasColumnType("nvarchar(max)");

                b.Property<short>("Kind")
                    .HasColumnType("smallint");

                b.Property<short>("LeaveStatus")
                    .HasColumnType("smallint");

                b.Property<DateTime?>("ManagerDate")
                    .HasColumnType("datetime");

                b.Property<string>("ManagerMessage")
                    .HasColumnType("nvarchar(max)");

                b.Property<DateTime>("Modified")
                    .HasColumnType("datetime");

                b.Property<System.Guid>("PersonGuid")
                    .HasColumnType("uniqueidentifier");

                b.Property<short>("Quiddity")
                    .HasColumnType("smallint");

                b.Property<string>("Reason")
                    .HasColumnType("nvarchar(max)");

                b.Property<DateTime>("RequestDate")
                    .HasColumnType("datetime");

                b.Property<short>("ServerStatus")
                    .HasColumnType("smallint");

                b.Property<short>("Type")
                    .HasColumnType("smallint");

                b.HasKey("Guid");

                b.ToTable("Att_PersonLeave");
            });

            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BioDeviceRelation", b =>
            {
                b.Property<System.Guid>("BioGuid")
                    .HasColumnType("uniqueidentifier");

                b.Property<System.Guid>("DeviceGuid")
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime?>("FromDateM")
                    .HasColumnType("datetime");

                b.Property<int>("HardwareCode")
                    .HasColumnType("int");

                b.Property<DateTime>("Modified")
                    .HasColumnType("datetime");

                b.Property<short>("Privilage")
                    .HasColumnType("smallint");

                b.Property<bool>("Status")
                    .HasColumnType("bit");

                b.Property<DateTime?>("ToDateM")
                    .HasColumnType("datetime");

                b.HasKey("BioGuid", "DeviceGuid");

                b.HasIndex("DeviceGuid", "HardwareCode")
                    .IsUnique();

                b.ToTable("Att_BioDeviceRelation");
            });

            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BioWriteDevice", b =>
            {
                b.Property<System.Guid>("BioGuid")
                    .HasColumnType("uniqueidentifier");

                b.Property<System.Guid>("DeviceGuid")
                    .HasColumnType("uniqueidentifier");

                b.Property<int>("HardwareCode")
                    .HasColumnType("int");

                b.Property<string>("HarwareName")
                    .HasMaxLength(250)
                    .HasColumnType("nvarchar(250)");

                b.Property<DateTime>("InsertedDateM")
                    .HasColumnType("datetime");

                b.Property<string>("Message")
                    .HasColumnType("nvarchar(max)");

                b.Property<short>("MessageType")
                    .HasColumnType("smallint");

                b.Property<DateTime>("NextTry")
                    .HasColumnType("datetime");

                b.Property<short>("TryCount")
                    .HasColumnType("smallint");

                b.Property<System.Guid>("UserGuid")
                    .HasColumnType("uniqueidentifier");

                b.HasKey("BioGuid", "DeviceGuid", "HardwareCode");

                b.HasIndex("DeviceGuid", "HardwareCode")
                    .IsUnique();

                b.ToTable("Att_BioWriteDevice");
            });

            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BioWriteDeviceLog", b =>
            {
                b.Property<System.Guid>("Guid")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b.Property<System.Guid?>("BioGuid")
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime>("DateM")
                    .HasColumnType("datetime");

                b.Property<string>("Description")
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)");

                b.Property<System.Guid>("DeviceGuid")
                    .HasColumnType("uniqueidentifier");

                b.Property<int>("HardwareCode")
                    .HasColumnType("int");

                b.Property<string>("HardwareName")
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                b.Property<DateTime>("RequestDateM")
                    .HasColumnType("datetime");

                b.Property<short>("Result")
                    .HasColumnType("smallint");

                b.Property<System.Guid>("UserGuid")
                    .HasColumnType("uniqueidentifier");

                b.HasKey("Guid");

                b.ToTable("BioWriteDeviceLogs");
            });

            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.Biometric", b =>
            {
                b.Property<System.Guid>("Guid")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime?>("DeliveryDate")
                    .HasColumnType("datetime");

                b.Property<int>("DeliveryId")
                    .HasColumnType("int");

                b.Property<string>("DeliveryMessage")
                    .HasColumnType("nvarchar(max)");

                b.Property<string>("DeliveryShortMessage")
                    .HasColumnType("nvarchar(max)");

                b.Property<short>("DeviceGroup")
                    .HasColumnType("smallint");

                b.Property<short>("FingerPrintCount")
                    .HasColumnType("smallint");

                b.Property<bool>("HasCard")
                    .HasColumnType("bit");

                b.Property<bool>("HasFace")
                    .HasColumnType("bit");

                b.Property<bool>("HasPalm")
                    .HasColumnType("bit");

                b.Property<bool>("HasPassword")
                    .HasColumnType("bit");

                b.Property<string>("HostRefrenced")
                    .HasColumnType("nvarchar(max)");

                b.Property<DateTime>("Modified")
                    .HasColumnType("datetime");

                b.Property<System.Guid?>("PersonGuid")
                    .HasColumnType("uniqueidentifier");

                b.Property<short>("ServerStatus")
                    .HasColumnType("smallint");

                b.HasKey("Guid");

                b.HasIndex("DeviceGroup", "PersonGuid")
                    .HasFilter("[PersonGuid] IS NOT NULL");

                b.ToTable("Att_Biometric");
            });

            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BiometricDetail", b =>
            {
                b.Property<System.Guid>("Guid")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                b.Property<string>("Data")
                    .IsRequired()
                    .HasColumnType("nvarchar(max)");

                b.Property<short>("EnrolType")
                    .HasColumnType("smallint");

                b.Property<System.Guid>("MasterGuid")
                    .HasColumnType("uniqueidentifier");

                b.Property<DateTime>("Modified")
                    .HasColumnType("datetime");

                b.Property<int>("Ordinal")
                    .HasColumnType("int");

                b.HasKey("Guid");

                b.HasIndex("MasterGuid");

                b.ToTable("Att_BiometricDetail");
            });

            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BioDeviceRelation", b =>
            {
                b.HasOne("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.Biometric", "BioItem")
                    .WithMany("BioDeviceRelations")
                    .HasForeignKey("BioGuid")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BioWriteDevice", b =>
            {
                b.HasOne("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.Biometric", "BioItem")
                    .WithMany("BioWriteDevices")
                    .HasForeignKey("BioGuid")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

            modelBuilder.Entity("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.BiometricDetail", b =>
            {
                b.HasOne("SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric.Biometric", "BioItem")
                    .WithMany("BiometricDetails")
                    .HasForeignKey("MasterGuid")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });
        }
    }
}
