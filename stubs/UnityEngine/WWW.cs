// Stand-in for Unity's engine API: WWW (file:// read at once, http:// fetched in the background with HttpClient).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient theClient = new HttpClient();
		volatile bool bDone;
		byte[] theBytes = new byte[0];
		string sError;
		AssetBundle theBundle;
		bool bBundleOpened;

		public WWW(string url)
		{
			if (url.StartsWith("file://"))
			{
				try { theBytes = File.ReadAllBytes(url.Substring(7)); }
				catch (Exception e) { sError = e.Message; }
				bDone = true;
				return;
			}
			Task.Run(async () =>
			{
				try { theBytes = await theClient.GetByteArrayAsync(url); }
				catch (Exception e) { sError = e.Message; }
				bDone = true;
			});
		}

		public bool isDone { get { return bDone; } }
		public string error { get { return sError; } }
		public byte[] bytes { get { return theBytes; } }
		public int size { get { return theBytes.Length; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (!bBundleOpened) { theBundle = AssetBundle.Open(theBytes); bBundleOpened = true; }
				return theBundle;
			}
		}
	}
}
