/*
 * Maps one table row: an integer primary key and a category string.
 */
using System.ComponentModel.DataAnnotations;

namespace DNAFusionData.EFData
{
	public class HostBasedMacro
	{
		[Key]
		public int HostBasedMacroID { get; set; }
		public string ExtHdwCategoryKey { get; set; }
	}
}
