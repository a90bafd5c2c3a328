using EntityCache.DataBasePersistence.SchemaModels;
using EntityCache.Entities;
using EntityCache.ViewModels;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_SumAghsat_to_Tafsil : Migration
    {
    }
}
