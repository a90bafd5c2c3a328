using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250430121456_Add_AccountFields_to_DepEnteghal")]
    public partial class Add_AccountFields_to_DepEnteghal : Migration
    {
    }
}
