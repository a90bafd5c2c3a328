using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{ 
    public partial class Add_Modified_To_LastPrice : Migration
    {
       
    }
}
