using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_ProductTafsilGuid_to_Kardex : Migration
    {
    }
}
