/*
 * Builds each known scene's object tree by hand when Build is called with a scene name, then
 * switches the whole scene on in one step. Every builder makes its top-level objects through Root,
 * which creates them inactive and records them in the shared roots list. Children and component
 * fields are filled in while nothing is active, and Build then activates the recorded roots, so
 * components wake up with their references already set. Go, Add, Img, Label, Btn and At do the
 * object creation, while Kernel builds the kernel object and its templates, which its caller
 * activates. A name with no builder yields one empty root of that name.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Components;
using Assets.Game.Services;
using GartaLin;
using GartaLin.Classes;
using GartaLin.Components;
using GartaLin.Services;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// The scenes as the engine would load them: objects built inactive, inspector fields set, then
	/// activated. Blank placeholder sprites (Resources.Load) stand in for the art.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Roots of the scene being built. It is filled only between the clears in Build, so a Root
		/// made outside a build is dropped by the next Build and stays inactive.
		/// </summary>
		static readonly List<GameObject> roots = new List<GameObject>();

		/// <summary>SceneManager.sceneBuilder: builds the named scene and activates it.</summary>
		public static void Build(string name)
		{
			// Starts from an empty list, so roots left over from a Root call outside a build are
			// not activated with this scene.
			roots.Clear();
			// "level7" reaches Level(7). "level" or "levelx" fails the number parse after the
			// five-letter prefix and falls through to an empty root named as given.
			if (name == "map_ce") Map();
			else if (name == "leaderboards") Leaderboards();
			else if (name == "appsell") Appsell();
			else if (name == "castle") Castle();
			else if (name.StartsWith("level") && int.TryParse(name.Substring(5), out int n)) Level(n);
			else Root(name);
			// Activation comes last, so components run their wake-up code with every field already
			// set. The loop runs over a copy, so it is unaffected if that code changes roots.
			foreach (GameObject go in roots.ToArray()) go.SetActive(true);
			// Cleared so that later Root calls are not tied to this scene.
			roots.Clear();
		}

		// ---- helpers ----

		/// <summary>An inactive root object, activated when the scene is complete.</summary>
		public static GameObject Root(string name)
		{
			var go = new GameObject(name);
			// Deactivated before any component is added, so nothing under this root wakes until
			// Build activates it.
			go.SetActive(false);
			roots.Add(go);
			return go;
		}

		/// <summary>A child of parent with the given components.</summary>
		public static GameObject Go(GameObject parent, string name, params Type[] types)
		{
			var go = new GameObject(name);
			// Passing false keeps the new child's local position at zero, so it starts on its
			// parent's position until At moves it.
			go.transform.SetParent(parent.transform, false);
			foreach (Type t in types) go.AddComponent(t);
			return go;
		}

		public static T Add<T>(GameObject parent, string name, params Type[] more) where T : Component
		{
			GameObject go = Go(parent, name, more);
			// Reuses a T that is already among the extra types, or a subclass of T, instead of
			// adding a second one. For example, task_marker gets its SpriteRenderer from Go and
			// its TaskMarkerEntity from AddComponent.
			return go.GetComponent<T>() ?? go.AddComponent<T>();
		}

		/// <summary>
		/// Sets the world position, not the local one, and returns the object so calls can chain.
		/// Under a moved parent the local offset differs: in CastleItem the tower sprite at world
		/// (-2, 0.5) sits under its art at (-2, 0), so its local position is (0, 0.5).
		/// </summary>
		public static GameObject At(this GameObject go, float x, float y)
		{
			go.transform.position = new Vector3(x, y, 0);
			return go;
		}

		public static Image Img(GameObject parent, string name, bool active = true)
		{
			Image img = Add<Image>(parent, name);
			// The object name picks the sprite under "ui/", so renaming the object also changes
			// which sprite loads.
			img.sprite = Resources.Load<Sprite>("ui/" + name);
			// Host.Show lists inactive images together on their parent's "off:" line instead of
			// one line each.
			img.gameObject.SetActive(active);
			return img;
		}

		public static Text Label(GameObject parent, string name, string text = "")
		{
			Text t = Add<Text>(parent, name);
			t.text = text;
			return t;
		}

		public static Button Btn(GameObject parent, string name, UnityAction onClick = null)
		{
			// The Button is added to the Img object, so every such button also has an Image whose
			// sprite is loaded by its name.
			Button b = Img(parent, name).gameObject.AddComponent<Button>();
			if (onClick != null) b.onClick.AddListener(onClick);
			return b;
		}

		static SpriteRenderer Spr(GameObject parent, string name, float alpha = 1)
		{
			SpriteRenderer sr = Add<SpriteRenderer>(parent, name);
			sr.sprite = Resources.Load<Sprite>("world/" + name);
			// Only alpha varies. Host.Show prints a colour just when some channel is not 1, so an
			// alpha of 0.7 shows as c=1,1,1,0.7.
			sr.color = new Color(1, 1, 1, alpha);
			return sr;
		}

		static void Cameras()
		{
			Camera main = Root("Main Camera").AddComponent<Camera>();
			// Tagged as the main camera, orthographic with size 5, and pulled back to z = -10 so
			// that sprites at z = 0 lie in front of it.
			main.tag = "MainCamera";
			main.orthographic = true;
			main.orthographicSize = 5;
			main.transform.position = new Vector3(0, 0, -10);
			// A second camera with default settings, also registered as a root.
			Root("UI Camera").AddComponent<Camera>();
		}

		static UIMessageWindow Message(GameObject parent)
		{
			// The window's text and OK button are wired here, and the window is returned so
			// callers can reach it.
			var w = Add<UIMessageWindow>(parent, "message");
			w.messageText = Label(w.gameObject, "text");
			w.okButton = Btn(w.gameObject, "ok");
			return w;
		}

		static void MapHint(GameObject parent)
		{
			var h = Add<UIMapHint>(parent, "hint");
			h.headerText = Label(h.gameObject, "header");
			h.text = Label(h.gameObject, "text");
		}

		static void Back(GameObject parent)
		{
			// The target scene is looked up when the button is clicked, not when the scene is
			// built.
			Btn(parent, "back", () => PreloaderService.instance.LoadScene(UIGlobalMapWindow.GetMapScene()));
		}

		// ---- the kernel ----

		/// <summary>The kernel object with every service and its prefabs, inactive.</summary>
		public static GameObject Kernel()
		{
			// The template holder stays inactive so its children never run as live objects. It
			// survives scene loads, so the services' original fields keep pointing at existing
			// objects.
			var prefabs = new GameObject("prefabs");
			prefabs.SetActive(false);
			Object.DontDestroyOnLoad(prefabs);

			// Not registered through Root: the caller activates the returned kernel. Host.Boot
			// activates it right away and only then loads a first scene.
			var k = new GameObject("kernel");
			k.SetActive(false);
			k.AddComponent<uFrameKernel>();
			k.AddComponent<PlayMakerFSM>();
			k.AddComponent<PreloaderService>();
			k.AddComponent<PurchaseService>();
			k.AddComponent<InputService>();
			k.AddComponent<LevelSettingsService>();
			k.AddComponent<PoolService>();
			k.AddComponent<WorkerManager>();
			k.AddComponent<ResourceManager>();
			k.AddComponent<LevelRuleController>();
			var spells = k.AddComponent<SpellService>();
			k.AddComponent<StormService>();
			var markers = k.AddComponent<TaskMarkerService>();
			var stars = k.AddComponent<StarGeneratorService>();
			k.AddComponent<StartHighlightService>();
			k.AddComponent<SaleService>();
			k.AddComponent<AchievementService>();

			// Add's extra SpriteRenderer lands on the template itself, and the next line points
			// icon at it.
			markers.original = Add<TaskMarkerEntity>(prefabs, "task_marker", typeof(SpriteRenderer));
			markers.original.icon = markers.original.GetComponent<SpriteRenderer>();
			markers.original.indexText = Label(markers.original.gameObject, "index");
			markers.originalError = Add<TaskMarkerNoEntity>(prefabs, "task_marker_error");
			stars.original = Add<StarResourceEntity>(prefabs, "star");

			// The tutorial window is a child of the kernel, so it becomes active with the kernel
			// rather than with a scene.
			var tutorial = Add<UISpellTutorialWindow>(k, "spell_tutorial");
			tutorial.icon = Img(tutorial.gameObject, "icon");
			tutorial.headerText = Label(tutorial.gameObject, "header");
			tutorial.descriptionText = Label(tutorial.gameObject, "description");
			tutorial.closeButton = Btn(tutorial.gameObject, "close");
			spells.spellTutorialWindow = tutorial;
			return k;
		}

		// ---- map_ce ----

		static void Map()
		{
			Cameras();
			Img(Root("fx-icon-loop"), "fx");
			GameObject ui = Root("map");
			// The two music tracks are given as resource paths.
			ui.AddComponent<MusicPlaylist>().tracks = new[] { "music/map", "music/map2" };
			var w = Add<UIGlobalMapWindow>(ui, "window");
			GameObject win = w.gameObject;

			// UIScrollCenter shares the scroll object with the ScrollRect.
			w.scrollRect = Add<ScrollRect>(win, "scroll", typeof(UIScrollCenter));
			w.scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
			GameObject content = Go(w.scrollRect.gameObject, "content");
			w.scrollRect.content = content.GetComponent<RectTransform>();
			// A 1280x720 view over 3000x720 content leaves room only for horizontal scrolling,
			// which Host.Show reports as scroll=.
			w.scrollRect.content.sizeDelta = new Vector2(3000, 720);

			// Thirteen buttons, level0 to level12, sit along y 0 at x = -1400 + 200 * i, so level0
			// is at -1400 and level12 at 1000. The bonus, puzzle and comics buttons continue at x
			// 1200, 1300 and 1400.
			for (int i = 0; i <= 12; i++) MapButton(content, "level" + i, -1400 + i * 200, 0);
			MapButton(content, "level40", 1200, 0).isBonus = true;
			MapButton(content, "puzzle1", 1300, 200).isPuzzle = true;
			MapButton(content, "comics1", 1400, -200).isComics = true;
			// Four achievement markers at x -1200, -600, 0 and 600 on y -300, each with an id
			// equal to its object name.
			for (int a = 0; a < 4; a++)
				Go(content, "achievement_spell_" + a, typeof(Image)).At(-1200 + a * 600, -300).AddComponent<UIGlobalMapAchievement>().achievementId = "achievement_spell_" + a;

			w.arrowLeft = Img(win, "arrow_left");
			w.arrowRight = Img(win, "arrow_right");
			w.scoreText = Label(win, "score");
			// The roll buttons put UIRollButton on an Image that has no Button component.
			w.rollLeftButton = Img(win, "roll_left").gameObject.AddComponent<UIRollButton>();
			w.rollRightButton = Img(win, "roll_right").gameObject.AddComponent<UIRollButton>();
			Btn(win, "play", w.Play);
			Btn(win, "main_menu", w.MainMenu);
			Btn(win, "leaderboard", w.Leaderboard);
			Btn(win, "castle", w.Castle);
			// Both purchase-related buttons carry FullVersionDeactivator. The sale button below
			// calls the same Purchase method.
			Btn(win, "appsell", w.Purchase).gameObject.AddComponent<FullVersionDeactivator>();
			Btn(win, "restore", w.RestorePurchases).gameObject.AddComponent<FullVersionDeactivator>();
			var sale = Btn(win, "sale", w.Purchase).gameObject.AddComponent<SaleButton>();
			// The countdown label is a child of the sale button.
			sale.Text = Label(sale.gameObject, "countdown");

			var rate = Add<UIRateWindow>(ui, "rate");
			rate.okButton = Btn(rate.gameObject, "ok");
			rate.cancelButton = Btn(rate.gameObject, "cancel");
			var more = Add<UIMoreGamesWindow>(ui, "more_games");
			more.closeButton = Btn(more.gameObject, "close");
			Btn(more.gameObject, "game1").gameObject.AddComponent<UIGameLinkButton>().url = "https://example.com/game1";
			MapHint(ui);
			Message(ui);
			// The shared widgets get their own root.
			AnyScene(Root("misc"));
		}

		/// <summary>A map button: 7 state images in eLevelState order, puzzle images, "levelnum".</summary>
		static UILevelMapAdvancedButton MapButton(GameObject content, string name, float x, float y)
		{
			GameObject b = Go(content, name, typeof(Image), typeof(Button)).At(x, y);
			var lb = b.AddComponent<UILevelMapAdvancedButton>();
			// One state image per eLevelState name, stored in declaration order and named by the
			// lower-cased name. All of them start inactive.
			string[] states = Enum.GetNames(typeof(UILevelMapAdvancedButton.eLevelState));
			lb.images = new Image[states.Length];
			for (int s = 0; s < states.Length; s++) lb.images[s] = Img(b, states[s].ToLower(), false);
			lb.puzzlePiece = Img(b, "puzzle_piece");
			// Of the three puzzle images, only puzzle_piece starts active.
			lb.puzzleFull = Img(b, "puzzle_full", false);
			lb.puzzleEmpty = Img(b, "puzzle_empty", false);
			lb.puzzleName = "ui.map.puzzle";
			// The number label is created but is not kept in any field.
			Label(b, "levelnum");
			return lb;
		}

		// ---- leaderboards ----

		static void Leaderboards()
		{
			Cameras();
			GameObject ui = Root("leaderboards");
			var w = Go(ui, "window").AddComponent<UILeaderboardWindow>();
			GameObject win = w.gameObject;
			w.boardHeader = Label(win, "header");
			// Each column is five labels, row0 to row4. The times column also keeps its container
			// in timeColumnFull.
			w.profileColumn = Column(Go(win, "names"));
			w.timeColumnFull = Go(win, "times");
			w.timeColumn = Column(w.timeColumnFull);
			w.scoreColumn = Column(Go(win, "scores"));
			Btn(win, "next", w.NextLevel);
			Btn(win, "previous", w.PreviousLevel);
			Btn(win, "back", w.Map);
		}

		static Text[] Column(GameObject parent)
		{
			var c = new Text[5];
			for (int i = 0; i < 5; i++) c[i] = Label(parent, "row" + i);
			return c;
		}

		// ---- appsell ----

		static void Appsell()
		{
			Cameras();
			GameObject ui = Root("appsell");
			var w = Go(ui, "store").AddComponent<PurchaseWindow>();
			GameObject win = w.gameObject;
			// Two screens, regular and sale, each have their own "buy" and "close" buttons under
			// the same names. The price labels sit inside the buy buttons.
			w.RegularScreen = Go(win, "regular");
			w.PurchaseButton = Btn(w.RegularScreen, "buy");
			w.BuyNormal = Label(w.PurchaseButton.gameObject, "label");
			w.SaleScreen = Go(win, "sale");
			w.NormalPrice = Label(w.SaleScreen, "normal_price");
			w.Countdown = Label(w.SaleScreen, "countdown");
			w.PurchaseButtonDiscounted = Btn(w.SaleScreen, "buy");
			w.BuyDiscounted = Label(w.PurchaseButtonDiscounted.gameObject, "label");
			// Both close buttons go into one array.
			w.CloseButtons = new[] { Btn(w.RegularScreen, "close"), Btn(w.SaleScreen, "close") };
			Message(ui);
		}

		// ---- castle ----

		static void Castle()
		{
			Cameras();
			// World art and UI are separate roots, and CastleController sits on the world root.
			GameObject world = Root("castle");
			world.AddComponent<CastleController>();
			GameObject ui = Root("castle_ui");
			// The tower costs 3 and sits at x -2; the garden costs 50 and sits at x 2.
			CastleItem(world, ui, "tower", 3, -2);
			CastleItem(world, ui, "garden", 50, 2);
			Back(ui);
			var prompt = Add<UIPromptWindow>(ui, "prompt");
			prompt.messageText = Label(prompt.gameObject, "text");
			prompt.priceText = Label(prompt.gameObject, "price");
			prompt.okButton = Btn(prompt.gameObject, "ok");
			prompt.cancelButton = Btn(prompt.gameObject, "cancel");
			MapHint(ui);
		}

		static void CastleItem(GameObject world, GameObject ui, string name, int price, float x)
		{
			// The art holder is what the item's controller targets. Its sprite sits half a unit
			// above it and its shadow at its base.
			GameObject target = Go(world, name + "_art").At(x, 0);
			Spr(target, name + "_sprite").gameObject.At(x, 0.5f);
			// Every item names its shadow "_shadow", so more than one object shares that name.
			Spr(target, "_shadow").gameObject.At(x, 0);
			// The item's button sits on the UI root, is named after the item, and has a price
			// label child.
			Button b = Btn(ui, name);
			var item = b.gameObject.AddComponent<UICastleItemController>();
			item.targetObjects = new[] { target };
			item.price = price;
			item.button = b;
			item.text = Label(b.gameObject, "price");
		}

		// ---- level<n> ----

		static void Level(int n)
		{
			Cameras();
			// One root holds both ui and world, so the level becomes active as a single tree.
			GameObject root = Root("level" + n);
			root.AddComponent<GameScene>();
			// The level gets an empty track list.
			root.AddComponent<MusicPlaylist>().tracks = new string[0];
			GameObject ui = Go(root, "ui");
			GameObject world = Go(root, "world");

			// No fields are set on the briefing panel. Its texts exist only as the named children
			// header_text, container/discription and goals/goal0 to goal2, each with a "Text"
			// label.
			var brief = Add<UIBriefingPanel>(ui, "briefing");
			GameObject main = Go(brief.gameObject, "main_container");
			Label(Go(main, "header_text"), "Text");
			GameObject box = Go(main, "container");
			Label(Go(box, "discription"), "Text");
			GameObject goals = Go(box, "goals");
			for (int i = 0; i < 3; i++) Label(Go(goals, "goal" + i), "Text");
			Btn(main, "close", brief.Close);

			GameObject rows = Go(ui, "goals");
			for (int i = 0; i < 3; i++)
			{
				GameObject row = Go(rows, "goal" + i, typeof(Animator));
				Img(Label(row, "Text").gameObject, "mark-image");
				GameObject icons = Go(row, "Image");
				Img(icons, "normal");
				Img(icons, "checked");
				// UIGoalEntity is added after the row's children. With the root inactive, its
				// wake-up waits for activation either way.
				row.AddComponent<UIGoalEntity>();
			}
			Add<UISpellPanel>(ui, "spells");
			var ach = Add<UIAchievementsPanel>(ui, "achievement");
			ach.titleText = Label(ach.gameObject, "title");
			ach.descriptionText = Label(ach.gameObject, "description");
			GameObject hints = Go(ui, "cost_hint");
			// Four cost slots, each with an icon and a count. ResourceRepairable finds
			// UIHintResources by type on hover and press and fills it with its cost, which here
			// has two entries: wood 2 and stone 1.
			for (int i = 0; i < 4; i++)
			{
				GameObject slot = Go(hints, "slot" + i, typeof(UIHintResourceSlot));
				Img(slot, "icon");
				Label(slot, "count");
			}
			hints.AddComponent<UIHintResources>();

			Spr(world, "hole", 0.7f).gameObject.AddComponent<SpriteHole>();
			// The start tile is tagged "StartHighlight" and placed at (1, 1).
			Spr(world, "start_tile").gameObject.At(1, 1).tag = "StartHighlight";
			Spr(world, "main_building").gameObject.At(0, 0).AddComponent<MainBuilding>();
			// A house for each worker type, workers but no miner (the bridge needs one); the builder stands in the slowdown zone.
			foreach (WorkerEntity.eWorkerType t in Enum.GetValues(typeof(WorkerEntity.eWorkerType)))
			{
				string kind = t.ToString().ToLower();
				// Houses stand at x -4 and y = 2 - 2 * the type's value: a type with value 0 is at
				// y 2, value 1 at y 0, and so on. Each worker stands on its house's row at x -3.
				Spr(world, "house_" + kind).gameObject.At(-4, 2 - (int)t * 2).AddComponent<LivingBuilding>().workerType = t;
				if (t == WorkerEntity.eWorkerType.MINER) continue;
				// The builder goes to x 1.5 instead, which lies inside the slowdown box spanning x
				// -0.5 to 2.5 around (1, -1).
				GameObject w = Go(world, kind, typeof(SpriteRenderer), typeof(Animator)).At(t == WorkerEntity.eWorkerType.BUILDER ? 1.5f : -3, 2 - (int)t * 2);
				w.AddComponent<WorkerEntity>().workerType = t;
				w.AddComponent<Mover>();
			}
			ResourceRepairable bridge = Repairable(world, "bridge", 3, 2, false);
			ResourceRepairable zone = Repairable(world, "slowdown", 1, -1, true);

			// The debug panel: what the level's own play (tasks, hits, workers' orders) would send.
			GameObject dbg = Go(ui, "debug");
			// Finds the direct child named "worker", the lower-cased WORKER type, which the loop
			// created because only MINER is skipped. It is looked up before the buttons are made,
			// so their closures hold the Mover itself.
			Mover worker = world.transform.Find("worker").GetComponent<Mover>();
			Btn(dbg, "walk", () => worker.MoveTo(bridge.gameObject));
			// These buttons send commands and events through the kernel instance at click time,
			// all aimed at the bridge.
			Btn(dbg, "marker", () => uFrameKernel.Instance.Publish(new ShowTaskMarkerCmd { target = bridge }));
			Btn(dbg, "unmarker", () => uFrameKernel.Instance.Publish(new HideTaskMarkerCmd { target = bridge }));
			Btn(dbg, "hit", () => uFrameKernel.Instance.Publish(new OnResourceHitEvent { target = bridge }));
			Btn(dbg, "stars", () => uFrameKernel.Instance.Publish(new ThrowStarsCmd { position = bridge.GetFXPosition() }));
			foreach (ResourceRepairable r in new[] { bridge, zone })
				Btn(dbg, "repair_" + r.name, () => { var task = new Task(r); task.Running(); task.Complete(); });
			// The next scene is worked out from n when the button is clicked.
			Btn(dbg, "finish", () => PreloaderService.instance.LoadScene(UIGlobalMapWindow.GetNextSceneAfterLevel(n)));
			AnyScene(Go(ui, "misc"));
			var tree = Spr(world, "tree").gameObject.At(5, 3).AddComponent<Tree>();
			// The collider child points back at the tree through ProxyCollider.parent.
			Go(tree.gameObject, "collider").AddComponent<ProxyCollider>().parent = tree.gameObject;
		}

		/// <summary>A broken object (states "broken"/"repaired"); or a slowdown zone with its "_fx".</summary>
		static ResourceRepairable Repairable(GameObject world, string name, float x, float y, bool slowdown)
		{
			// The object gets a SpriteRenderer, and its "broken" and "repaired" children each get
			// their own from Spr.
			GameObject go = Go(world, name, typeof(SpriteRenderer)).At(x, y);
			Spr(go, "broken");
			Spr(go, "repaired");
			ResourceRepairable r;
			if (slowdown)
			{
				var zone = go.AddComponent<SlowdownEntity>();
				zone.trigger = go.AddComponent<BoxCollider2D>();
				// The 3x3 trigger is centred on the object, so at (1, -1) it covers x -0.5 to 2.5
				// and y -2.5 to 0.5. The zone's stateTransforms stays empty here, and the base
				// ShowState does nothing over an empty array.
				zone.trigger.size = new Vector2(3, 3);
				// FXEntity starts and stops its effect by activating and deactivating this "_fx"
				// child.
				zone.fx = Go(go, "_fx").AddComponent<FXEntity>();
				zone.workerType = WorkerEntity.eWorkerType.BUILDER;
				r = zone;
			}
			else
			{
				r = go.AddComponent<ResourceRepairable>();
				// Index 0 is broken and the last index is repaired, which matches what Start and
				// OnTaskFinished show.
				r.stateTransforms = new[] { go.transform.Find("broken"), go.transform.Find("repaired") };
				r.workerType = WorkerEntity.eWorkerType.MINER;
			}
			// The bridge and the zone get the same cost.
			r.cost = new[] { new Resource { Type = Resource.eResourceType.WOOD, Count = 2 }, new Resource { Type = Resource.eResourceType.STONE, Count = 1 } };
			return r;
		}

		// ---- parts that may live in any scene ----

		static void AnyScene(GameObject p)
		{
			// The text is a translation key that TextTranslated works on.
			Label(p, "label", "ui.map.achievement").gameObject.AddComponent<TextTranslated>();
			var lang = Img(p, "language").gameObject.AddComponent<UILanguageButton>();
			lang.image = lang.GetComponent<Image>();
			// Two flag sprites are loaded by name, in the order de, then en.
			lang.sprites = new[] { Resources.Load<Sprite>("de"), Resources.Load<Sprite>("en") };
			var tip = Go(p, "tooltip").AddComponent<UIDialogueTooltip>();
			Img(Go(tip.gameObject, "icon"), "Image");
			Label(Go(tip.gameObject, "back"), "Text");
			// Setup is called at click time with an icon path and a text key.
			Btn(p, "tooltip_show", () => tip.Setup("Icons/SimpleResources/wood", "level_0.desc"));
			var file = Img(p, "picture").gameObject.AddComponent<UIFileSprite>();
			// The normal path and ce_path point at the same file.
			file.path = file.ce_path = "picture_ce.png";
			var logo = Img(p, "logo").gameObject.AddComponent<UIGameLogo>();
			logo.path = logo.ce_path = "logo.png";
			var link = Btn(p, "game_link").gameObject.AddComponent<UIGameLinkButton>();
			link.url = "https://example.com/games";
			// A blank 120x60 texture is handed to the link directly.
			link.SetupTexture(new Texture2D(120, 60));
			Go(p, "parallax", typeof(ParallaxImage));
			Img(p, "blink").gameObject.AddComponent<UIFadeBlink>();
			var flash = Go(p, "flash", typeof(UIImageFlash), typeof(Button)).GetComponent<UIImageFlash>();
			flash.GetComponent<Button>().onClick.AddListener(flash.Flash);
			Img(p, "animal").gameObject.AddComponent<Animator>().gameObject.AddComponent<UIAnimal>();
			Go(p, "aspect", typeof(AspectRatioFitter), typeof(UIAspectRatioRange));
			var clip = Go(p, "clip").AddComponent<UIClipSlot>();
			Img(clip.gameObject, "enabled");
			// The disabled image starts inactive. clip_on and clip_off call ToggleEnabled with
			// true and false.
			Img(clip.gameObject, "disabled", false);
			Btn(p, "clip_on", () => clip.ToggleEnabled(true));
			Btn(p, "clip_off", () => clip.ToggleEnabled(false));
			var slider = Go(p, "sound_slider").AddComponent<SoundSlider>();
			// A new event is created before the listener is added. On pointer up it plays the
			// "assign" sound.
			slider.OnPointerUpCallback = new UnityEvent();
			slider.OnPointerUpCallback.AddListener(() => SoundManager.GetInstance().PlaySound("assign"));
			var hintable = Img(p, "hintable").gameObject.AddComponent<UIHintable>();
			// The hint is a CanvasGroup child with a text label, and Host.Show reports its alpha.
			hintable.hintGroup = Add<CanvasGroup>(hintable.gameObject, "hint");
			hintable.hintText = Label(hintable.hintGroup.gameObject, "text");
			hintable.text = "ui.map.achievement";
			// A translation key and a half-second delay.
			hintable.delay = 0.5f;
		}
	}
}
