// Stand-in for Microsoft.DirectX.AudioVideoPlayback (Managed DirectX), which can't be had here.
// A plain sound device: it opens the file as the real one does, and plays nothing.
using System;
using System.IO;

namespace Microsoft.DirectX.AudioVideoPlayback
{
	public class Audio : IDisposable
	{
		public Audio(string fileName, bool autoRun)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException("The sound file can't be found.", fileName);
		}

		public void Play()
		{
		}

		public void Dispose()
		{
		}
	}
}
