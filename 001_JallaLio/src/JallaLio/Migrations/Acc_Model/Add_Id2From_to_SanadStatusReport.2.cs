using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240627135212_Add_Id2From_to_SanadStatusReport")]
    public partial class Add_Id2From_to_SanadStatusReport : Migration
    {
    }
}
