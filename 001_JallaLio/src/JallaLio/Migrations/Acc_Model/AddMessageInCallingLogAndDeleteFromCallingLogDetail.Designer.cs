using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250812103207_AddMessageInCallingLogAndDeleteFromCallingLogDetail")]
    public partial class AddMessageInCallingLogAndDeleteFromCallingLogDetail : Migration
    {
    }
}
