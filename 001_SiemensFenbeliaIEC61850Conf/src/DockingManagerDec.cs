using System.IO;
using Syncfusion.Windows.Forms.Tools;

namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// Saves and restores a view's docking layout for the session memory.
	/// </summary>
	public sealed class DockingManagerDec
	{
		private DockingManagerDec()
		{
		}

		public static Stream SaveStateToStream(DockingManager manager)
		{
			return manager.DockLayoutStream;
		}

		public static void RestoreStateFromStream(DockingManager manager, Stream stream)
		{
			MemoryStream layout = stream as MemoryStream;
			if (layout == null)
			{
				layout = new MemoryStream();
				stream.CopyTo(layout);
			}
			manager.DockLayoutStream = layout;
		}
	}
}
