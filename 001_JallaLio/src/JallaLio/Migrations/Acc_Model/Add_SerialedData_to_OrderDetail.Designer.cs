using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221010061410_Add_SerialedData_to_OrderDetail")]
    public partial class Add_SerialedData_to_OrderDetail : Migration
    {
    }
}
