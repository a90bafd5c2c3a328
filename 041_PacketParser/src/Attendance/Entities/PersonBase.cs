/*
 * Holds a person's identity, contact, employment and account fields; most strings default to empty
 * and each instance gets a new GUID. FullName joins Family and Name with a space, and AllNumbers
 * joins the four phone fields with commas. LatinFullName is derived from FullName on first read.
 */
using System;
using PacketParser.Attendance.InterFaces;
using PacketParser.Entities.Interfaces;


namespace PacketParser.Attendance.Entities
{
	public class PersonBase : IPerson,IPersonCompact, IHasJustGuid
	{
		public string FullCode { get; set; } = "";
		public bool Checked { get; set; }
		public int Id { get; set; }
		public string Name { get; set; } = "";
		public string Family { get; set; } = "";
		public string FatherName { get; set; } = "";
		public string CodeMeli { get; set; } = "";
		public short GroupId { get; set; }
		public short TitleId { get; set; }
		public string ZipCode { get; set; } = "";
		public string Mob1 { get; set; } = "";
		public string Mob2 { get; set; } = "";
		public string Tel1 { get; set; } = "";
		public string Tel2 { get; set; } = "";
		public string Address { get; set; } = "";
		public bool St { get; set; } = true;
		public Guid Guid { get; set; } = Guid.NewGuid();
		public short Type { get; set; }
		public string Description { get; set; } = "";
		public string LatinFullName
		{
			get
			{
				if (!string.IsNullOrEmpty(_latinFullName))
					return _latinFullName;

				// Runs FullName through Text.Negasht and strips hyphens and spaces. The result is
				// cached, so later name edits are ignored until the setter assigns null or an
				// empty string.
				_latinFullName = Text.Negasht(FullName).Replace("-", "").Replace(" ", "");
				// Falls back to FullName unchanged when the stripped result is empty.
				if (string.IsNullOrEmpty(_latinFullName))
					_latinFullName = FullName;

				return _latinFullName;
			}
			set
			{
				_latinFullName = value;
			}
		}
		public virtual DateTime DateMStartWork { get; set; }
		public virtual DateTime DateMBirthday { get; set; }
		public string SodorSh { get; set; } = "";
		public string NoBimeh { get; set; } = "";
		public string MTavalod { get; set; } = "";
		public long CodeTafsil { get; set; }
		public int Hid { get; set; }
		public short HType { get; set; }
		public string PicPath { get; set; }
		public string Shsh { get; set; } = "";
		public string SerialSh { get; set; } = "";
		public long CodeMoein { get; set; }
		public string MadrakTahsili { get; set; } = "";
		public virtual DateTime DateMFinishW { get; set; }
		public short EisarId { get; set; }
		public string UserName { get; set; } = "";
		public short Jensiat { get; set; }
		string _latinFullName = "";
		public bool Check { get; set; } = false;
		public byte[] HashPassword { get; set; } = null;

		public string AllNumbers
		{
			get
			{
				// Empty phone fields still keep their commas; with only Mob1 set to 123, the
				// result is ",,123,".
				return (Tel1 + "," + Tel2 + "," + Mob1 + "," + Mob2);
			}
		}

		public string FullName
		{
			get
			{
				return (Family + " " + Name);
			}
		}



		public Guid? GuidDepartment { get; set; }
	}
}
