using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_Email_To_Customer : Migration
    {
    }
}
