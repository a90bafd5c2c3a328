using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230215151534_Add_SendToServerDate_to_Product")]
    public partial class Add_SendToServerDate_to_Product : Migration
    {
    }
}
