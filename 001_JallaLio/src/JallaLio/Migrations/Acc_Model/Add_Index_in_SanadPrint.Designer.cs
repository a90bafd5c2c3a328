using Microsoft.EntityFrameworkCore;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230205114517_Add_Index_in_SanadPrint")]
    public partial class Add_Index_in_SanadPrint : Migration
    {
    }
}
