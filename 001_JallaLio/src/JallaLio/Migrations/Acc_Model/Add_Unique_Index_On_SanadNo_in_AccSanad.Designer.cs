using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211124061106_Add_Unique_Index_On_SanadNo_in_AccSanad")]
    public partial class Add_Unique_Index_On_SanadNo_in_AccSanad : Migration
    {
    }
}
