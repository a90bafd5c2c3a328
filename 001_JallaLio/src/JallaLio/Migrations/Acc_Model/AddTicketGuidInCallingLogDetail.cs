using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240221055538_AddTicketGuidInCallingLogDetail")]
    public partial class AddTicketGuidInCallingLogDetail : Migration
    {
    }
}
