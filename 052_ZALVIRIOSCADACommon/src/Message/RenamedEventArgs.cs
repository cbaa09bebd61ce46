/*
 * Event data that pairs a renamed object with the name it had before the rename.
 */
using System;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Common.Message
{
	public sealed class RenamedEventArgs :EventArgs
	{
		public string OldName { get; private set; }

		public IBaseObject Item { get; private set; }

		public RenamedEventArgs(IBaseObject item, string oldName)
		{
			Item = item;
			OldName = oldName;
		}
	}
}
