/*
 * Defines the AOISTK tag set. Each property becomes one tag, and its Description text is the tag
 * name the device uses in IoTags lookups, so renaming a Description breaks those lookups. The
 * device writes parsed report fields, the current file path and status text into these tags; the
 * string properties themselves are never read by it.
 */
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.AOISTK.Model
{
	[TagRegister("AOISTK")]
	public class ColumnEntity
	{
		/// <summary>
		/// Holds the full path of the report file being parsed.
		/// </summary>
		[Description("当前文件")]
		public string CurFileFullName { get; set; }

		/// <summary>
		/// Cleared when a file starts, set to "OK" when the file is done, or set to the exception
		/// message when it fails.
		/// </summary>
		[Description("Message")]
		public string Message { get; set; }

		[Description("PanelSN")]
		public string PanelSN { get; set; }

		[Description("PanelID")]
		public string PanelID { get; set; }

		[Description("ModelName")]
		public string ModelName { get; set; }

		[Description("ProgName")]
		public string ProgName { get; set; }

		[Description("Side")]
		public string Side { get; set; }

		[Description("Lane")]
		public string Lane { get; set; }

		[Description("MachineName")]
		public string MachineName { get; set; }

		[Description("Operator")]
		public string Operator { get; set; }

		[Description("InspectionDate")]
		public string InspectionDate { get; set; }

		[Description("BeginTime")]
		public string BeginTime { get; set; }

		[Description("EndTime")]
		public string EndTime { get; set; }

		[Description("ReportResult")]
		public string ReportResult { get; set; }

		[Description("ConfirmedResult")]
		public string ConfirmedResult { get; set; }

		[Description("TotalComponent")]
		public string TotalComponent { get; set; }

		[Description("ReportFailComponent")]
		public string ReportFailComponent { get; set; }

		[Description("ConfirmedFailComponent")]
		public string ConfirmedFailComponent { get; set; }

		/// <summary>
		/// Receives each detail line after the 16 header lines, one line at a time.
		/// </summary>
		[Description("Data")]
		public string Data { get; set; }
	}
}
