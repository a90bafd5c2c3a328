using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(global::JallaLio.Model.Acc_ModelContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.MigrationAttribute("20230110100750_Add_Version_to_Tafsil_and_Product")]
    public partial class Add_Version_to_Tafsil_and_Product : Migration
    {
    }
}
