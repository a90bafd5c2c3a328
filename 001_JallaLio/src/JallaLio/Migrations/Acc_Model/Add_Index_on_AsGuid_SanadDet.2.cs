using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;
namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220904051007_Add_Index_on_AsGuid_SanadDet")]
    public partial class Add_Index_on_AsGuid_SanadDet : Migration
    {
    }
}
