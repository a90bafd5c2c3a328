using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Fix_Serial_Unique_Index : Migration {
        public Fix_Serial_Unique_Index()
        { }
    }
}
