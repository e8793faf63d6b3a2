using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using GartaLin.Classes;
using GartaLin.Services;
using IniParser.Model;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the example host on a fresh PlayerPrefs file (profile singleton reset), keeps what the engine
/// records, and drives it as the host does.
/// </summary>
public abstract class GameFixture : System.IDisposable
{
	protected readonly List<string> log = new List<string>();
	string prefs;

	protected GameFixture()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Recorded += log.Add;
	}

	public void Dispose()
	{
		Engine.Recorded -= log.Add;
		TranslationsDataBase.lang = "en";
		if (prefs != null) File.Delete(prefs);
		Assert.DoesNotContain(log, x => x.StartsWith("error ") && x.Contains("Exception"));
	}

	/// <summary>Boots on scene (none when null); seed fills the profile (and PlayerPrefs) beforehand.</summary>
	protected void Boot(string scene, System.Action<UserProfile> seed = null)
	{
		prefs = Path.GetTempFileName();
		UserProfileManager.instance = null;
		if (seed != null)
		{
			Engine.Reset(prefs);
			seed(Profile);
			UserProfileManager.instance.Save();
		}
		Host.Boot(prefs, scene);
	}

	/// <summary>Loads level n with the given level settings (key, value pairs) in place of its own.</summary>
	protected static void LoadLevel(int n, params string[] settings)
	{
		var keys = new KeyDataCollection();
		for (int i = 0; i < settings.Length; i += 2) keys.AddKey(settings[i], settings[i + 1]);
		var service = Resolve<LevelSettingsService>();
		Catch<LevelSettingsServiceLoadedEvent>(_ => service.levelConfig = new IniSectionAccessor(keys));
		Host.Load("level" + n);
	}

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines) Assert.Null(Host.Run(line));
	}

	protected static List<T> Catch<T>(System.Action<T> action = null)
	{
		var list = new List<T>();
		System.ObservableExtensions.Subscribe(uFrameKernel.EventAggregator.GetEvent<T>(), x => { list.Add(x); action?.Invoke(x); });
		return list;
	}

	protected static void Publish(object evt) => uFrameKernel.Instance.Publish(evt);
	protected static T Resolve<T>() where T : class => uFrameKernel.Container.Resolve<T>();
	protected static GameObject Go(string path) => GameObject.Find(path);
	protected static T Get<T>(string path) => Go(path).GetComponent<T>();
	protected static string Text(string path) => Get<Text>(path).text;
	protected static string Scene => SceneManager.GetActiveScene().name;
	protected static UserProfile Profile => UserProfileManager.GetInstance().GetCurrentProfile(true);
	protected int Count(string line) => log.Count(x => x == line);
}
