using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220907113522_Add_Serial_to_ViewSanadDetail")]
    public partial class Add_Serial_to_ViewSanadDetail : Migration
    {
    }
}
