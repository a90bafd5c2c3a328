using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Newtonsoft.Json;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_ProductTafsilGuid_to_OrderDetail : Migration
    {
    }
}
