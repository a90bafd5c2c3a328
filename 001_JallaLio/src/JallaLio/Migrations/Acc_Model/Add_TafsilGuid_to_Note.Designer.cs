using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_TafsilGuid_to_Note : Migration
    {

    }
}
