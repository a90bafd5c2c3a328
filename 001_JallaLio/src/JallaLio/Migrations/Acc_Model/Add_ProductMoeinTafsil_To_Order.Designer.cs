using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220314123822_Add_ProductMoeinTafsil_To_Order")]
    public partial class Add_ProductMoeinTafsil_To_Order : Migration
    {
    }
}
