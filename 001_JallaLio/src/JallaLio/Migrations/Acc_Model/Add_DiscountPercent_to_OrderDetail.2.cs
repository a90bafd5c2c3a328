using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230812133515_Add_DiscountPercent_to_OrderDetail")]
    public partial class Add_DiscountPercent_to_OrderDetail : Migration
    {
    }
}
