/*
 * Entity row for a transaction: decimal key number and packed address, string hardware address.
 */
using System.ComponentModel.DataAnnotations;

namespace DNAFusionData.EFData
{
	public class Transaction
	{
		[Key]
		public int TransactionID { get; set; }
		public decimal KeyNumber { get; set; }
		public decimal PackedAddress { get; set; }
		public string HdwAddr { get; set; }
	}
}
