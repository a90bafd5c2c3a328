using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Increase_Description_Length_in_ViewSanadDetail : Migration
    {
    }
}
