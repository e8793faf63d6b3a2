using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GartaLin.Classes;
using GartaLin.Services;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	/// <summary>The engine's part: boots the kernel, loads scenes, plays typed commands.</summary>
	public static class Host
	{
		public const float Frame = 1f / 60f;

		/// <summary>
		/// A fresh world with the kernel and its services, stepped until the kernel is loaded. A first scene is
		/// loaded as the engine does, before the kernel starts (its services see the scene in Setup; the kernel
		/// announces it once loaded), and one frame more is stepped, as Load does; without one, use Load.
		/// </summary>
		public static void Boot(string prefsFile, string firstScene = null)
		{
			Engine.Reset(prefsFile);
			Store.Reset();
			UserProfileManager.instance = null;
			// The game's start makes the current profile.
			UserProfileManager.GetInstance().GetCurrentProfile(true);
			SceneManager.sceneBuilder = Scenes.Build;
			Scenes.Kernel().SetActive(true);
			if (firstScene != null) SceneManager.LoadScene(firstScene);
			for (int i = 0; i < 600 && !uFrameKernel.IsKernelLoaded; i++) Engine.Step(Frame);
			if (firstScene != null) Engine.Step(Frame);
		}

		/// <summary>Loads a scene as the game does (PreloaderService) and steps until its first frame has run.</summary>
		public static void Load(string scene)
		{
			PreloaderService.instance.LoadScene(scene);
			for (int i = 0; i < 600 && SceneManager.GetActiveScene().name != scene; i++) Engine.Step(Frame);
			Engine.Step(Frame);
		}

		/// <summary>Plays one typed command and steps a frame; returns the answer line, if any.</summary>
		public static string Run(string line)
		{
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return null;
			string arg = line.Trim().Substring(w[0].Length).Trim();
			string answer = null;
			GameObject go = null;
			switch (w[0])
			{
				case "click": case "enter": case "exit": case "down": case "up":
					go = GameObject.Find(arg);
					if (go == null) return "no object: " + arg;
					if (w[0] == "click") Engine.Click(go);
					else if (w[0] == "enter") Engine.PointerEnter(go);
					else if (w[0] == "exit") Engine.PointerExit(go);
					else if (w[0] == "down") Engine.PointerDown(go);
					else Engine.PointerUp(go);
					break;
				case "key":
					if (!Enum.TryParse(arg, true, out KeyCode key) || !Enum.IsDefined(key)) return "unknown key: " + arg;
					Engine.PressKey(key);
					break;
				case "mouse":
					if (w.Length != 3 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
						|| !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
						return "usage: mouse X Y";
					Engine.SetMousePosition(new Vector3(x, y, 0));
					break;
				case "wait":
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) || s < 0) return "usage: wait SECONDS";
					Engine.Wait(s);
					break;
				case "show":
					if (arg.Length > 0 && (go = GameObject.Find(arg)) == null) return "no object: " + arg;
					answer = Show(go);
					break;
				default:
					return "unknown command: " + line.Trim();
			}
			Engine.Step(Frame);
			return answer;
		}

		/// <summary>The active objects (or one subtree), one line each, indented by depth.</summary>
		public static string Show(GameObject root = null)
		{
			var sb = new StringBuilder();
			if (root != null) Dump(root.transform, 0, sb);
			else Dump(Array.ConvertAll(Engine.GetRootObjects(), go => go.transform), 0, sb);
			return sb.ToString().TrimEnd();
		}

		/// <summary>Active objects one a line; their inactive siblings together on one "off:" line.</summary>
		static void Dump(Transform[] list, int depth, StringBuilder sb)
		{
			var off = new List<string>();
			foreach (Transform t in list)
				if (t.gameObject.activeSelf) Dump(t, depth, sb);
				else off.Add(t.name);
			if (off.Count > 0) sb.Append(' ', depth * 2).Append("off: ").AppendLine(string.Join(", ", off));
		}

		static void Dump(Transform t, int depth, StringBuilder sb)
		{
			GameObject go = t.gameObject;
			sb.Append(' ', depth * 2).Append(go.name);
			if (!go.activeSelf) sb.Append(" (off)");
			var text = go.GetComponent<Text>();
			if (text != null) { sb.Append(" \"").Append(text.text).Append('"').Append(text.fontStyle == FontStyle.Normal ? "" : " " + text.fontStyle); Col(sb, text.color); }
			var img = go.GetComponent<Image>();
			if (img != null) { if (img.sprite != null) sb.Append(" img=").Append(Name(img.sprite)); Col(sb, img.color); if (!img.enabled) sb.Append(" disabled"); }
			var sr = go.GetComponent<SpriteRenderer>();
			if (sr != null) { sb.Append(" spr=").Append(sr.sprite != null ? Name(sr.sprite) : "none"); Col(sb, sr.color); }
			Vector3 p = t.localPosition;
			if (p.x != 0 || p.y != 0) sb.Append(" @").Append(F(p.x)).Append(',').Append(F(p.y));
			var an = go.GetComponent<Animator>();
			if (an != null && an.speed != 1) sb.Append(" anim=").Append(F(an.speed));
			var b = go.GetComponent<Button>();
			if (b != null) sb.Append(b.interactable ? " [btn]" : " [btn off]");
			var cg = go.GetComponent<CanvasGroup>();
			if (cg != null) sb.Append(" alpha=").Append(F(cg.alpha)).Append(cg.interactable ? "" : " noinput");
			var sl = go.GetComponent<Slider>();
			if (sl != null) sb.Append(" value=").Append(F(sl.value));
			var fit = go.GetComponent<AspectRatioFitter>();
			if (fit != null) sb.Append(" ratio=").Append(F(fit.aspectRatio));
			var sc = go.GetComponent<ScrollRect>();
			if (sc != null) sb.Append(" scroll=").Append(F(sc.horizontalNormalizedPosition));
			sb.AppendLine();
			var children = new Transform[t.childCount];
			for (int i = 0; i < children.Length; i++) children[i] = t.GetChild(i);
			Dump(children, depth + 1, sb);
		}

		static string Name(Sprite s) => !string.IsNullOrEmpty(s.name) ? s.name : s.texture.width + "x" + s.texture.height;

		static void Col(StringBuilder sb, Color c)
		{
			if (c.r != 1 || c.g != 1 || c.b != 1 || c.a != 1)
				sb.Append(" c=").Append(F(c.r)).Append(',').Append(F(c.g)).Append(',').Append(F(c.b)).Append(',').Append(F(c.a));
		}

		static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
