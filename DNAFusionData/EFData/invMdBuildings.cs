/*
 * Entity row holding only its integer primary key, BuildingID.
 */
using System.ComponentModel.DataAnnotations;

namespace DNAFusionData.EFData
{
	public class invMdBuildings
	{
		[Key]
		public int BuildingID { get; set; }
	}
}
