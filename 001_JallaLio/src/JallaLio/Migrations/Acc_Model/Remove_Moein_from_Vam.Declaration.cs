using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Remove_Moein_from_Vam : Migration
    {
    }
}
