using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221024095251_Add_SayadiEntity_on_CheckM")]
    public partial class Add_SayadiEntity_on_CheckM : Migration
    {
    }
}
