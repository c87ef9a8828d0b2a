// Stand-in for Unity's engine API: AssetBundle in this stand-in's own format, a zip archive whose .wav entries
// become AudioClips and .png entries Texture2Ds, each named by its file name without extension.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		List<Object> theObjects = new List<Object>();

		internal static AssetBundle Open(byte[] bytes)
		{
			AssetBundle bundle = new AssetBundle();
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes)))
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						MemoryStream ms = new MemoryStream();
						using (Stream s = e.Open()) s.CopyTo(ms);
						byte[] b = ms.ToArray();
						string sName = Path.GetFileNameWithoutExtension(e.Name), sExt = Path.GetExtension(e.Name).ToLowerInvariant();
						if (sExt == ".wav") bundle.theObjects.Add(new AudioClip { name = sName, length = WavLength(b) });
						else if (sExt == ".png") bundle.theObjects.Add(new Texture2D(BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(20))) { name = sName });
					}
			}
			catch (InvalidDataException) { return null; }
			return bundle;
		}

		// Seconds of sound: the data chunk's size over the fmt chunk's byte rate.
		static float WavLength(byte[] b)
		{
			int nByteRate = 0;
			for (int i = 12; i + 8 <= b.Length; )
			{
				string sId = Encoding.ASCII.GetString(b, i, 4);
				int n = BitConverter.ToInt32(b, i + 4);
				if (sId == "fmt ") nByteRate = BitConverter.ToInt32(b, i + 16);
				if (sId == "data") return nByteRate > 0 ? (float)n / nByteRate : 0f;
				i += 8 + n + (n & 1);
			}
			return 0f;
		}

		public Object[] LoadAll() { return theObjects.ToArray(); }

		public Object Load(string name, Type type) { return theObjects.Find(o => o.name == name && type.IsInstanceOfType(o)); }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object o in theObjects) DestroyImmediate(o);
			theObjects.Clear();
		}
	}
}
