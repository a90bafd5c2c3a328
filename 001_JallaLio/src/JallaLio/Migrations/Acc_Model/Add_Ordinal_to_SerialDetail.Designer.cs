using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220717055812_Add_Ordinal_to_SerialDetail")]
    public partial class Add_Ordinal_to_SerialDetail : Migration
    {
    }
}
