using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Remove_TechnicalInfo_from_Product : Migration
    {
    }
}
