/*
 * Entity row holding only its integer primary key, PersonnelID.
 */
using System.ComponentModel.DataAnnotations;

namespace DNAFusionData.EFData
{
	public class Personnel
	{
		[Key]
		public int PersonnelID { get; set; }
	}
}
