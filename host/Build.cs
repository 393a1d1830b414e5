// Helpers for the scene builders: objects, widgets and the buttons' inspector wiring.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	public static class Build
	{
		public static GameObject Node(string name, Transform parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			go.SetActive(active);
			return go;
		}

		public static T Child<T>(Transform parent, string name, bool active = true) where T : Component
		{
			return Node(name, parent, active).AddComponent<T>();
		}

		/// <summary>A panel: its own object with a UIPanel, hidden unless active.</summary>
		public static T Panel<T>(Transform parent, string name, bool active = false) where T : Component
		{
			T panel = Child<T>(parent, name, active);
			panel.gameObject.AddComponent<UIPanel>();
			return panel;
		}

		/// <summary>
		/// Gives every empty public GameObject, Transform or widget field of the component a child of its
		/// own, named after the field; buttons, toggles and bars get a collider so taps reach them.
		/// </summary>
		public static T Fill<T>(T component, params string[] skip) where T : Component
		{
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type type = field.FieldType;
				if (skip.Contains(field.Name) || field.GetValue(component) as Object != null)
				{
					continue;
				}
				if (type == typeof(GameObject))
				{
					field.SetValue(component, Node(field.Name, component.transform));
				}
				else if (type == typeof(Transform))
				{
					field.SetValue(component, Node(field.Name, component.transform).transform);
				}
				else if (typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(UIWidget).Assembly && type.Namespace == null)
				{
					Component made = Node(field.Name, component.transform).AddComponent(type);
					if (made is UIButton || made is UIToggle || made is UIProgressBar)
					{
						made.gameObject.AddComponent<BoxCollider>();
					}
					field.SetValue(component, Fill(made));
				}
			}
			return component;
		}

		/// <summary>A tap on the object runs each handler, as NGUI's button On Click list does.</summary>
		public static GameObject Wire(Component button, MonoBehaviour target, string method)
		{
			UIButton uiButton = button.GetComponent<UIButton>();
			if (uiButton == null)
			{
				uiButton = button.gameObject.AddComponent<UIButton>();
				button.gameObject.AddComponent<BoxCollider>();
			}
			uiButton.onClick.Add(new EventDelegate(target, method));
			return button.gameObject;
		}

		/// <summary>A button with a localized caption.</summary>
		public static GameObject Button(Transform parent, string name, MonoBehaviour target, string method, string captionKey = null)
		{
			GameObject button = Node(name, parent);
			Wire(button.transform, target, method);
			if (captionKey != null)
			{
				Child<UILabel>(button.transform, "Label").gameObject.AddComponent<UILocalize>().key = captionKey;
			}
			return button;
		}

		public static T Prefab<T>(string path, Func<T> build) where T : Object
		{
			return Engine.Prefab(path, build);
		}
	}
}
