using JallaLio.Model;
using JallaLio.Migrations.Acc_Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20231105055826_Remove_Sum_From_TableRelationShip")]
    public partial class Remove_Sum_From_TableRelationShip : Migration
    {
    }
}
