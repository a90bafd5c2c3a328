using JallaLio.Model;
using JallaLio.Model.AccModel;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221220074904_Add_StatusId_to_DepEnteghal")]
    public partial class Add_StatusId_to_DepEnteghal : Migration
    {
    }
}
