using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

using JallaLio.Model;
using Microsoft.EntityFrameworkCore;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220914075222_Fix_Kardex_Index")]
    public partial class Fix_Kardex_Index : Migration
    {
    }
}
