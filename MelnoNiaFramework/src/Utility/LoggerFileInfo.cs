/*
 * Describes one log output file: its name, the extender it was created with, the lines held in
 * FirstTimeWrite and whether it has been initialized.
 */
using System.Collections.Generic;

namespace MelnoNia.Framework.Utility
{
	public class LoggerFileInfo
	{
		public string FileName { get; set; } = string.Empty;
		public string FileExtender { get; set; } = string.Empty;
		public List<string> FirstTimeWrite { get; } = new List<string>();

		public LoggerFileInfo(string fileExtender)
		{
			FileExtender = fileExtender;
		}

		public bool Initialized { get; set; }
	}
}
