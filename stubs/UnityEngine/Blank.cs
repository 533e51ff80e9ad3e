// Stand-in for what an empty prefab or scene object made in the Unity editor holds: where the code asks a blank object for a part, the part is there, blank.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Blank
	{
		// How many blank parts an array or a list of parts holds, and how deep parts hold parts of their own.
		const int ArrayLength = 6;
		const int Depth = 6;

		// The children that the game's code finds by walking a prefab's hierarchy by name (Solnemex's FindReference), which
		// no Transform.Find names; a blank prefab of that Resources path, or from a bundle in that folder, holds them ("A/B" is B
		// under A; "A:T" is A holding the engine's component T).
		static readonly Dictionary<string, string[]> namedChildren = new Dictionary<string, string[]>
		{
			{ "Canvas/AppCanvasRoot", new[] { "PopupCanvas:Canvas", "OverlayCanvas:Canvas", "PreOverlayCanvas:Canvas", "UICamera" } },
			{ "Canvas/LobbyCanvas", new[] { "ContentArea", "CameraCanvas:Canvas", "WindowArea", "AlertArea", "OverlayCanvas:Canvas", "LobbyCanvasCamera" } },
			{ "UI/MainMenu/LobbyScrollPanel/LobbyScrollPanel", new[] { "ScrollView/content/DeckArea/MenuArea", "ScrollView/content/DeckArea/StatusArea", "ScrollView/content/DeckArea/OtherArea", "ScrollView/content/BattleArea", "ScrollView/content/FriendArea" } },
			{ "/unit/", new[] { "Hips:MeshRenderer" } },
		};

		// Arrays whose length the code ties to the data, by the type and field that hold them: a deck's four magic slots.
		static readonly Dictionary<string, int> arrayLengths = new Dictionary<string, int> { { "UnitBattleDeckMenu._magicButtonImage", 4 } };

		// The calls that a prefab's serialized events hold, set in the inspector, which no code names: by the type and field of
		// the event (or of the button, slider or toggle that holds it), the method that it calls, of the component above it.
		static readonly Dictionary<string, string> persistentCalls = new Dictionary<string, string>
		{
			{ "GameOptionView._bgmVolumeSlider", "OnChangeBgmVolume" }, { "GameOptionView._seVolumeSlider", "OnChangeSeVolume" },
			{ "GameOptionView._cameraDragSlider", "OnChangeCameraDragSensitivity" }, { "GameOptionView._cameraPinchSlider", "OnChangeCameraPinchSensitivity" },
			{ "GameOptionView._isAutoAjastButton", "OnClickAutoAjastButton" }, { "GameOptionView._onClickAutoAjast", "OnChangeIsUseAutoAdjust" },
			{ "GameOptionView._cacheClearButton", "OnClearCache" }, { "GameOptionView._resetToDefaultButton", "OnClickDefault" },
			{ "GameOptionView._cancelButton", "OnClickCancel" }, { "GameOptionView._applyButton", "OnClickApply" },
		};

		/// <summary>A scene object as a scene asset holds it: holding the component, whose serialized fields hold blank parts, then woken.</summary>
		public static GameObject SceneObject(string name, Type component)
		{
			var go = new GameObject(name);
			go.blank = true;
			Hold(go, component);
			return go;
		}

		// A blank prefab loaded from the path: a blank root holding the named children its code walks to.
		internal static GameObject Prefab(string path, string name)
		{
			GameObject go = Part(name);
			foreach(KeyValuePair<string, string[]> e in namedChildren)
			{
				if(!(path == e.Key || e.Key.EndsWith("/") && path.Contains(e.Key))) { continue; }
				foreach(string child in e.Value)
				{
					string[] holds = child.Split(':');
					Transform t = Find(go.transform, holds[0]);
					if(holds.Length > 1) { t.gameObject.AddComponent(typeof(GameObject).Assembly.GetType("UnityEngine." + holds[1])); }
				}
			}
			return go;
		}

		// A named child that Transform.Find asks a blank object for, made blank under it.
		internal static Transform Find(Transform parent, string path)
		{
			foreach(string name in path.Split('/'))
			{
				if(name.Length == 0) { continue; }
				Transform next = null;
				foreach(Transform child in parent.children) { if(child.name == name) { next = child; break; } }
				parent = next ?? Attach(Part(name), parent.gameObject).transform;
			}
			return parent;
		}

		static bool CanHold(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
		}

		/// <summary>
		/// The component that the code asks a blank object for and that it lacks: added with its serialized fields holding blank
		/// parts, then woken with them where the object is in a scene. Null where no such component can be added.
		/// </summary>
		internal static Component Hold(GameObject go, Type type)
		{
			if(!CanHold(type)) { return null; }
			var woken = new List<object>();
			Component c = Add(go, type, woken);
			Fill(c, go, Depth, woken);
			foreach(object o in woken)
			{
				if(o is GameObject part) { part.EnterScene(); }
				else if(((Component)o).gameObject.activeInHierarchy) { EngineLoop.AwakeAndEnable((Component)o); }
			}
			return c;
		}

		// An engine component that a blank object lacks in its whole hierarchy: held by a new blank child named after its type. A
		// script of the game's own that the code looks for below or above an object is one that the code puts there itself.
		internal static Component HoldInChild(GameObject go, Type type)
		{
			return CanHold(type) && type.Assembly == typeof(GameObject).Assembly ? Hold(Attach(Part(type.Name), go), type) : null;
		}

		internal static Component HoldInParent(GameObject go, Type type)
		{
			return type.Assembly == typeof(GameObject).Assembly ? Hold(go, type) : null;
		}

		// Adds a component without waking it; in a scene, it (with those it requires) is kept to wake with the parts.
		static Component Add(GameObject go, Type type, List<object> woken)
		{
			int before = go.components.Count;
			Component c = go.AddComponent(type, false);
			if(!go.isAsset) { woken.AddRange(go.components.GetRange(before, go.components.Count - before)); }
			return c;
		}

		// A blank part, made as an asset (as a prefab's parts are, each with its RectTransform): it wakes with what holds it.
		static GameObject Part(string name)
		{
			var go = new GameObject(name, true);
			go.blank = true;
			go.AddComponent(typeof(RectTransform));
			return go;
		}

		// Puts a part under its owner; in a scene it joins the scene and wakes.
		static GameObject Attach(GameObject part, GameObject owner)
		{
			part.transform.SetParent(owner.transform, false);
			return part;
		}

		// Links a part under its owner without waking it; under an owner in a scene, it is kept to join the scene later.
		static GameObject Link(GameObject part, GameObject owner, List<object> woken)
		{
			part.transform.parentTransform = owner.transform;
			owner.transform.children.Add(part.transform);
			if(!owner.isAsset) { woken.Add(part); }
			return part;
		}

		/// <summary>
		/// Gives a component (or a serializable object or settings asset of one) the serialized parts it lacks: a GameObject,
		/// a component on its own part, six of them for an array or a list of them, a blank settings asset, empty arrays and
		/// lists of anything else; and an engine component the RectTransforms it points at.
		/// </summary>
		static void Fill(object target, GameObject owner, int depth, List<object> woken)
		{
			for(Type t = target.GetType(); target is Component && t != typeof(Component); t = t.BaseType)
			{
				if(t.Assembly != typeof(GameObject).Assembly) { continue; }
				foreach(PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if(p.CanWrite && p.GetIndexParameters().Length == 0 && p.PropertyType == typeof(RectTransform) && (Object)p.GetValue(target) == null)
					{
						p.SetValue(target, Make(p.PropertyType, owner, p.Name, depth, woken));
					}
				}
			}
			for(Type t = target.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly && t != typeof(object); t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) { continue; }
					object value = f.GetValue(target);
					if(!(value is Object o ? o != null : value != null && !(value is Array a && a.Length == 0)))
					{
						value = Make(f.FieldType, owner, f.Name, depth, woken, t.Name + "." + f.Name);
						if(value != null) { f.SetValue(target, value); }
					}
					if(persistentCalls.TryGetValue(t.Name + "." + f.Name, out string method)) { Listen(value, method, owner); }
				}
			}
		}

		static void Listen(object value, string method, GameObject owner)
		{
			UnityEventBase e = value as UnityEventBase ?? (value as UI.Button)?.onClick ?? (UnityEventBase)(value as UI.Slider)?.onValueChanged ?? (value as UI.Toggle)?.onValueChanged;
			e?.persistentCalls.Add(new KeyValuePair<GameObject, string>(value is Component c ? c.gameObject : owner, method));
		}

		static object Make(Type ft, GameObject owner, string name, int depth, List<object> woken, string field = "")
		{
			if(ft == typeof(GameObject)) { return Child(owner, name, woken); }
			if(CanHold(ft) || ft == typeof(Transform))
			{
				GameObject go = Child(owner, name, woken);
				Component c = go.GetComponent(ft, false) ?? Add(go, ft, woken);
				if(depth > 0) { Fill(c, go, depth - 1, woken); }
				return c;
			}
			Type element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
			if(element != null && (element == typeof(GameObject) || CanHold(element)))
			{
				Array array = Array.CreateInstance(element, arrayLengths.TryGetValue(field, out int length) ? length : ArrayLength);
				for(int i = 0; i < array.Length; i++) { array.SetValue(Make(element, owner, name + i, depth, woken), i); }
				return ft.IsArray ? array : Activator.CreateInstance(ft, array);
			}
			if(element != null) { return ft.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(ft); }
			if(typeof(ScriptableObject).IsAssignableFrom(ft) && !ft.IsAbstract && depth > 0)
			{
				var so = (ScriptableObject)Activator.CreateInstance(ft, true);
				so.name = name;
				Fill(so, owner, depth - 1, woken);
				return so;
			}
			if(ft.IsClass && ft.IsDefined(typeof(SerializableAttribute)) && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null && depth > 0)
			{
				object o = Activator.CreateInstance(ft);
				Fill(o, owner, depth - 1, woken);
				return o;
			}
			return null;
		}

		// The owner's child of that name, or a new blank part of that name under it.
		static GameObject Child(GameObject owner, string name, List<object> woken)
		{
			foreach(Transform child in owner.transform.children) { if(child.name == name) { return child.gameObject; } }
			return Link(Part(name), owner, woken);
		}
	}
}
