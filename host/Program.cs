// The start: loads the first scene ("Story", or the one named on the command line) and plays it, reading
// one command a line from stdin until EOF or `quit` (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		/// <summary>
		/// Scenes are registered before the first load, since LoadScene looks the scene up by name;
		/// the loop ends at the engine's quit flag, end of input or a "quit" line, and player prefs
		/// are saved on the way out.
		/// </summary>
		public static void Main(string[] args)
		{
			Scenes.Register();
			Engine.LoadScene(args.Length > 0 ? args[0] : "Story");
			string line;
			while (!Engine.quit && (line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit")
				{
					break;
				}
				Command(line);
			}
			PlayerPrefs.Save();
		}

		/// <summary>Runs one command; an unknown command or object prints one error line.</summary>
		public static void Command(string line)
		{
			// Example: click "Tutorial Next" splits into two words, click and Tutorial Next.
			List<string> words = Split(line);
			if (words.Count == 0)
			{
				return;
			}
			// A command with too few words or a bad number throws here and is caught below, so it
			// prints one error line instead of ending the loop.
			try
			{
				switch (words[0])
				{
					case "run":
						Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
						break;
					case "click":
						Click(words[1]);
						break;
					case "touch":
						Input.SetTouch(int.Parse(words[1]), new Vector2(Number(words[2]), Number(words[3])));
						break;
					case "untouch":
						Input.EndTouch(int.Parse(words[1]));
						break;
					case "key":
						// Key names are matched without regard to case, and one engine step
						// follows so the press is seen.
						Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
						Engine.Step();
						break;
					case "set":
						Member(Find(words[1]), words[2], words[3]);
						break;
					case "show":
						// With a member path the value is read and printed; without one the
						// object's whole tree is printed.
						if (words.Count > 2)
						{
							Console.WriteLine(words[2] + " = " + Member(Find(words[1]), words[2], null));
						}
						else
						{
							Show(Find(words[1]).transform, "");
						}
						break;
					case "load":
						Engine.LoadScene(words[1]);
						break;
					default:
						Console.WriteLine("error: unknown command " + words[0]);
						break;
				}
			}
			catch (Exception e)
			{
				// Reflection wraps an exception thrown inside an invoked member, so its inner
				// message is printed instead.
				Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException.Message : e.Message));
			}
		}

		static List<string> Split(string line)
		{
			List<string> words = new List<string>();
			bool quoted = false;
			string word = "";
			// A space is appended so the last word is flushed; quote marks toggle quoting and are
			// dropped, so "" yields no word at all.
			foreach (char c in line.Trim() + " ")
			{
				if (c == '"')
				{
					quoted = !quoted;
				}
				else if (c == ' ' && !quoted)
				{
					if (word.Length > 0)
					{
						words.Add(word);
					}
					word = "";
				}
				else
				{
					word += c;
				}
			}
			return words;
		}

		static float Number(string word)
		{
			return float.Parse(word, CultureInfo.InvariantCulture);
		}

		static GameObject Find(string name)
		{
			GameObject go = Engine.FindAny(name);
			if (go == null)
			{
				throw new ArgumentException("no object " + name);
			}
			return go;
		}

		/// <summary>A tap: the object gets OnClick as NGUI sends it; a label of an OnGUI button presses that.</summary>
		static void Click(string name)
		{
			// When no object has the name, the name is taken as the label of an OnGUI button;
			// either way one engine step follows.
			GameObject go = Engine.FindAny(name);
			if (go == null)
			{
				GUI.Click(name);
			}
			else if (!go.activeInHierarchy)
			{
				throw new ArgumentException(name + " is not active");
			}
			else
			{
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			Engine.Step();
		}

		/// <summary>Reads (value null; Component.member.member... too) or writes Component.member of the object, as the inspector does.</summary>
		static object Member(GameObject go, string path, string value)
		{
			string[] parts = path.Split('.');
			Component component = go.GetComponent(parts[0]);
			if (component == null)
			{
				throw new ArgumentException(go.name + " has no " + parts[0]);
			}
			Type type = component.GetType();
			// Fields are searched first, private ones included; public properties only when no
			// field matches.
			FieldInfo field = type.GetField(parts[1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			PropertyInfo property = field == null ? type.GetProperty(parts[1]) : null;
			if (field == null && property == null)
			{
				throw new ArgumentException(parts[0] + " has no " + parts[1]);
			}
			Type memberType = field != null ? field.FieldType : property.PropertyType;
			if (value == null)
			{
				object read = field != null ? field.GetValue(component) : property.GetValue(component);
				// Reading walks the rest of the path: a numeric part indexes into a list, any
				// other part reads a field, else a property, and a null value stops the walk.
				// Writing uses only the first two parts.
				for (int i = 2; i < parts.Length && read != null; i++)
				{
					int index;
					FieldInfo inner = read.GetType().GetField(parts[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
					read = int.TryParse(parts[i], out index) ? ((System.Collections.IList)read)[index] : inner != null ? inner.GetValue(read) : read.GetType().GetProperty(parts[i]).GetValue(read);
				}
				return read;
			}
			object parsed;
			if (memberType.IsEnum)
			{
				parsed = Enum.Parse(memberType, value, true);
			}
			else if (memberType == typeof(Vector3))
			{
				// A Vector3 is written as three comma-separated numbers, e.g. 1,0,2.
				float[] xyz = value.Split(',').Select(Number).ToArray();
				parsed = new Vector3(xyz[0], xyz[1], xyz[2]);
			}
			else
			{
				parsed = Convert.ChangeType(value, memberType, CultureInfo.InvariantCulture);
			}
			if (field != null)
			{
				field.SetValue(component, parsed);
			}
			else
			{
				property.SetValue(component, parsed);
			}
			return parsed;
		}

		/// <summary>Prints the object's tree: active state and the widgets' texts and values.</summary>
		static void Show(Transform t, string indent)
		{
			List<string> values = new List<string>();
			foreach (Component c in t.GetComponents<Component>())
			{
				if (c is UILabel) values.Add("\"" + ((UILabel)c).text + "\"");
				if (c is UIProgressBar) values.Add((c is UISlider ? "slider " : "bar ") + ((UIProgressBar)c).value.ToString("0.###", CultureInfo.InvariantCulture));
				if (c is UIToggle) values.Add("toggle " + ((UIToggle)c).value);
				if (c is UIInput) values.Add("input \"" + ((UIInput)c).value + "\"");
				if (c is UISprite && !string.IsNullOrEmpty(((UISprite)c).spriteName)) values.Add("sprite " + ((UISprite)c).spriteName);
				if (c is UIWidget && ((UIWidget)c).alpha != 1) values.Add("alpha " + ((UIWidget)c).alpha.ToString("0.##", CultureInfo.InvariantCulture));
			}
			// Inactive marks the object's own flag, so a child of a hidden parent without its own
			// flag off shows no mark.
			Console.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + (values.Count > 0 ? ": " + string.Join(", ", values) : ""));
			foreach (Transform child in t)
			{
				Show(child, indent + "  ");
			}
		}
	}
}
