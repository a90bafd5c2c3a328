using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220327054606_Fix_PardakhtCheckSh")]
    public partial class Fix_PardakhtCheckSh : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
