using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PacketParser;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
    }
}
