/*
 * Entity row for a keycard; the decimal KeyNumber keeps 18-digit numbers exact, as DnaModelTests
 * checks.
 */
using System.ComponentModel.DataAnnotations;

namespace DNAFusionData.EFData
{
	public class Keycard
	{
		[Key]
		public int KeycardID { get; set; }
		public decimal KeyNumber { get; set; }
		public decimal HotStamp { get; set; }
		public string LastAccessHdwaddr { get; set; }
		public string MobileID { get; set; }
	}
}
