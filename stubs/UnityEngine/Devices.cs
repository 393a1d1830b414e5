// Stand-in for the Unity engine's camera, screen, immediate GUI, animation, particles, rendering, audio and
// downloads. Nothing is drawn or heard: each records what it was told (what plays, what was emitted) so the
// game's code runs; downloads go through the .NET library.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	/// <summary>A plain perspective camera looking along its +Z axis.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
			return new Vector3(0.5f + 0.5f * p.x / (h * aspect), 0.5f + 0.5f * p.y / h, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z); }

		internal Plane[] FrustumPlanes()
		{
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 o = transform.position;
			Vector3[] far = new Vector3[4];
			for (int i = 0; i < 4; i++)
			{
				Vector3 local = new Vector3((i == 0 || i == 3 ? -1 : 1) * h * aspect, (i < 2 ? -1 : 1) * h, 1) * farClipPlane;
				far[i] = transform.TransformPoint(local);
			}
			Vector3 inside = o + transform.forward * (nearClipPlane + farClipPlane) * 0.5f;
			Plane[] planes = new Plane[6];
			for (int i = 0; i < 4; i++)
			{
				planes[i] = new Plane(o, far[i], far[(i + 1) % 4]);
			}
			planes[4] = new Plane(transform.forward, o + transform.forward * nearClipPlane);
			planes[5] = new Plane(-transform.forward, o + transform.forward * farClipPlane);
			for (int i = 0; i < 6; i++)
			{
				if (planes[i].GetDistanceToPoint(inside) < 0)
				{
					planes[i] = new Plane(-planes[i].normal, -planes[i].distance);
				}
			}
			return planes;
		}
	}

	/// <summary>Immediate-mode buttons: a button reports a press when the host has clicked its label.</summary>
	public static class GUI
	{
		internal static string clicked;

		/// <summary>Stand-in only: press the button with this label on the next OnGUI.</summary>
		public static void Click(string label) { clicked = label; }

		public static bool Button(Rect position, string text)
		{
			if (clicked != null && string.Equals(clicked, text.Replace("\n", " "), StringComparison.OrdinalIgnoreCase))
			{
				clicked = null;
				return true;
			}
			return false;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float time;
		public bool enabled;
		public WrapMode wrapMode;
	}

	/// <summary>Every clip name exists; Play and CrossFade record the clip that plays.</summary>
	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] public string playing;
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					states[name] = state = new AnimationState { name = name };
				}
				return state;
			}
		}

		public void CrossFade(string name, float fadeLength = 0.3f) { Start(name); }
		public bool IsPlaying(string name) { return playing == name; }

		void Start(string name)
		{
			playing = name;
			this[name].enabled = true;
			this[name].time = 0;
		}
	}

	/// <summary>Records emission; a system is alive while its last particles would still show.</summary>
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public float startLifetime = 1f;
		[NonSerialized] public int emitted;
		[NonSerialized] float aliveUntil = Time.time + 2f;

		public void Emit(int count)
		{
			emitted += count;
			aliveUntil = Mathf.Max(aliveUntil, Time.time + startLifetime);
		}

		public void Clear() { aliveUntil = Time.time; }
		public bool IsAlive() { return Time.time < aliveUntil; }
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> built = new Dictionary<string, Shader>();

		/// <summary>The build's shader of that name, the same object each time.</summary>
		public static Shader Find(string name)
		{
			Shader shader;
			if (!built.TryGetValue(name, out shader))
			{
				built[name] = shader = new Shader { name = name };
			}
			return shader;
		}
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Shader shader = Shader.Find("Diffuse");
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>Records the clip it plays, its volume and pitch.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		[NonSerialized] public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	public class AssetBundle : Object
	{
		public byte[] bytes;
		public void Unload(bool unloadAllLoadedObjects) { bytes = null; }
	}

	/// <summary>Downloads file:// and http(s):// addresses through the .NET library.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		public readonly string url;
		public string error;
		public byte[] bytes = new byte[0];
		float received;
		readonly Task task;

		public WWW(string url) : this(url, null) { }

		WWW(string url, string cacheFile)
		{
			this.url = url;
			// A local file is read at once; a remote one arrives in the background.
			task = url.StartsWith("file:") ? Fetch(cacheFile) : Remote(cacheFile);
			if (url.StartsWith("file:"))
			{
				task.Wait();
			}
		}

		public bool isDone { get { return task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : received; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle { get { return isDone && error == null ? new AssetBundle { bytes = bytes, name = url } : null; } }
		public void Dispose() { }

		static int remote;

		/// <summary>True while a remote download is in flight: the frame loop then takes real time, as a device does.</summary>
		internal static bool inFlight { get { return Volatile.Read(ref remote) > 0; } }

		async Task Remote(string cacheFile)
		{
			Interlocked.Increment(ref remote);
			try
			{
				await Task.Run(() => Fetch(cacheFile));
			}
			finally
			{
				Interlocked.Decrement(ref remote);
			}
		}

		async Task Fetch(string cacheFile)
		{
			try
			{
				if (cacheFile != null && File.Exists(cacheFile))
				{
					bytes = File.ReadAllBytes(cacheFile);
					return;
				}
				Uri uri = new Uri(url);
				Stream stream;
				long length;
				if (uri.IsFile)
				{
					FileStream file = File.OpenRead(uri.LocalPath);
					stream = file;
					length = file.Length;
				}
				else
				{
					HttpResponseMessage response = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead);
					response.EnsureSuccessStatusCode();
					stream = await response.Content.ReadAsStreamAsync();
					length = response.Content.Headers.ContentLength ?? 0;
				}
				using (stream)
				{
					MemoryStream data = new MemoryStream();
					byte[] buffer = new byte[4096];
					int read;
					while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
					{
						data.Write(buffer, 0, read);
						received = length > 0 ? Mathf.Min(0.99f, (float)data.Length / length) : 0.5f;
					}
					bytes = data.ToArray();
				}
				if (cacheFile != null)
				{
					Directory.CreateDirectory(Caching.folder);
					File.WriteAllBytes(cacheFile, bytes);
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		/// <summary>Serves the file from the cache folder when that version is there, else downloads and keeps it.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			string key = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(url)).Replace('/', '_');
			return new WWW(url, Path.Combine(Caching.folder, key + "." + version));
		}
	}

	/// <summary>The download cache: one folder, which the environment variable CACHE_PATH points elsewhere.</summary>
	public static class Caching
	{
		internal static string folder
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("CACHE_PATH");
				return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-cache") : path;
			}
		}

		public static bool CleanCache()
		{
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
			Debug.Log("Caching.CleanCache");
			return true;
		}
	}
}
