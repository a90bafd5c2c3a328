using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_GardeshHesab_To_Kol_Moein_Tafsil : Migration
    {
    }
}
