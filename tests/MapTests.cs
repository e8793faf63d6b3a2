/*
 * Drives the global map scene through the shared fixture and checks what the player sees and where
 * each control leads. Each test seeds profile storage or PlayerPrefs in the Boot callback before
 * the scene starts, then reads objects by hierarchy path. Input is scripted with Run commands such
 * as enter, click, mouse and wait. Results are read from the scene tree, the current scene name
 * and the fixture's log of sounds, URLs and analytics. Static helpers for level numbers, the sale
 * countdown and the scene that follows a level are also called directly with fixed inputs.
 */
using Assets.Game.Components;
using GartaLin.Components;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameFixture
{
	/// <summary>
	/// Path prefix shared by every level, puzzle, comic and achievement button on the scrolling
	/// map.
	/// </summary>
	const string C = "map/window/scroll/content/";

	[Fact]
	public void LevelButtonsShowTheirStateNumberAndHint()
	{
		// Level 1 is seeded as passed with 2 best stars, so it shows its normal_2 child; level 2
		// has no flag and shows locked.
		Boot("map_ce", p => { p.storage["level_1_avalible"] = true; p.storage["level_1_best_stars"] = 2; p.storage["level_1_passed"] = true; p.storage["comics1_open"] = true; });
		foreach (string state in new[] { "level0/unlocked", "level1/normal_2", "level2/locked", "level40/bonus", "puzzle1/puzzle_empty", "comics1" })
			Assert.NotNull(Go(C + state));
		Assert.Equal("2", Text(C + "level1/levelnum"));
		// The bonus button at index 40 shows no number, so the numbering asserted below skips
		// bonus slots.
		Assert.Equal("", Text(C + "level40/levelnum"));
		Run("enter " + C + "level1");
		Assert.Equal("Frozen fields", Text("map/hint/header"));
		Assert.Equal("Completed with stars.", Text("map/hint/text"));
		Run("exit " + C + "level1");
		// The hint object is removed on exit, not just emptied.
		Assert.Null(Go("map/hint"));
	}

	[Theory]
	[InlineData("level1", 0, "relax_level_1_avalible", "locked")]
	[InlineData("level1", 1, "relax_level_1_avalible", "unlocked")]
	[InlineData("level40", 0, "puzzle_0_completed", "unlocked")]
	[InlineData("puzzle1", 0, "puzzle_0_completed", "puzzle_full")]
	public void ButtonStateReadsTheModeAndThePuzzle(string button, int mode, string key, string shown)
	{
		// game_mode 1 makes level1 read the relax_ availability key, while mode 0 ignores it. A
		// completed puzzle 0 opens the bonus button and fills the puzzle button.
		Boot("map_ce", p => { p.storage["game_mode"] = mode; p.storage[key] = true; });
		Assert.NotNull(Go(C + button + "/" + shown));
	}

	[Theory]
	[InlineData("level2", 0, false, "Snowstorm", "This level is locked. Complete the previous level to open it.")]
	[InlineData("level40", 0, false, "Bonus: the hidden glade", "Complete the puzzle to open this bonus level.")]
	[InlineData("level0", 0, false, "The first steps", "Not completed yet.")]
	[InlineData("level0", 0, true, "The first steps", "Completed. Finish faster to earn stars!")]
	[InlineData("comics1", 0, false, "Comic", "Chapter 1")]
	[InlineData("puzzle1", 0, false, "Puzzle", "")]
	public void HoverHintTellsTheLevelsProgress(string button, int stars, bool passed, string header, string text)
	{
		// Only level 0 gets stars and a passed flag. Every other button falls back to its locked,
		// bonus, comic or puzzle text.
		Boot("map_ce", p => { p.storage["level_0_best_stars"] = stars; p.storage["level_0_passed"] = passed; p.storage["comics1_open"] = true; });
		Run("enter " + C + button);
		Assert.Equal(header, Text("map/hint/header"));
		Assert.Equal(text, Text("map/hint/text"));
	}

	[Theory]
	[InlineData(0, "1")]
	[InlineData(40, "41")]
	[InlineData(41, "38")]
	[InlineData(44, "41")]
	public void LevelNumberTextSkipsTheBonusLevels(int level, string text)
	{
		Assert.Equal(text, UILevelMapAdvancedButton.GetTextLevelNum(level));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RatingPromptAndMoreGamesShowOnce(bool accept)
	{
		// Levels 7 and 12 are opened so that the rating prompt and the more-games panel both
		// appear on this boot.
		Boot("map_ce", p => { p.storage["level_7_avalible"] = true; p.storage["level_12_avalible"] = true; });
		Assert.NotNull(Go("map/more_games"));
		// The level marker is held back while the rating prompt is open and only appears after it
		// is answered.
		Assert.Null(Go("fx-icon-loop"));
		Run("click map/rate/" + (accept ? "ok" : "cancel"));
		Assert.NotNull(Go("fx-icon-loop"));
		// Only accepting opens the store page and records rate_ok in PlayerPrefs.
		Assert.Equal(accept, log.Contains("url market://details?id=com.example.game"));
		Assert.Equal(accept, PlayerPrefs.HasKey("rate_ok"));
		Run("click map/more_games/close");
		// After a reload neither panel comes back, whatever the answer was.
		Example.Host.Load("map_ce");
		Assert.Null(Go("map/rate"));
		Assert.Null(Go("map/more_games"));
	}

	[Fact]
	public void MapOpensOnTheNextLevelScrolledToItWithTheScore()
	{
		// With move_map_forward set and level 3 open, the map goes on from latest button 2 to
		// level 3. The shown score adds the level 1 and level 59 scores: 1234 + 1000 gives "Score:
		// 2,234".
		Boot("map_ce", p => { p.storage["latest_map_button"] = 2; p.storage["move_map_forward"] = true; p.storage["level_3_avalible"] = true; p.storage["level_1_score"] = 1234; p.storage["level_59_score"] = 1000; });
		Assert.Equal(Color.white, Get<Image>(C + "level3/unlocked").color);
		Assert.Equal(-800f, Go("fx-icon-loop").transform.position.x);
		// The view is compared to four decimal places.
		Assert.Equal(60 / 1720f, Get<ScrollRect>("map/window/scroll").horizontalNormalizedPosition, 4);
		Assert.Equal("Score: 2,234", Text("map/window/score"));
		Assert.Contains("analytics GlobalMapEnter", log);
	}

	[Theory]
	[InlineData(2, false, true, -1000)]
	[InlineData(2, true, false, -1000)]
	[InlineData(12, true, true, 1000)]
	[InlineData(13, true, true, 1200)]
	public void MapStaysOnTheLatestLevelUnlessTheNextIsDueAndOpen(int latest, bool forward, bool open, float x)
	{
		// The marker moves past the latest button only when move_map_forward is set and the next
		// level is open. The cases step from -1000 at button 2 by 200 per button. With latest 12
		// it still stays at 1000, even though level 13 is open.
		Boot("map_ce", p => { p.storage["latest_map_button"] = latest; p.storage["move_map_forward"] = forward; p.storage["level_3_avalible"] = open; p.storage["level_13_avalible"] = open; });
		Assert.Equal(x, Go("fx-icon-loop").transform.position.x);
	}

	[Fact]
	public void DoubleClickPlaysTheLevel()
	{
		Boot("map_ce", p => { p.storage["level_2_avalible"] = true; p.storage["move_map_forward"] = true; });
		// The first click after the one-second wait only selects the level, so the scene stays on
		// the map.
		Run("wait 1", "click " + C + "level2");
		Assert.Equal("map_ce", Scene);
		Run("click " + C + "level2");
		Assert.Equal("level2", Scene);
		Assert.Contains("sound Sounds/assign", log);
		// Playing stores the chosen button as the latest one and clears the move-forward flag.
		Assert.Equal(2, Profile.GetStorageInt("latest_map_button"));
		Assert.False(Profile.GetMoveMapForward());
	}

	[Theory]
	[InlineData("level0", 0, false, "comics1", null)]
	[InlineData("level0", 0, true, "level0", null)]
	[InlineData("level3", 0, false, "appsell", "level3")]
	[InlineData("level3", 0, true, "level3", null)]
	[InlineData("level3", 1, false, "level3", null)]
	[InlineData("level6", 0, false, "appsell", "level6")]
	[InlineData("level6", 0, true, "level6", null)]
	[InlineData("level10", 0, true, "appsell", null)]
	[InlineData("level10", 1, false, "level10", null)]
	[InlineData("level5", 0, false, "level5", null)]
	[InlineData("puzzle1", 0, false, "puzzle1", null)]
	public void PlayGoesToTheComicTheUpsellOrTheLevel(string button, int full, bool seen, string scene, string after)
	{
		Boot("map_ce", p =>
		{
			// Drops the five-letter "level" prefix, so "level10" opens level_10_avalible.
			p.storage["level_" + button.Substring(5) + "_avalible"] = true;
			if (seen) p.storage["comics1_open"] = true;
			PlayerPrefs.SetInt("full_version", full);
			// Both upsell flags share seen, so a seen case has passed both the level 3 and level 6
			// upsells.
			PlayerPrefs.SetInt("level3appsell", seen ? 1 : 0);
			PlayerPrefs.SetInt("level6appsell", seen ? 1 : 0);
		});
		Run("wait 1", "click " + C + button, "click map/window/play");
		Assert.Equal(scene, Scene);
		// The level name is stored only for the level 3 and level 6 upsells. With no full version,
		// level 10 goes to the store without storing a return level.
		Assert.Equal(after, PlayerPrefs.HasKey("level_after_appsell") ? PlayerPrefs.GetString("level_after_appsell") : null);
	}

	[Fact]
	public void EdgeAndRollButtonsScrollTheMap()
	{
		Boot("map_ce");
		var scroll = Get<ScrollRect>("map/window/scroll");
		// The pointer near the right edge at mid height fades the right arrow in and scrolls fully
		// right within 0.3 s.
		Run("mouse 1275 360", "wait 0.3");
		Assert.InRange(Get<Image>("map/window/arrow_right").color.a, 0.3f, 1f);
		Assert.Equal(1f, scroll.horizontalNormalizedPosition);
		Run("mouse 640 360", "down map/window/roll_left");
		// Holding the left roll button hides the edge arrow and scrolls part of the way back.
		Assert.Equal(0f, Get<Image>("map/window/arrow_right").color.a);
		float x = scroll.horizontalNormalizedPosition;
		Assert.InRange(x, 0.1f, 0.9f);
		Run("up map/window/roll_left", "wait 0.1");
		// Releasing the roll button stops the scroll right away, so the position stays the same
		// over 0.1 s.
		Assert.Equal(x, scroll.horizontalNormalizedPosition);
	}

	[Theory]
	[InlineData(5, 360, false, -1)]
	[InlineData(1275, 100, false, 0)]
	[InlineData(1275, 360, true, 0)]
	public void EdgeScrollsOnlyInTheMiddleBandWithTheButtonUp(float x, float y, bool held, int direction)
	{
		// Starting at button 6 leaves room to scroll either way. Only the left edge at mid height
		// with no button held moves the view. A high pointer or a held button leaves it unchanged.
		Boot("map_ce", p => p.storage["latest_map_button"] = 6);
		var scroll = Get<ScrollRect>("map/window/scroll");
		float start = scroll.horizontalNormalizedPosition;
		Engine.SetMouseButton(0, held);
		Run($"mouse {x} {y}", "wait 0.1");
		Assert.Equal(direction, System.Math.Sign(scroll.horizontalNormalizedPosition - start));
	}

	[Theory]
	[InlineData("main_menu", "mainmenu")]
	[InlineData("leaderboard", "leaderboards")]
	[InlineData("castle", "castle")]
	[InlineData("appsell", "appsell")]
	public void MenuButtonsLoadTheirScenes(string button, string scene)
	{
		Boot("map_ce");
		Run("click map/window/" + button);
		Assert.Equal(scene, Scene);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RestoreUnlocksOnlyAPaidFullVersion(bool paid)
	{
		Boot("map_ce");
		if (paid)
		{
			// Only a paid purchase makes the later restore report the product. The full-version
			// flag and the hidden buttons then follow from the restore.
			Store.PayNextPurchaseForTest();
			Store.Purchase("full_version", null);
		}
		Run("wait 0.1", "click map/window/restore", "wait 0.1");
		Assert.Equal(paid ? 1 : 0, PlayerPrefs.GetInt("full_version", 0));
		Assert.Equal(paid, Go("map/window/appsell") == null);
		Assert.Equal(paid, Go("map/window/restore") == null);
		// The reload shows that the appsell button's absence comes from the saved flag, not from
		// state left in the scene.
		Example.Host.Load("map_ce");
		Assert.Equal(paid, Go("map/window/appsell") == null);
	}

	[Fact]
	public void FinishingLevel9ShowsItsComic()
	{
		Boot("level9", p => { });
		Run("click level9/ui/debug/finish");
		Assert.Equal("comics2", Scene);
	}

	[Theory]
	[InlineData(9, null, false, "comics2")]
	[InlineData(19, null, false, "comics3")]
	[InlineData(29, null, false, "comics4")]
	[InlineData(39, null, true, "comics5")]
	[InlineData(53, null, false, "comics7")]
	[InlineData(9, "comics2_open", false, "map_ce")]
	[InlineData(9, "comics2_open", true, "castle")]
	[InlineData(5, null, true, "castle")]
	[InlineData(5, null, false, "map_ce")]
	public void AfterALevelComesItsComicOnceThenTheCastleWhenDue(int level, string open, bool castle, string scene)
	{
		// The scene after a level is the comic for levels 9, 19, 29, 39 and 53 until that comic is
		// marked open. Then it is the castle when need_open_castle is set, else the map. Level 39
		// shows its comic even with the castle due.
		Boot(null, p => { if (open != null) p.storage[open] = true; p.storage["need_open_castle"] = castle; });
		Assert.Equal(scene, UIGlobalMapWindow.GetNextSceneAfterLevel(level));
	}

	[Fact]
	public void AchievementsDimWhenLockedAndHintOnPress()
	{
		Boot("map_ce", p => p.storage["achievement_spell_1_unlocked"] = true);
		// A locked achievement is drawn at half alpha and an unlocked one at full alpha.
		Assert.Equal(0.5f, Get<Image>(C + "achievement_spell_0").color.a);
		Assert.Equal(1f, Get<Image>(C + "achievement_spell_1").color.a);
		Run("down " + C + "achievement_spell_0");
		Assert.Equal("Achievement", Text("map/hint/header"));
		Assert.Equal("Apprentice: cast your first spell", Text("map/hint/text"));
	}

	[Fact]
	public void SaleButtonStartsADayAndCountsDownToItsEnd()
	{
		Boot("map_ce");
		// Opening the map starts the sale clock if none is stored.
		Assert.True(PlayerPrefs.HasKey("sale_start_time"));
		Assert.Matches("^(24:00:00|23:59:5[0-9])$", Text("map/window/sale/countdown"));
		// Moving the start back one day (86400 s) ends the sale, and the button is gone within 0.1
		// s.
		PlayerPrefs.SetInt("sale_start_time", PlayerPrefs.GetInt("sale_start_time", 0) - 86400);
		Run("wait 0.1");
		Assert.Null(Go("map/window/sale"));
	}

	[Theory]
	[InlineData(3600, 0, 82800)]
	[InlineData(90000, 0, 0)]
	[InlineData(0, 1, 86400)]
	public void SaleRestsADayFromItsStartAndHidesOnceBought(int ago, int full, int rest)
	{
		Boot("map_ce");
		PlayerPrefs.SetInt("sale_start_time", PlayerPrefs.GetInt("sale_start_time", 0) - ago);
		PlayerPrefs.SetInt("full_version", full);
		Example.Host.Load("map_ce");
		// The rest is the 86400 s day minus the elapsed time: 86400 - 3600 = 82800. It floors at 0
		// when the elapsed time is over a day. Three seconds of slack cover the time spent
		// booting.
		Assert.InRange(SaleService.Instance.GetSaleRestSeconds(), System.Math.Max(0, rest - 3), rest);
		// A bought full version hides the button even though the rest still counts the full day.
		Assert.Equal(rest > 0 && full == 0, Go("map/window/sale") != null);
	}

	[Theory]
	[InlineData(0, "00:00:00")]
	[InlineData(59, "00:00:59")]
	[InlineData(3661, "01:01:01")]
	[InlineData(86400, "24:00:00")]
	[InlineData(90061, "25:01:01")]
	public void SaleRestIsShownAsHoursMinutesSeconds(int seconds, string text)
	{
		Assert.Equal(text, SaleService.FormatSecondsToHMS(seconds));
	}
}
