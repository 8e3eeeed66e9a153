/*
 * Entity row holding only its integer primary key, EventID.
 */
using System.ComponentModel.DataAnnotations;

namespace DNAFusionData.EFData
{
	public class InvMdEvents
	{
		[Key]
		public int EventID { get; set; }
	}
}
