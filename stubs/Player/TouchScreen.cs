// Stand-in for the device's display and touch screen: lines typed on the Player's console (screen, tap, type, drag), taken between frames.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class TouchScreen
{
	const double WaitSeconds = 60;
	static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
	static string[] command;
	static readonly Stopwatch waiting = new Stopwatch();
	static Drag drag;
	static Action release;

	/// <summary>Reads the console's lines on a thread of their own, so that the frames go on meanwhile.</summary>
	public static void Listen()
	{
		new Thread(() => { string line; while((line = Console.ReadLine()) != null) { lines.Enqueue(line); } }) { IsBackground = true }.Start();
	}

	/// <summary>Between two frames: lets go of a tap, goes on with a drag, or with a command that waits for its object, or takes the next line.</summary>
	public static void Step()
	{
		if(release != null) { release(); release = null; return; }
		if(drag != null) { drag = drag.Step() ? drag : null; return; }
		if(command == null)
		{
			if(!lines.TryDequeue(out string line)) { return; }
			command = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			waiting.Restart();
			if(command.Length == 0) { command = null; return; }
		}
		if(Run(command)) { command = null; }
		else if(waiting.Elapsed.TotalSeconds > WaitSeconds)
		{
			Console.WriteLine("[Player] " + command[1] + " is not on screen after " + WaitSeconds + " s: " + string.Join(" ", command) + " skipped");
			command = null;
		}
	}

	// Runs a command; false while its object is not on screen yet.
	static bool Run(string[] c)
	{
		switch(c[0])
		{
			case "screen": Show(); return true;
			case "tap" when c.Length >= 2:
				GameObject tapped = Find(c[1], c.Length > 2 ? int.Parse(c[2]) : 1, Tappable);
				if(tapped == null) { return false; }
				Tap(tapped);
				return true;
			case "type" when c.Length >= 2:
				GameObject field = Find(c[1], 1, go => Handlers<InputField>(go).FirstOrDefault() != null);
				if(field == null) { return false; }
				InputField input = Handlers<InputField>(field).First();
				input.text = string.Join(" ", c.Skip(2));
				Console.WriteLine("[Player] typed \"" + input.text + "\" into " + field.name);
				return true;
			case "drag" when c.Length >= 4:
				GameObject dragged = Find(c[1], 1, Draggable);
				if(dragged == null) { return false; }
				drag = new Drag(dragged, new Vector2(Number(c[2]), Number(c[3])), c.Length > 4 ? Number(c[4]) : 0.5f);
				return true;
			default:
				Console.WriteLine("[Player] commands: screen | tap NAME [N] | type NAME TEXT | drag NAME DX DY [SECONDS]");
				return true;
		}
	}

	static float Number(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	// The active objects on screen, in the order of the hierarchy.
	static IEnumerable<GameObject> OnScreen() { return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject); }

	// The n-th active object of that name that the touch can reach.
	static GameObject Find(string name, int n, Func<GameObject, bool> reachable)
	{
		return OnScreen().Where(go => go.name == name && reachable(go)).Skip(n - 1).FirstOrDefault();
	}

	static bool Tappable(GameObject go) { return Handlers<IPointerDownHandler>(go).Any() || Handlers<IPointerUpHandler>(go).Any(); }
	static bool Draggable(GameObject go) { return Handlers<IDragHandler>(go).Any() || Handlers<IBeginDragHandler>(go).Any() || Handlers<IPointerDownHandler>(go).Any(); }

	// The object's components of a kind (looked at, not asked for: a blank object gains none).
	static IEnumerable<T> Handlers<T>(GameObject go) { return go.GetComponents<Component>().OfType<T>(); }

	static PointerEventData Press(GameObject go)
	{
		var position = (Vector2)go.transform.position;
		return new PointerEventData { position = position, pressPosition = position, button = PointerEventData.InputButton.Left };
	}

	// Pointer down on the object, and up a frame later, as a touch gives them; then a button is clicked, a toggle flipped.
	static void Tap(GameObject go)
	{
		PointerEventData data = Press(go);
		foreach(IPointerDownHandler h in Handlers<IPointerDownHandler>(go).ToArray()) { h.OnPointerDown(data); }
		release = () =>
		{
			if(go == null) { return; }
			foreach(IPointerUpHandler h in Handlers<IPointerUpHandler>(go).ToArray()) { h.OnPointerUp(data); }
			Selectable selectable = Handlers<Button>(go).FirstOrDefault() ?? (Selectable)Handlers<Toggle>(go).FirstOrDefault();
			string state = selectable != null && !selectable.IsInteractable() ? " (not interactable)" : "";
			(selectable as ISubmitHandler)?.OnSubmit(data);
			Console.WriteLine("[Player] tapped " + go.name + state + (Handlers<Toggle>(go).FirstOrDefault() is Toggle t ? ": " + (t.isOn ? "on" : "off") : ""));
		};
	}

	// A press on the object that moves by the given pixels over the given seconds, then lets go.
	sealed class Drag
	{
		readonly GameObject target;
		readonly Vector2 move;
		readonly float seconds;
		readonly float started = Time.time;
		readonly PointerEventData data;

		public Drag(GameObject target, Vector2 move, float seconds)
		{
			this.target = target;
			this.move = move;
			this.seconds = seconds;
			this.data = Press(target);
			foreach(IPointerDownHandler h in Handlers<IPointerDownHandler>(target).ToArray()) { h.OnPointerDown(this.data); }
			foreach(IInitializePotentialDragHandler h in Handlers<IInitializePotentialDragHandler>(target).ToArray()) { h.OnInitializePotentialDrag(this.data); }
			foreach(IBeginDragHandler h in Handlers<IBeginDragHandler>(target).ToArray()) { h.OnBeginDrag(this.data); }
		}

		// One frame of the drag; false once it has let go.
		public bool Step()
		{
			float part = this.seconds > 0f ? Mathf.Clamp01((Time.time - this.started) / this.seconds) : 1f;
			Vector2 position = this.data.pressPosition + this.move * part;
			this.data.delta = position - this.data.position;
			this.data.position = position;
			if(this.target == null) { return false; }
			foreach(IDragHandler h in Handlers<IDragHandler>(this.target).ToArray()) { h.OnDrag(this.data); }
			if(part < 1f) { return true; }
			foreach(IEndDragHandler h in Handlers<IEndDragHandler>(this.target).ToArray()) { h.OnEndDrag(this.data); }
			foreach(IPointerUpHandler h in Handlers<IPointerUpHandler>(this.target).ToArray()) { h.OnPointerUp(this.data); }
			Console.WriteLine("[Player] dragged " + this.target.name + " by " + this.move.x + ", " + this.move.y);
			return false;
		}
	}

	// What is on screen: the buttons, toggles, input fields and sliders, the other objects that take a touch or a drag, and
	// the texts, by screen.
	static void Show()
	{
		var screens = new List<KeyValuePair<string, List<string>>>();
		GameObject[] all = OnScreen().ToArray();
		// An object whose name is not the only one on screen is shown with its number for tap and where it is.
		string Label(GameObject go)
		{
			GameObject[] same = all.Where(o => o.name == go.name && Tappable(o)).ToArray();
			return same.Length < 2 ? go.name : go.name + " " + (Array.IndexOf(same, go) + 1) + " (in " + go.transform.parent.name + ")";
		}
		foreach(GameObject go in all)
		{
			var shown = new List<string>();
			foreach(Component c in go.GetComponents<Component>())
			{
				if(c is Behaviour b && !b.enabled) { continue; }
				switch(c)
				{
					case Button button: shown.Add("button " + Label(go) + (button.IsInteractable() ? "" : " (not interactable)")); break;
					case Toggle toggle: shown.Add("toggle " + Label(go) + ": " + (toggle.isOn ? "on" : "off") + (toggle.IsInteractable() ? "" : " (not interactable)")); break;
					case InputField input: shown.Add("input " + go.name + ": \"" + input.text + "\""); break;
					case Slider slider: shown.Add("slider " + go.name + ": " + slider.value); break;
					case Text text when !string.IsNullOrWhiteSpace(text.text): shown.Add("text \"" + Line(text.text) + "\""); break;
					case Selectable other when !(other is IDragHandler): shown.Add("button " + Label(go) + (other.IsInteractable() ? "" : " (not interactable)")); break;
					case IDragHandler _: case IBeginDragHandler _: shown.Add("drag " + go.name); break;
					case IPointerDownHandler _: case IPointerUpHandler _: shown.Add("touch " + Label(go)); break;
				}
			}
			if(shown.Count == 0) { continue; }
			string screen = Screen(go);
			int i = screens.FindIndex(s => s.Key == screen);
			if(i < 0) { screens.Add(new KeyValuePair<string, List<string>>(screen, shown)); } else { screens[i].Value.AddRange(shown); }
		}
		Console.WriteLine("[Screen] " + (screens.Count == 0 ? "nothing to touch or read" : ""));
		foreach(KeyValuePair<string, List<string>> s in screens)
		{
			Console.WriteLine("  " + s.Key);
			foreach(string item in s.Value) { Console.WriteLine("    " + item); }
		}
	}

	// The screen that holds an object: the one of its parents that stands on a canvas, or its root.
	static string Screen(GameObject go)
	{
		for(Transform t = go.transform; t.parent != null; t = t.parent) { if(Handlers<Canvas>(t.parent.gameObject).Any()) { return t.name; } }
		return go.transform.root.name;
	}

	static string Line(string text)
	{
		string line = text.Replace("\r", "").Replace("\n", " / ");
		return line.Length > 160 ? line.Substring(0, 160) + "..." : line;
	}
}
