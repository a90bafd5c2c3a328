namespace JallaLio.Migrations.Acc_Model
{
    using JallaLio.Model;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

    public partial class Fix_CustomerCard : Migration
    {
    }
}
