using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230607095122_Add_TaxPercent_to_OrderDetail")]
    public partial class Add_TaxPercent_to_OrderDetail : Migration
    {
    }
}
