/*
 * Boots the host on a scene, drives it with text commands through Run and checks scene objects,
 * their components and the engine's recorded log. Objects are found by scene path through Go, Get
 * and Text, so Go gives null for a missing object while Get on one fails. Static inputs such as
 * the language or the screen size are set before Boot or between commands. GameFixture's Dispose
 * resets the language and fails the test on any recorded error line that names an exception.
 */
using GartaLin.Classes;
using GartaLin.Components;
using GartaLin.Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CommonTests : GameFixture
{
	const string M = "level0/ui/misc/";

	[Fact]
	public void HintFadesInAfterItsDelayAndHidesOnExit()
	{
		Boot("map_ce");
		// After 0.4 s the hint already exists with its text but is still transparent, and by 0.9 s
		// it is fully shown; leaving the object removes the hint outright instead of fading it.
		Run("enter misc/hintable", "wait 0.4");
		var hint = Get<CanvasGroup>("misc/hintable/hint");
		Assert.Equal(0f, hint.alpha);
		Assert.Equal("Achievement", Text("misc/hintable/hint/text"));
		Run("wait 0.5");
		Assert.Equal(1f, hint.alpha);
		Run("exit misc/hintable");
		Assert.Null(Go("misc/hintable/hint"));
	}

	[Fact]
	public void DialogueTooltipShowsItsIconAndTranslatedText()
	{
		Boot("map_ce");
		Run("click misc/tooltip_show");
		Assert.Equal("Icons/SimpleResources/wood", Get<Image>("misc/tooltip/icon/Image").sprite.name);
		Assert.Equal("Clear the road and gather wood.", Text("misc/tooltip/back/Text"));
	}

	[Theory]
	[InlineData("en", "Achievement")]
	[InlineData("de", "ui.map.achievement")]
	public void LabelsAreTranslatedAndTheFlagFollowsTheLanguage(string lang, string label)
	{
		// The language is static, so it is set before Boot to have the scene built in it. The de
		// case expects the raw key, so a label with no text in that language shows its key.
		TranslationsDataBase.lang = lang;
		Boot("map_ce");
		Assert.Equal(label, Text("misc/label"));
		Assert.Equal(lang, Get<Image>("misc/language").sprite.name);
	}

	[Theory]
	[InlineData("ui.map.comics", "Comic")]
	[InlineData("no.such.key", "no.such.key")]
	[InlineData("", "")]
	[InlineData(null, null)]
	public void TranslationFallsBackToTheKey(string key, string text)
	{
		Assert.Equal(text, TR._(key));
	}

	[Theory]
	[InlineData("en", "picture_ce 64x32", "logo 128x64")]
	[InlineData("de", "ui/picture 1x1", "ui/logo 1x1")]
	public void PicturesAndLogoLoadFromTheLanguagesFiles(string lang, string picture, string logo)
	{
		TranslationsDataBase.lang = lang;
		Boot("map_ce");
		// Each expected string is the sprite name, a space, then the texture size; in German both
		// images are expected as 1x1 textures named by their ui/ path.
		foreach (var (path, sprite) in new[] { ("misc/picture", picture), ("misc/logo", logo) })
		{
			Sprite s = Get<Image>(path).sprite;
			Assert.Equal(sprite, s.name + " " + s.texture.width + "x" + s.texture.height);
		}
	}

	[Fact]
	public void GameLinkOpensItsAddressAndShowsItsTexture()
	{
		Boot("map_ce");
		Assert.Equal(120, Get<Image>("misc/game_link").sprite.texture.width);
		Run("click misc/game_link");
		Assert.Contains("url https://example.com/games", log);
	}

	[Fact]
	public void ScreenEffectsFollowPointerTimeScreenAndClicks()
	{
		Boot("level0");
		Run("mouse 1280 720", "wait 5.1");
		Assert.InRange(Get<RectTransform>(M + "parallax").offsetMin.x, -20f, -19.9f);
		// The expected alpha maps the sine's range of -1..1 onto 0..1 and is compared to four
		// decimal places.
		Assert.Equal(Mathf.Sin(Time.realtimeSinceStartup + 1) / 2 + 0.5f, Get<Image>(M + "blink").color.a, 4);
		Assert.True(Get<Animator>(M + "animal").GetBool("play"));
		Assert.Equal(1.777f, Get<AspectRatioFitter>(M + "aspect").aspectRatio);
		Run("click " + M + "flash");
		var flash = Get<UIImageFlash>(M + "flash");
		Assert.True(flash.IsFlashing() && flash.material.GetFloat("_Flash") > 0);
		Run("wait 1");
		Assert.False(flash.IsFlashing());
		Assert.Equal(0f, flash.material.GetFloat("_Flash"));
		Run("click " + M + "clip_off");
		Assert.NotNull(Go(M + "clip/disabled"));
		Assert.Null(Go(M + "clip/enabled"));
		Run("up " + M + "sound_slider");
		Assert.Contains("sound Sounds/assign", log);
		var tree = Get<Tree>("level0/world/tree");
		Assert.False(tree.enabled);
		Assert.Same(tree.gameObject, Get<ProxyCollider>("level0/world/tree/collider").parent);
	}

	[Theory]
	[InlineData(2560, 1080, 1.777f)]
	[InlineData(1000, 1000, 1.25f)]
	[InlineData(1024, 768, 4 / 3f)]
	public void AspectRatioIsHeldWithinItsRange(int width, int height, float ratio)
	{
		Boot("map_ce");
		Screen.width = width;
		Screen.height = height;
		// The expected ratios stay within 1.25..1.777: 2560x1080 is about 2.37 and is cut to
		// 1.777, 1000x1000 is 1.0 and is raised to 1.25, and 1024x768 is 1.333 and is kept. The
		// short wait gives the fitter a frame to read the new size.
		Run("wait 0.02");
		Assert.Equal(ratio, Get<AspectRatioFitter>("misc/aspect").aspectRatio);
	}

	[Theory]
	[InlineData("globalsettings", "global", "spell.speed.time", 15)]
	[InlineData("globalsettings", "global", "no.such.key", -1)]
	[InlineData("globalsettings", "no_section", "spell.speed.time", -1)]
	[InlineData("no_table", "global", "spell.speed.time", -1)]
	[InlineData("levelsettings", "level_2", "storm_service_type", -1)]
	public void ConfigGivesTheDefaultForWhatIsMissing(string table, string section, string key, int value)
	{
		// A missing table, section or key each gives the -1 passed to GetInt, and the level_2 case
		// expects that default too.
		Assert.Equal(value, ConfigDatabase.GetProjectInstance().GetSection(table, section).GetInt(key, -1));
	}

	[Fact]
	public void ProfileStorageSurvivesAReload()
	{
		// The seed writes and saves the profile before the host boots with no scene, so the reads
		// below come from the reloaded profile; the values cover int, bool, float and a string
		// containing a colon.
		Boot(null, p => { p.storage["i"] = 5; p.storage["b"] = true; p.storage["f"] = 0.5f; p.storage["s"] = "a:b"; p.SetSpellUsed(eSpellType.SPEED); });
		UserProfile profile = Profile;
		Assert.Equal("Player", profile.name);
		Assert.Equal(new object[] { 5, true, 0.5f, "a:b" }, new[] { profile.storage["i"], profile.storage["b"], profile.storage["f"], profile.storage["s"] });
		Assert.True(profile.GetStorageObject<bool>("spell_used_speed"));
		Assert.False(profile.IsAllSpellsUsed());
	}
}
