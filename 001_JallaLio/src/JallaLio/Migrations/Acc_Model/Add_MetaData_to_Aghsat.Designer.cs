using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model;

[DbContext(typeof(Acc_ModelContext))]
[Migration("20221029140609_Add_MetaData_to_Aghsat")]
public partial class Add_MetaData_to_Aghsat : Migration
{
}
