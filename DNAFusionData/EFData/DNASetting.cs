/*
 * An Entity Framework entity for one settings row, keyed by SettingID. The Required and
 * StringLength attributes bound the text columns and are checked by validation before saving.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DNAFusionData.EFData
{
	public class DNASetting
	{
		[Key]
		public int SettingID { get; set; }
		[Required]
		[StringLength(100)]
		public string KeyName { get; set; }
		[Required]
		[StringLength(100)]
		public string SettingName { get; set; }
		public int SettingType { get; set; }
		public int SettingGroup { get; set; }
		public int SettingRestriction { get; set; }
		[Required]
		[StringLength(50)]
		public string StationName { get; set; }
		[Required]
		[StringLength(50)]
		public string OperatorName { get; set; }
		public int StationLevel { get; set; }
		public int OperatorType { get; set; }
		public int OperatorProfile { get; set; }
		public int ValueSetting1 { get; set; }
		public int ValueSetting2 { get; set; }
		public int ValueSetting3 { get; set; }
		public int ValueSetting4 { get; set; }
		/// <summary>
		/// This is not nullable, so an unset value is sent as default(DateTime).
		/// </summary>
		public DateTime DateSetting { get; set; }
		[StringLength(1000)]
		public string StringSetting1 { get; set; }
		[StringLength(250)]
		public string StringSetting2 { get; set; }
		[StringLength(250)]
		public string StringSetting3 { get; set; }
		[StringLength(250)]
		public string StringSetting4 { get; set; }
		/// <summary>
		/// This is the only nullable value-type property; the ints and the date always carry a
		/// value.
		/// </summary>
		public Guid? OperatorKey { get; set; }
	}
}
