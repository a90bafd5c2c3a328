using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250105120557_Add_PriceTypeGuid_to_Barcode")]
    public partial class Add_PriceTypeGuid_to_Barcode : Migration
    {
    }
}
