using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211013113924_Turn_VGuid_To_Nullable_in_DepEnteghalDet")]
    public partial class Turn_VGuid_To_Nullable_in_DepEnteghalDet : Migration
    {
    }
}
