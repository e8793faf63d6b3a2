/*
 * Checks level play (spells and their slots, storms, star drops, task markers, workers, goals,
 * briefing, music and cost hints) by booting a scene, running host commands and checking scene
 * objects, services resolved from the kernel container and the log. Catch collects every instance
 * of an event type from the kernel's aggregator. A log line "event Name" only shows that the type
 * was published. Catch must come after Boot, because the kernel's Awake replaces the aggregator,
 * and before the step that publishes. LoadLevel loads a level with its settings replaced by the
 * given key and value pairs.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Game.Services;
using GartaLin;
using GartaLin.Classes;
using GartaLin.Components;
using GartaLin.Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameFixture
{
	/// <summary>
	/// Path prefixes for the level1 debug buttons, the cost hint slots and the first goal row.
	/// </summary>
	const string D = "level1/ui/debug/", H = "level1/ui/cost_hint/", G = "level1/ui/goals/goal0";

	/// <summary>
	/// Used as the Boot seed to turn spell tutorials off; it sets only the PlayerPrefs option and
	/// leaves the profile as it is.
	/// </summary>
	static void NoTutorial(UserProfile p) => PlayerPrefs.SetInt("option_tutorial", 0);
	static void CloseBriefing(int n = 1) => Run($"click level{n}/ui/briefing/main_container/close");

	[Fact]
	public void SpellsShowTheirTutorialChargeStartByKeyAndRunOut()
	{
		Boot("level1");
		var spells = Resolve<SpellService>();
		CloseBriefing();
		Assert.Equal("New spell!", Text("kernel/spell_tutorial/header"));
		Assert.Equal("Freeze: stops the storm and every hazard for a while.", Text("kernel/spell_tutorial/description"));
		// Closing the briefing opens FREEZE's tutorial first, and two closes are needed before
		// both FREEZE and SPEED are stored as seen.
		Run("click kernel/spell_tutorial/close", "click kernel/spell_tutorial/close");
		Assert.True(Profile.GetStorageObject<bool>("FREEZE") && Profile.GetStorageObject<bool>("SPEED"));
		Assert.Contains("fsm kernel AVAILABLE_FREEZE", log);
		Run("key Alpha2", "key Alpha1");
		Assert.False(spells.IsSpellRunning(eSpellType.SPEED));
		Assert.True(spells.IsSpellRunning(eSpellType.FREEZE));
		Assert.Contains("sound Sounds/bonus_activate", log);
		// FREEZE is over within 10.1 s, SPEED becomes available after another 52 s, and starting
		// it leaves at most 3 points.
		Run("wait 10.1");
		Assert.False(spells.IsSpellRunning(eSpellType.FREEZE));
		Assert.Contains("event OnSpellStoppedEvent", log);
		Run("wait 52");
		Assert.Contains("fsm kernel AVAILABLE_SPEED", log);
		Run("key Alpha2");
		Assert.True(spells.IsSpellRunning(eSpellType.SPEED));
		Assert.InRange(spells.Points, 0f, 3f);
	}

	[Theory]
	[InlineData("FREEZE", 1, "spell.desc.speed")]
	[InlineData("", 0, null)]
	public void SpellTutorialShowsOncePerSpellAndOnlyWhenOn(string seen, int option, string shown)
	{
		// In the first case FREEZE's tutorial is already seen and tutorials are on, so SPEED's
		// tutorial shows and LevelGameStart is held back. In the second case tutorials are off, so
		// the game starts when the briefing closes.
		Boot("level1", p => { p.storage[seen] = true; PlayerPrefs.SetInt("option_tutorial", option); });
		CloseBriefing();
		Assert.Equal(shown == null, log.Contains("event LevelGameStart"));
		if (shown != null) Assert.Equal(TR._(shown), Text("kernel/spell_tutorial/description"));
	}

	[Theory]
	[InlineData("", "", "0 1 2", true)]
	[InlineData("none", "", "0", true)]
	[InlineData("speed,freeze,timetravel", "0:SPEED:0 1:FREEZE:40.5 2:TIMETRAVEL:81", "", false)]
	[InlineData("freeze:30,none,timetravel:100", "0:FREEZE:30 2:TIMETRAVEL:100", "1", false)]
	[InlineData("speed:5,speed,freeze,timetravel", "0:SPEED:5 1:SPEED:40.5 2:FREEZE:81", "", false)]
	public void SpellConfigFillsUpToThreeSlots(string baffs, string slots, string off, bool hide)
	{
		// Booting with no scene lets the collectors subscribe before LoadLevel publishes the slot
		// events.
		Boot(null);
		var position = Catch<UISpellSlotPositionChange>();
		var slot = Catch<UISpellSloDisableEvent>();
		var panel = Catch<UISpellPanelHideEvent>();
		LoadLevel(1, "baffs", baffs);
		// Each slot reads index:type:points. An entry without a price is expected at 40.5 per slot
		// index (0, 40.5, 81) and :n sets the price. A none entry leaves its slot disabled with no
		// position event, and entries past the third are dropped. The panel is hidden in the cases
		// where no slot is filled.
		Assert.Equal(slots, string.Join(" ", position.Select(x => x.index + ":" + x.type + ":" + x.points.ToString(CultureInfo.InvariantCulture))));
		Assert.Equal(off, string.Join(" ", slot.Where(x => !x.isActive).Select(x => x.index)));
		Assert.Equal(hide, panel.Single().hide);
	}

	[Fact]
	public void SpellReadinessFollowsThePointsBothWays()
	{
		Boot(null, NoTutorial);
		LoadLevel(1, "baffs", "none,freeze:20");
		CloseBriefing();
		var spells = Resolve<SpellService>();
		// FREEZE sits in slot 1 at a price of 20. 25 points make it ready, taking 10 leaves 15 and
		// unready, and a start command is then ignored. Adding 500 must stop at the 150 ceiling,
		// and after that the second key starts it.
		Publish(new PushPointsEvent { points = 25 });
		Run("wait 0.05");
		Assert.True(spells.IsAvalible(eSpellType.FREEZE));
		Publish(new PushPointsEvent { points = -10 });
		Run("wait 0.05");
		Assert.False(spells.IsAvalible(eSpellType.FREEZE));
		Publish(new StartSpellCmd { spellType = eSpellType.FREEZE, index = 1 });
		Assert.False(spells.IsSpellRunning(eSpellType.FREEZE));
		Publish(new PushPointsEvent { points = 500 });
		Assert.Equal(150f, spells.Points);
		Run("wait 0.05", "key Alpha2");
		Assert.True(spells.IsSpellRunning(eSpellType.FREEZE));
	}

	[Fact]
	public void SpellStartsCountAchievementsAndARunningSpellIsNotRestarted()
	{
		Boot(null, NoTutorial);
		LoadLevel(1, "baffs", "freeze:0,speed:0,timetravel:0");
		CloseBriefing();
		var spells = Resolve<SpellService>();
		var counters = Catch<AchievementCounterEvent>();
		foreach (var type in new[] { eSpellType.FREEZE, eSpellType.FREEZE, eSpellType.SPEED, eSpellType.TIMETRAVEL }) spells.StartSpell(type);
		// Four starts give three SPELL_STARTED because the second FREEZE is dropped while it still
		// runs. SPEED adds PARALLEL_SPELL_USED, and TIMETRAVEL adds ALL_SPELL_USED and
		// PARALLEL_SPELL_USED.
		Assert.Equal("SPELL_STARTED SPELL_STARTED PARALLEL_SPELL_USED SPELL_STARTED ALL_SPELL_USED PARALLEL_SPELL_USED", string.Join(" ", counters.Select(x => x.ev)));
		Run("wait 2.5");
		Assert.Equal(0.5f, spells.GetRunningSpellPercent(eSpellType.TIMETRAVEL), 1);
		// Each 10.1 s wait outlasts FREEZE, so these two restarts and the first start make three
		// uses. They must raise the three-times counter exactly once, and by then TIMETRAVEL has
		// ended and reads -1.
		for (int i = 0; i < 2; i++) { Run("wait 10.1"); spells.StartSpell(eSpellType.FREEZE); }
		Assert.Equal(-1f, spells.GetRunningSpellPercent(eSpellType.TIMETRAVEL));
		Assert.Single(counters, x => x.ev == "SPELL_USED_THREE_TIMES_FREEZE");
	}

	[Fact]
	public void ANewLevelHasOnlyItsOwnSpellsAndStartsWithoutPoints()
	{
		Boot("level1", NoTutorial);
		var spells = Resolve<SpellService>();
		CloseBriefing();
		// Loading level5 must leave FREEZE stopped with under 1 point, and level0 must then have
		// no spells at all.
		Run("wait 40", "key Alpha1");
		Example.Host.Load("level5");
		Assert.False(spells.IsSpellRunning(eSpellType.FREEZE));
		Assert.InRange(spells.Points, 0f, 1f);
		Example.Host.Load("level0");
		Assert.False(spells.IsHaveAnySpell());
	}

	[Fact]
	public void StormStartsFromTheLevelSettingsAndEnds()
	{
		Boot("level2");
		var fx = Catch<PlayFXCmd>();
		var storm = Catch<StartSnowStormEvent>();
		// level2's settings start the storm effect at 10 s with a 15 s timeout.
		// StartSnowStormEvent with 5 taps arrives by 12 s and the stop by 25.1 s.
		Run("wait 9.8");
		Assert.Empty(fx);
		Run("wait 0.2");
		Assert.Equal("fx-blizzard-storm", fx.Single().fxName);
		Assert.Equal(15f, fx[0].timeout);
		Run("wait 2");
		Assert.Equal(5, storm.Single().tapCount);
		Assert.Contains("fsm kernel STORM_STARTED", log);
		Run("wait 13.1");
		Assert.Contains("fsm kernel STORM_STOPPED", log);
		Assert.Contains("event StopSnowStormEvent", log);
		// The subscriptions outlive the scene change because the kernel and its aggregator
		// persist; 61 s on the map must add no effect.
		Example.Host.Load("map_ce");
		Run("wait 61");
		Assert.Single(fx);
	}

	[Fact]
	public void StormPhasesRepeatAfterTheRestWithDefaults()
	{
		Boot(null);
		var fx = Catch<PlayFXCmd>();
		var stop = Catch<StopSnowStormEvent>();
		var storm = Catch<StartSnowStormEvent>();
		LoadLevel(1, "storm_service_enabled", "1", "storm_service_firststarttime", "1", "storm_service_duration", "2",
			"storm_service_mintimerestart", "3", "storm_service_maxtimerestart", "3");
		int[] starts = { 0, 1, 1, 1, 2 }, stops = { 0, 0, 1, 1, 1 };
		// The waits add up: at 0.9 s nothing has started, at 1.1 s one storm runs, and at 3.1 s it
		// has stopped (1 + 2). At 5.9 s it is still resting, and at 6.1 s the second has begun (3
		// + 3, min and max being equal).
		float[] at = { 0.9f, 0.2f, 2f, 2.8f, 0.2f };
		for (int i = 0; i < at.Length; i++)
		{
			Engine.Wait(at[i]);
			Assert.Equal(starts[i], fx.Count);
			Assert.Equal(stops[i], stop.Count);
		}
		Assert.Equal("fx-blizzard-storm", fx[0].fxName);
		// With no type or tap settings the storm is expected as snow with 0 taps.
		Assert.Equal("snow", storm.Single().type);
		Assert.Equal(0, storm[0].tapCount);
	}

	[Fact]
	public void StarsDropByChanceOnHitsAndThrows()
	{
		Boot("level1");
		Random.InitState(7);
		// The fixed seed makes the run repeatable: 40 throws are expected to give 8 to 30 stars
		// and 40 hits 1 to 12 more, all at the debug target and not all of the score type.
		for (int i = 0; i < 40; i++) Run("click " + D + "stars");
		int thrown = Object.FindObjectsOfType<StarResourceEntity>().Length;
		Assert.InRange(thrown, 8, 30);
		for (int i = 0; i < 40; i++) Run("click " + D + "hit");
		var stars = Object.FindObjectsOfType<StarResourceEntity>();
		Assert.InRange(stars.Length - thrown, 1, 12);
		Assert.All(stars, x => Assert.Equal(new Vector3(3, 2, 0), x.transform.position));
		Assert.Contains(stars, x => x.starType != StarResourceEntity.eStarType.SCORE);
	}

	[Theory]
	[InlineData(0, 1, "0 1 2 3")]
	[InlineData(0, 0, "0 1 2")]
	[InlineData(1, 1, "0 1 3")]
	[InlineData(1, 0, "0 1")]
	public void StarTypeWeightsDependOnModeAndSpells(int mode, int level, string types)
	{
		Boot("level" + level, p => p.storage["game_mode"] = mode);
		Random.InitState(1);
		var stars = Resolve<StarGeneratorService>();
		var seen = new SortedSet<int>();
		// 2000 seeded draws collect the distinct indices, and the sorted set makes the string
		// independent of draw order; index 3 is expected only on level1 and index 2 only in mode
		// 0.
		for (int i = 0; i < 2000; i++) seen.Add(stars.GetTypeIndex());
		Assert.Equal(types, string.Join(" ", seen));
	}

	[Fact]
	public void ArrowPointsAtTheMainBuildingWhenTheLevelStarts()
	{
		Boot("map_ce");
		Example.Host.Load("level0");
		var arrows = Catch<ShowArrowCmd>();
		// No arrow is expected while the briefing is open; closing it must give exactly one arrow,
		// at main_building.
		Run("wait 1");
		Assert.Empty(arrows);
		CloseBriefing(0);
		Assert.Equal("main_building", arrows.Single().target.name);
	}

	[Fact]
	public void TaskMarkersShowOverTargetsAndErrorMarkersExpire()
	{
		Boot("level1");
		Run("click " + D + "marker");
		var marker = Object.FindObjectsOfType<TaskMarkerEntity>().Single();
		Assert.Equal(new Vector3(3, 2, 0), marker.transform.position);
		Run("click " + D + "unmarker");
		Assert.Empty(Object.FindObjectsOfType<TaskMarkerEntity>());
		Publish(new ShowTaskMarkerErrorCmd { target = marker.target });
		Assert.Single(Object.FindObjectsOfType<TaskMarkerNoEntity>());
		Run("wait 1.1");
		Assert.Empty(Object.FindObjectsOfType<TaskMarkerNoEntity>());
	}

	[Fact]
	public void MarkerPoolGrowsPastFiveAndIsReleasedWithTheScene()
	{
		Boot("level1");
		for (int i = 0; i < 6; i++) Run("click " + D + "marker");
		Run("click " + D + "unmarker");
		// Six markers outgrow a pool of five. After one is removed, five stay active while all six
		// remain under the pool service, inactive ones counted, and loading the map clears them.
		Assert.Equal(5, Object.FindObjectsOfType<TaskMarkerEntity>().Length);
		Assert.Equal(6, Resolve<PoolService>().gameObject.GetComponentsInChildren<TaskMarkerEntity>(true).Length);
		Example.Host.Load("map_ce");
		Assert.Empty(Object.FindObjectsOfType<TaskMarkerEntity>());
	}

	[Fact]
	public void CompletedTaskRepairsItsTargetAndIsPublished()
	{
		Boot("level1");
		Run("click " + D + "repair_bridge");
		Assert.NotNull(Go("level1/world/bridge/repaired"));
		Assert.Null(Go("level1/world/bridge/broken"));
		Assert.Contains("event EventTaskCompleted", log);
	}

	[Fact]
	public void OnlySlotZeroReportsToTheTargetButEverySlotPublishes()
	{
		Boot("level1");
		var done = Catch<EventTaskCompleted>();
		var bridge = Get<ResourceRepairable>("level1/world/bridge");
		// Completing slot 1 must publish a completed event for the bridge without repairing it,
		// and cancelling a task made with the default slot must add no completed event.
		new Task(bridge, 1).Complete();
		new Task(bridge).Cancelled();
		Assert.False(bridge.isRepaired);
		Assert.Same(bridge, done.Single().target);
	}

	[Fact]
	public void WorkerWalksToItsTargetFacingIt()
	{
		Boot("level1");
		var worker = Go("level1/world/worker");
		var animator = worker.GetComponent<Animator>();
		// The worker starts at x = -3 and walks toward +x at speed 2, so after 1 s it is near -3 +
		// 2 = -1. By 3.5 s it must be at the target and stopped.
		Run("click " + D + "walk", "wait 1");
		Assert.Equal(2f, animator.GetFloat("speed"));
		Assert.Equal(1f, animator.GetFloat("h_orientation"), 2);
		Assert.Equal(0f, animator.GetFloat("v_orientation"), 2);
		Assert.InRange(worker.transform.position.x, -1.1f, -0.9f);
		Run("wait 2.5");
		Assert.Equal(0f, (new Vector3(3, 2, 0) - worker.transform.position).magnitude, 3);
		Assert.Equal(0f, animator.GetFloat("speed"));
	}

	[Theory]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void PausedOrWorkingCharacterStaysPut(bool paused, bool working)
	{
		Boot("level1");
		var mover = Get<Mover>("level1/world/worker");
		// Either a paused mover or a working worker whose free moves are locked keeps it at -3
		// with animation speed 0.
		mover.TogglePause(paused);
		mover.lockFreeMoveWhileOrdered = true;
		mover.GetComponent<WorkerEntity>().isWorking = working;
		Run("click " + D + "walk", "wait 1");
		Assert.Equal(-3f, mover.transform.position.x);
		Assert.Equal(0f, mover.GetComponent<Animator>().GetFloat("speed"));
	}

	[Fact]
	public void SlowdownZoneSlowsWorkersInsideUntilRepaired()
	{
		Boot("level1");
		// In the zone the builder's speed is halved from 2 to 1 and its animator from 1 to 0.5,
		// while the worker outside keeps 1. Repairing the zone restores the animator and swaps the
		// effect for the repaired object.
		Run("wait 0.3");
		var builder = Go("level1/world/builder");
		Assert.Equal(0.5f, builder.GetComponent<Animator>().speed);
		Assert.Equal(1f, builder.GetComponent<WorkerEntity>().GetCurrentSpeed());
		Assert.Equal(1f, Get<Animator>("level1/world/worker").speed);
		Run("click " + D + "repair_slowdown");
		Assert.Equal(1f, builder.GetComponent<Animator>().speed);
		Assert.Null(Go("level1/world/slowdown/_fx"));
		Assert.NotNull(Go("level1/world/slowdown/repaired"));
	}

	[Fact]
	public void LeavingTheZoneEndsTheSlowdown()
	{
		Boot("level1");
		var builder = Go("level1/world/builder");
		Run("wait 0.3");
		builder.transform.position = new Vector3(5, 5, 0);
		// The wait after the move lets the exit from the zone take effect before the speeds are
		// read.
		Run("wait 0.3");
		Assert.Equal(2f, builder.GetComponent<WorkerEntity>().GetCurrentSpeed());
		Assert.Equal(1f, builder.GetComponent<Animator>().speed);
	}

	[Fact]
	public void SpotlightMarksTheStartTileFadesAtTheStartAndFollowsCommands()
	{
		Boot("level0");
		var hole = Get<SpriteRenderer>("level0/world/hole");
		Assert.Equal(0.6f, hole.material.GetFloat("_PosY1"), 3);
		Assert.Equal(0.3f, hole.material.GetFloat("_Height"), 3);
		CloseBriefing(0);
		// Closing the briefing hides the spotlight within 0.6 s. ShowHoleCmd at the origin brings
		// it back at X 0.5 with alpha about 0.7, and HideHoleCmd hides it again.
		Run("wait 0.6");
		Assert.False(hole.gameObject.activeSelf);
		Publish(new ShowHoleCmd { position = Vector3.zero });
		Run("wait 0.6");
		Assert.True(hole.gameObject.activeSelf);
		Assert.Equal(0.5f, hole.material.GetFloat("_PosX1"), 3);
		Assert.Equal(0.7f, hole.color.a, 1);
		Publish(new HideHoleCmd());
		Run("wait 0.6");
		Assert.False(hole.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("map_ce", "track Music/music/map")]
	[InlineData("level1", "track Music/music/level_2")]
	[InlineData("level13", null)]
	public void MusicPlaysTheSceneOrLevelTracks(string scene, string track)
	{
		Boot(scene);
		// level1 is expected to play level_2's track; level13 logs no track, so FirstOrDefault
		// gives null.
		Assert.Equal(track, log.FirstOrDefault(x => x.StartsWith("track")));
	}

	[Fact]
	public void BriefingShowsTheLevelAndClosesOnce()
	{
		Boot("level0");
		const string B = "level0/ui/briefing/main_container/";
		Run("wait 0.3");
		Assert.Equal(1f, Get<CanvasGroup>("level0/ui/briefing").alpha);
		Assert.Equal("The first steps", Text(B + "header_text/Text"));
		Assert.Equal("Clear the road and gather wood.", Text(B + "container/discription/Text"));
		Assert.Equal("Repair the buildings: 0/2", Text(B + "container/goals/goal0/Text"));
		Assert.Null(Go(B + "container/goals/goal1"));
		Assert.Equal("ui-briefing", Resolve<InputService>().GetCurrentFrame());
		CloseBriefing(0);
		// A second close must change nothing: each event is counted once, the briefing stays
		// transparent and no input frame is left.
		CloseBriefing(0);
		Assert.Equal(0f, Get<CanvasGroup>("level0/ui/briefing").alpha);
		Assert.Null(Resolve<InputService>().GetCurrentFrame());
		Assert.Equal(1, Count("event BriefingEndEvent"));
		Assert.Equal(1, Count("event LevelGameStart"));
	}

	[Fact]
	public void AFirstSpellShowsItsAchievementOnceAndTheMapUndimsIt()
	{
		Boot("level1", NoTutorial);
		CloseBriefing();
		Run("key Alpha1");
		Assert.Equal("Apprentice", Text("level1/ui/achievement/title"));
		Assert.Equal(" cast your first spell", Text("level1/ui/achievement/description"));
		UIAchievementsPanel.instance.Hide();
		// After the popup is hidden and FREEZE has ended, a second cast must start it again
		// without showing the achievement again.
		Run("wait 10.1", "key Alpha1");
		Assert.True(Resolve<SpellService>().IsSpellRunning(eSpellType.FREEZE));
		Assert.Null(Go("level1/ui/achievement"));
		Example.Host.Load("map_ce");
		const string C = "map/window/scroll/content/";
		Assert.Equal(1f, Get<Image>(C + "achievement_spell_0").color.a);
		Assert.Equal(0.5f, Get<Image>(C + "achievement_spell_1").color.a);
	}

	[Fact]
	public void AchievementPopupKeepsItsLabelsWithoutAColon()
	{
		Boot("level1");
		UIAchievementsPanel.instance.ShowAdvanced("No colon");
		Assert.NotNull(Go("level1/ui/achievement"));
		Assert.Equal("", Text("level1/ui/achievement/title"));
	}

	[Fact]
	public void GoalRowsCountRepairsCompleteOnceAndHighlightOnHover()
	{
		Boot("level1");
		var fx = Catch<PlayFXCmd>();
		var holes = Catch<ShowHoleCmd>();
		// Hovering goal0 for 1.05 s publishes ShowHoleCmd for the bridge, then the slowdown, and
		// leaving publishes HideHoleCmd.
		Run("enter " + G, "wait 1.05");
		Assert.Equal("bridge slowdown", string.Join(" ", holes.Select(x => x.obj.name)));
		Run("exit " + G);
		Assert.Contains("event HideHoleCmd", log);
		Run("click " + D + "repair_bridge");
		Assert.Equal("Repair the buildings: 1/2", Text(G + "/Text"));
		// Repairing the bridge twice must not count twice. Only two distinct repairs reach 2/2,
		// mark the row complete and play one fx-level-target; after that, hover publishes no
		// further HideHoleCmd.
		Run("click " + D + "repair_slowdown", "click " + D + "repair_bridge");
		Assert.Equal("Repair the buildings: 2/2", Text(G + "/Text"));
		Assert.True(Get<Animator>(G).GetBool("isComplete"));
		Assert.Single(fx, x => x.fxName == "fx-level-target");
		Run("enter " + G, "exit " + G);
		Assert.Equal(1, Count("event HideHoleCmd"));
	}

	[Fact]
	public void CostHintMarksShortResourcesAndTheMissingWorkersHouse()
	{
		Boot("level1");
		// Hovering the bridge fills three red slots: the miner with 1, a count of 2, and stone.
		Run("enter level1/world/bridge");
		Assert.Equal("1", Text(H + "slot0/count"));
		Assert.Equal("Icons/SimpleResources/miner", Get<Image>(H + "slot0/icon").sprite.name);
		Assert.Equal("2", Text(H + "slot1/count"));
		Assert.Equal("Icons/SimpleResources/stone", Get<Image>(H + "slot2/icon").sprite.name);
		Assert.All(new[] { "slot0", "slot1", "slot2" }, x => Assert.Equal(Color.red, Get<Text>(H + x + "/count").color));
		Assert.Null(Go(H + "slot3"));
		// Pressing the bridge turns the miner count to -1 and puts an error marker over
		// house_miner.
		Run("down level1/world/bridge");
		Assert.Equal("-1", Text(H + "slot0/count"));
		Assert.Equal("house_miner", ((Component)Object.FindObjectOfType<TaskMarkerNoEntity>().target).name);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(5, false)]
	public void CostHintHidesAPresentWorkerAndReddensOnlyShortStock(int stock, bool red)
	{
		Boot("level1");
		foreach (Resource.eResourceType type in System.Enum.GetValues(typeof(Resource.eResourceType)))
			Resolve<ResourceManager>().resources.Add(new Resource { Type = type, Count = stock });
		Run("down level1/world/slowdown");
		// The present worker hides its slot, and the third count turns red with a stock of 0 but
		// not with 5.
		Assert.Null(Go(H + "slot0"));
		Assert.Equal("2", Text(H + "slot1/count"));
		Assert.Equal(red, Get<Text>(H + "slot2/count").color == Color.red);
	}
}
