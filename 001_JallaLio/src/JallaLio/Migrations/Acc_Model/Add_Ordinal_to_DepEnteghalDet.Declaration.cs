using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
	public partial class Add_Ordinal_to_DepEnteghalDet : Microsoft.EntityFrameworkCore.Migrations.Migration
	{
	}
}
