using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Remove_TafsilGuid_From_Customer : Migration
    {
    }
}
