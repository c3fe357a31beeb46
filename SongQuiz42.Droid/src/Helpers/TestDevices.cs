using System.Collections.Generic;

namespace SongQuiz42.Droid.Helpers
{
	/// Ids of the phones that get test ads instead of live ones (the emulator is always one).
	public static class TestDevices
	{
		public static readonly List<string> TestDevicesList = new List<string> ();
	}
}
