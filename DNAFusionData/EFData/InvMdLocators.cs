/*
 * Entity row holding only its integer primary key, LocatorID.
 */
using System.ComponentModel.DataAnnotations;

namespace DNAFusionData.EFData
{
	public class InvMdLocators
	{
		[Key]
		public int LocatorID { get; set; }
	}
}
