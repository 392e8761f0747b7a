// Stand-in for the device the player runs on: its screen, touch and keys are text. Commands come
// one per line (typed or piped) and run between frames: click, input, touch, key, wait, speed, show,
// quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public static class ConsoleDevice
	{
		public static TextWriter Out = Console.Out;
		/// <summary>Game seconds a real second runs (the servers' clock must run as fast).</summary>
		static float speed = 1;

		/// <summary>Runs frames in real time until Quit, taking commands from input; its end quits.</summary>
		public static void Run(TextReader input)
		{
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string l;
				while ((l = input.ReadLine()) != null) lines.Add(l);
				lines.CompleteAdding();
			}) { IsBackground = true };
			reader.Start();

			Stopwatch clock = Stopwatch.StartNew();
			double last = 0, waitUntil = 0;
			while (!Engine.Quitting)
			{
				double now = clock.Elapsed.TotalSeconds;
				Engine.Frame((float)Math.Min(now - last, 0.1) * speed);
				last = now;
				string line;
				if (now >= waitUntil && lines.TryTake(out line))
				{
					double seconds = Execute(line);
					if (seconds > 0) waitUntil = clock.Elapsed.TotalSeconds + seconds;
				}
				else if (now >= waitUntil && lines.IsCompleted) Application.Quit();
				double next = last + 1.0 / Math.Max(Application.targetFrameRate, 1);
				int sleep = (int)((next - clock.Elapsed.TotalSeconds) * 1000);
				if (sleep > 0) Thread.Sleep(sleep);
			}
		}

		/// <summary>Runs frames of a fixed length for the given game time (tests step time this way).</summary>
		public static void Step(float seconds, float frame = 1f / 30)
		{
			for (float t = 0; t < seconds && !Engine.Quitting; t += frame) Engine.Frame(frame);
		}

		/// <summary>Carries out one command; answers the seconds a wait asks for.</summary>
		public static double Execute(string line)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0].StartsWith("#")) return 0;
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "click": { GameObject g = Target(arg); if (g != null) Click(g); return 0; }
				case "input":
				{
					int cut = arg.LastIndexOf(' ');
					GameObject g = Target(cut < 0 ? arg : arg.Substring(0, cut));
					if (g != null) Input(g, cut < 0 ? "" : arg.Substring(cut + 1));
					return 0;
				}
				case "touch":
				{
					string[] xy = arg.Split(' ');
					float x, y;
					if (xy.Length == 2 && float.TryParse(xy[0], out x) && float.TryParse(xy[1], out y)) UnityEngine.Input.Tap(x, y);
					else Out.WriteLine("! touch needs x y");
					return 0;
				}
				case "key": UnityEngine.Input.PressKey(arg); return 0;
				case "wait": { double s; if (double.TryParse(arg, out s)) return s; Out.WriteLine("! wait needs seconds"); return 0; }
				case "speed": if (!float.TryParse(arg, out speed) || speed <= 0) { speed = 1; Out.WriteLine("! speed needs a positive number"); } return 0;
				case "show": Show(arg); return 0;
				case "quit": Application.Quit(); return 0;
				default: Out.WriteLine("! unknown command: " + parts[0]); return 0;
			}
		}

		/// <summary>The one active object whose path ends with the given name or path.</summary>
		public static GameObject Target(string name)
		{
			string want = "/" + name.Trim('/');
			GameObject[] found = Engine.All().Where(g => g.activeInHierarchy && ("/" + g.Path).EndsWith(want)).ToArray();
			if (found.Length == 1) return found[0];
			Out.WriteLine(found.Length == 0 ? "! nothing active is named " + name : "! " + name + " is ambiguous: " + string.Join(", ", found.Select(g => g.Path)));
			return null;
		}

		/// <summary>A tap on a widget, as NGUI delivers it: press, release, click.</summary>
		public static void Click(GameObject g)
		{
			GameObject before = UICamera.hoveredObject;
			UICamera.hoveredObject = g;
			g.SendMessage("OnPress", true);
			g.SendMessage("OnPress", false);
			g.SendMessage("OnClick");
			UICamera.hoveredObject = before;
		}

		/// <summary>Types text into an input (then submits it), or sets a slider's value.</summary>
		public static void Input(GameObject g, string text)
		{
			UIProgressBar bar = g.Peek(typeof(UIProgressBar)) as UIProgressBar;
			float v;
			if (bar != null && float.TryParse(text, out v)) { bar.value = v; return; }
			UIInput input = g.GetComponent<UIInput>();
			input.value = text;
			input.Submit();
		}

		public static void Show(string name)
		{
			IEnumerable<GameObject> roots = string.IsNullOrEmpty(name) ? Engine.Roots().Where(r => r.activeSelf) : new[] { Target(name) }.Where(g => g != null);
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("[scene " + Application.loadedLevel + "]");
			foreach (GameObject r in roots) Describe(r, 0, sb);
			sb.AppendLine();
			Out.Write(sb.ToString());
		}

		static void Describe(GameObject g, int depth, StringBuilder sb)
		{
			sb.Append(' ', depth * 2).Append(g.name);
			Collider col = g.components.OfType<Collider>().FirstOrDefault(c => c.enabled);
			if (col != null)
			{
				// Where a touch reaches it, in screen pixels.
				Vector3 s = UICamera.mainCamera.WorldToScreenPoint(col.bounds.center);
				sb.Append(" @").Append((int)s.x).Append(',').Append((int)s.y);
			}
			foreach (Component c in g.components)
			{
				if (c is UILabel && ((UILabel)c).text.Length > 0) sb.Append(" text=\"").Append(((UILabel)c).text.Replace("\n", "\\n")).Append('"');
				else if (c is UISprite && ((UISprite)c).spriteName.Length > 0) sb.Append(" sprite=").Append(((UISprite)c).spriteName);
				else if (c is UITexture && ((UITexture)c).mainTexture != null) sb.Append(" texture=").Append(((UITexture)c).mainTexture.name);
				else if (c is UIInput) sb.Append(" value=\"").Append(((UIInput)c).value).Append('"');
				else if (c is UIProgressBar) sb.Append(" value=").Append(((UIProgressBar)c).value.ToString("0.##"));
				else if (c is UIToggle) sb.Append(" on=").Append(((UIToggle)c).value);
				else if (c is UIButton && !((UIButton)c).isEnabled) sb.Append(" disabled");
			}
			sb.AppendLine();
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf) Describe(t.gameObject, depth + 1, sb);
		}
	}
}
