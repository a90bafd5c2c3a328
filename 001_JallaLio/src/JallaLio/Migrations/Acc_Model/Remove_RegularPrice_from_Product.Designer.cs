using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable 219, 612, 618

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250106085607_Remove_RegularPrice_from_Product")]
    public partial class Remove_RegularPrice_from_Product : Migration
    {
    }
}
#pragma warning restore 219, 612, 618
