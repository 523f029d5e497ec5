using System;

namespace Practice
{
	/// <summary>
	/// File formats of the raw-data export (DetectorData.ExportRawData_Txt).
	/// </summary>
	public class GenericIOs
	{
		public enum enum_FileFormats { TEXT, Excel }
	}
}
