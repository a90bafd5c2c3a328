using JallaLio.Model;
using JallaLio.Model.Acc_Models;

using CommonLib;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220424120433_Fix_Cheque_Operations")]
    public partial class Fix_Cheque_Operations : Migration
    {
    }
}
