using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Remove_SanadGuid_From_SanadDet : Migration
    {
    }
}
