/*
 * Checks the leaderboard, the full-version store and the castle scenes through the shared fixture,
 * seeding profile storage before boot and reading results from the scene tree. The leaderboard
 * pages from the overall board through each level, placing the player among fixed rivals. The
 * store tests cover sale and regular layouts, purchases that are refused or paid, and the return
 * scene kept in PlayerPrefs. The castle tests spend the total of best stars over all levels on
 * items and keep the spent amount in storage.
 */
using GartaLin.Components;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreCastleTests : GameFixture
{
	/// <summary>
	/// Path prefixes for the leaderboard window, the store's sale layout and the castle UI.
	/// </summary>
	const string W = "leaderboards/window/", S = "appsell/store/sale/", U = "castle_ui/";

	[Fact]
	public void LeaderboardsRankProfilesWithRivalsAndPageThroughLevels()
	{
		Boot("leaderboards", p => { p.storage["level_0_score"] = 450; p.storage["level_0_time"] = 200; });
		Assert.Equal("Overall leaderboard", Text(W + "header"));
		// The overall page sums scores, shows no times column, and ranks the player by the 450
		// seeded for level 0.
		Assert.Equal("77,250", Text(W + "scores/row0"));
		Assert.Null(Go(W + "times"));
		Run("click " + W + "next");
		Assert.Equal("Level 1", Text(W + "header"));
		Assert.Equal("Boris", Text(W + "names/row1"));
		// The player's row is italic and the seeded 200 s reads 03:20, ranked between two rivals
		// on the level 1 page.
		Assert.Equal("Player", Text(W + "names/row2"));
		Assert.Equal(FontStyle.Italic, Get<Text>(W + "names/row2").fontStyle);
		Assert.Equal("03:20", Text(W + "times/row2"));
		Assert.Equal("Clara", Text(W + "names/row3"));
		Assert.Equal("03:00", Text(W + "times/row3"));
		// Going back twice from level 1 passes the overall page and wraps to the last page, Bonus
		// 5.
		Run("click " + W + "previous", "click " + W + "previous");
		Assert.Equal("Level Bonus 5", Text(W + "header"));
		Assert.Equal("04:35", Text(W + "times/row0"));
		Run("click " + W + "back");
		Assert.Equal("map_ce", Scene);
	}

	[Theory]
	[InlineData(39, "Level 40")]
	[InlineData(40, "Level Bonus 1")]
	[InlineData(43, "Level Bonus 4")]
	[InlineData(44, "Level 41")]
	public void LeaderboardHeaderNamesBonusLevels(int level, string header)
	{
		Boot("leaderboards");
		var w = Object.FindObjectOfType<UILeaderboardWindow>();
		// Indexes 40 to 43 are named Bonus 1 to 4, and 44 goes back to Level 41.
		w.currentLevel = level;
		w.UpdateBoard();
		Assert.Equal(header, Text(W + "header"));
	}

	[Theory]
	[InlineData(75, "01:15")]
	[InlineData(5, "00:05")]
	[InlineData(6000, "100:00")]
	public void LeaderboardTimeIsMinutesAndSeconds(int time, string text)
	{
		Assert.Equal(text, UILeaderboardWindow.FormatTime(time));
	}

	[Fact]
	public void StoreOffersTheSaleAndGivesTheButtonsBackWhenUnpaid()
	{
		Boot("map_ce");
		// Entering the store from the map shows the sale layout and logs its sale events.
		Example.Host.Load("appsell");
		Assert.Equal("Full version: $4.99", Text(S + "normal_price"));
		Assert.Equal("Buy now for $2.99", Text(S + "buy/label"));
		Assert.Matches("^2[34]:", Text(S + "countdown"));
		Assert.Null(Go("appsell/store/regular"));
		Assert.Contains("facebook StoreOpenedSale", log);
		Assert.Contains("adjust YOUR_SALE_EVENT_TOKEN", log);
		var buy = Get<Button>(S + "buy");
		Engine.Click(buy.gameObject);
		// The buy button stays disabled while a purchase is pending. An unpaid purchase fails on
		// the next frame, shows a message and enables the button again.
		Assert.False(buy.interactable);
		Engine.Step(1 / 60f);
		Assert.Equal("The purchase was not completed.", Text("appsell/message/text"));
		Assert.True(buy.interactable);
		Assert.Equal(0, PlayerPrefs.GetInt("full_version", 0));
		Run("click appsell/message/ok", "click " + S + "close");
		Assert.Equal("map_ce", Scene);
	}

	[Fact]
	public void StoreNotReadyShowsTheRegularLayoutAndLeavesAfterTheMessage()
	{
		Boot("appsell");
		// Booting straight into the store gives the regular layout and a not-available message.
		// Closing that message returns to the map.
		Assert.Contains("adjust YOUR_NORMAL_EVENT_TOKEN", log);
		Assert.NotNull(Go("appsell/store/regular"));
		Assert.Equal("The store is not available now. Please try again later.", Text("appsell/message/text"));
		Run("click appsell/message/ok", "wait 0.1");
		Assert.Equal("map_ce", Scene);
	}

	[Fact]
	public void PaidPurchaseUnlocksTheFullVersionAndReturnsToTheMap()
	{
		Boot("map_ce");
		Example.Host.Load("appsell");
		Store.PayNextPurchaseForTest();
		Run("click " + S + "buy");
		Assert.Equal("Thank you! The full version is unlocked.", Text("appsell/message/text"));
		Assert.Equal(1, PlayerPrefs.GetInt("full_version", 0));
		string[] paid = null;
		// Restore reports the discounted product, which shows the sale button bought that product.
		Store.Restore(x => paid = x);
		Run("click appsell/message/ok", "wait 0.1");
		Assert.Equal(new[] { "full_version_discounted" }, paid);
		Assert.Equal("map_ce", Scene);
	}

	[Fact]
	public void StoreFallsBackToRegularWhenTheSaleEndsAndClosesToTheStoredScene()
	{
		Boot("map_ce");
		PlayerPrefs.SetString("level_after_appsell", "level3");
		Example.Host.Load("appsell");
		// A zero start time ends the sale while the store is open, switching it to regular
		// pricing.
		PlayerPrefs.SetInt("sale_start_time", 0);
		Run("wait 0.1");
		Assert.Null(Go("appsell/store/sale"));
		Assert.Equal("Buy for $4.99", Text("appsell/store/regular/buy/label"));
		Run("click appsell/store/regular/close");
		// Closing goes to the scene saved before the upsell and deletes that key.
		Assert.Equal("level3", Scene);
		Assert.False(PlayerPrefs.HasKey("level_after_appsell"));
	}

	[Fact]
	public void CastleItemsPreviewOnHoverAndAreBoughtWithStars()
	{
		// Level stars add up to 5: enough for the 3-star tower but not the garden.
		Boot("castle", p => { p.storage["level_0_best_stars"] = 3; p.storage["level_1_best_stars"] = 2; });
		Assert.Equal("3", Text(U + "tower/price"));
		Assert.True(Get<Button>(U + "tower").interactable);
		Assert.False(Get<Button>(U + "garden").interactable);
		Run("enter " + U + "garden", "wait 0.6");
		// Hovering previews the item sprite at half alpha after its 0.6 s fade.
		Assert.Equal(0.5f, Get<SpriteRenderer>("castle/garden_art/garden_sprite").color.a);
		Assert.Equal("Garden", Text(U + "hint/header"));
		Run("exit " + U + "garden", "wait 0.6");
		Assert.Equal(0f, Get<SpriteRenderer>("castle/garden_art/garden_sprite").color.a);
		Assert.Null(Go(U + "hint"));
		Run("click " + U + "tower");
		Assert.Equal("Tower", Text(U + "prompt/text"));
		Assert.Equal("3", Text(U + "prompt/price"));
		Run("click " + U + "prompt/ok", "wait 0.6");
		Assert.Null(Go(U + "tower"));
		Assert.Equal(1f, Get<SpriteRenderer>("castle/tower_art/tower_sprite").color.a);
		Assert.Equal(0f, Get<SpriteRenderer>("castle/tower_art/_shadow").color.a);
		Assert.True(Profile.GetStorageObject<bool>("castle_tower"));
		// Buying records the item flag and adds its price to castle_stars_spent.
		Assert.Equal(3, Profile.GetStorageInt("castle_stars_spent"));
		Assert.Contains("event PlayFXCmd", log);
	}

	[Theory]
	[InlineData(2, false, false)]
	[InlineData(5, true, false)]
	[InlineData(3, false, true)]
	public void CastleRefusesShortOrRepeatedPurchases(int stars, bool bought, bool sold)
	{
		Boot("castle", p => { p.storage["level_0_best_stars"] = stars; p.storage["castle_tower"] = bought; });
		// TryBuy fails when stars fall short or the item is already owned. Rest is the stars minus
		// the amount spent: 3 - 3 = 0 in the sold case.
		Assert.Equal(sold, CastleController.instance.TryBuy("tower", 3));
		Assert.Equal(sold ? 3 : 0, Profile.GetStorageInt("castle_stars_spent"));
		Assert.Equal(stars - (sold ? 3 : 0), CastleController.instance.Rest);
	}

	[Fact]
	public void CastleShowsBoughtItemsAndEnablesOnlyWhatTheRestCovers()
	{
		// Seventeen levels at 3 stars plus one at 1 make 52 stars.
		Boot("castle", p => { for (int i = 0; i < 17; i++) p.storage["level_" + i + "_best_stars"] = 3; p.storage["level_17_best_stars"] = 1; });
		Assert.True(Get<Button>(U + "tower").interactable);
		Run("click " + U + "garden", "click " + U + "prompt/cancel");
		Assert.Equal(52, CastleController.instance.Rest);
		Run("click " + U + "garden", "click " + U + "prompt/ok");
		// Buying the garden leaves less than the tower's 3 stars, so the garden here costs more
		// than 49.
		Assert.False(Get<Button>(U + "tower").interactable);
		Example.Host.Load("castle");
		Assert.Null(Go(U + "garden"));
		Assert.Equal(1f, Get<SpriteRenderer>("castle/garden_art/garden_sprite").color.a);
		Assert.Equal(0f, Get<SpriteRenderer>("castle/garden_art/_shadow").color.a);
	}
}
