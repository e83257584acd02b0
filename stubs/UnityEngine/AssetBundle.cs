// Stand-in for the Unity engine: an AssetBundle is a zip archive whose entries are its assets by name.
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		ZipArchive zip;
		internal static AssetBundle FromBytes(byte[] data)
		{
			try { return new AssetBundle { zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read) }; }
			catch (InvalidDataException) { return null; }
		}

		/// <summary>The entry named so (with or without folder and extension) as a TextAsset; missing -> null.</summary>
		public Object Load(string name)
		{
			if (zip == null) return null;
			var e = zip.Entries.FirstOrDefault(x => x.FullName == name || x.Name == name || Path.GetFileNameWithoutExtension(x.Name) == name);
			if (e == null) return null;
			using (var s = e.Open())
			using (var m = new MemoryStream())
			{
				s.CopyTo(m);
				return new TextAsset { name = name, data = m.ToArray() };
			}
		}
		public void Unload(bool unloadAllLoadedObjects) { if (zip != null) zip.Dispose(); zip = null; }
	}
}
