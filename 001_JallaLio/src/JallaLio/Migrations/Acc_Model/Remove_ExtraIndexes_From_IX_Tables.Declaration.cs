using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Data.SqlClient;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Remove_ExtraIndexes_From_IX_Tables : Migration
    {
    }
}
