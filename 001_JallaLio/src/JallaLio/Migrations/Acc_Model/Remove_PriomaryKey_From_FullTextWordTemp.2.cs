using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230425112628_Remove_PriomaryKey_From_FullTextWordTemp")]
    public partial class Remove_PriomaryKey_From_FullTextWordTemp : Migration
    {
    }
}
