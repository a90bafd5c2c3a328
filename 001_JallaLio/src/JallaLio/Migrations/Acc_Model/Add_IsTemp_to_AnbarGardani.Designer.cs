using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221114060038_Add_IsTemp_to_AnbarGardani")]
    public partial class Add_IsTemp_to_AnbarGardani : Migration
    {
    }
}
