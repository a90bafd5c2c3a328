namespace JallaLio.Migrations.Ralvibex_Model
{
    using JallaLio.Model;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Migrations;

    public partial class Remove_Id_From_Order : Migration { 
    }
}
