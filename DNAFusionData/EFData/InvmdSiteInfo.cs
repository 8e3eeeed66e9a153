/*
 * Entity row holding only its integer primary key, SiteID.
 */
using System.ComponentModel.DataAnnotations;

namespace DNAFusionData.EFData
{
	public class InvmdSiteInfo
	{
		[Key]
		public int SiteID { get; set; }
	}
}
