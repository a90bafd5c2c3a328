using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230109121616_Add_MetaData_to_DbLayer")]
    public partial class Add_MetaData_to_DbLayer : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
