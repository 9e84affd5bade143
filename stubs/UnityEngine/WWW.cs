// Stand-ins for UnityEngine.WWW and Ping of Unity 4: they hand on to .NET's HttpClient and Ping,
// so a request really goes out; isDone turns true when it has ended.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> task;

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			task = url.StartsWith("file://") ? Task.Run(() => System.IO.File.ReadAllBytes(new Uri(url).LocalPath)) : Task.Run(() => client.GetByteArrayAsync(url));
		}

		public bool isDone { get { return task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error
		{
			get { return !task.IsCompleted ? null : task.IsFaulted ? task.Exception.GetBaseException().Message : task.IsCanceled ? "canceled" : null; }
		}
		public byte[] bytes { get { return isDone && error == null ? task.Result : new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; }
		}

		public void Dispose() { }
	}

	public sealed class Ping
	{
		readonly Task<System.Net.NetworkInformation.PingReply> task;

		public string ip { get; private set; }

		public Ping(string address)
		{
			ip = address;
			task = new System.Net.NetworkInformation.Ping().SendPingAsync(address, 4000);
		}

		/// <summary>True once the echo reply has come; a ping that gets no reply never is done, as in Unity.</summary>
		public bool isDone { get { return time >= 0; } }
		/// <summary>Unity frees the ping; here the answer, if one comes, is left alone.</summary>
		public void DestroyPing() { }
		/// <summary>The round trip in milliseconds, or -1 while waiting or when it failed.</summary>
		public int time
		{
			get
			{
				if (!task.IsCompleted || task.IsFaulted || task.IsCanceled) return -1;
				return task.Result.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)task.Result.RoundtripTime : -1;
			}
		}
	}
}
