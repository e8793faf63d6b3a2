/*
 * Builds and shows score boards for one level or for the whole game. Real profiles from
 * UserProfileManager are mixed with five translated rival entries, whose times and scores come
 * from the "levelbalance" gold times. Each board is sorted by score, and the top five rows are
 * written into the UI columns. The window cycles through the overall board (-1) and level indices
 * 0 to 54.
 */
using System.Collections.Generic;
using System.Linq;
using GartaLin.Classes;
using GartaLin.Services;
using UnityEngine;
using UnityEngine.UI;

namespace GartaLin.Components
{
	public class UILeaderboardWindow : MonoBehaviour
	{
		/// <summary>
		/// -1 selects the overall board, which Awake shows first by default.
		/// </summary>
		public int currentLevel = -1;

		public Text[] profileColumn;

		public Text[] timeColumn;

		public Text[] scoreColumn;

		public Text boardHeader;

		public GameObject timeColumnFull;

		/// <summary>
		/// Sums the scores of levels 0 to 59.
		/// </summary>
		public static int GetOverallScore(UserProfile profile)
		{
			int score = 0;
			for (int i = 0; i < 60; i++)
			{
				score += profile.GetScore(i);
			}
			return score;
		}

		public static int GetScore(UserProfile profile, int level)
		{
			return profile.GetScore(level);
		}

		public static int GetBestTime(UserProfile profile, int level)
		{
			return profile.GetTime(level);
		}

		/// <summary>
		/// Pads both parts to two digits: 125 gives "02:05". Minutes above 99 keep all their
		/// digits.
		/// </summary>
		public static string FormatTime(int time)
		{
			string minutes = (time / 60).ToString();
			string seconds = (time % 60).ToString();
			while (minutes.Length < 2)
			{
				minutes = "0" + minutes;
			}
			while (seconds.Length < 2)
			{
				seconds = "0" + seconds;
			}
			return string.Format("{0}:{1}", minutes, seconds);
		}

		public static UILeaderboardWindow.sScoreRecord GetScoreRecord(UserProfile profile, int level)
		{
			return new UILeaderboardWindow.sScoreRecord
			{
				profile = profile.name,
				score = profile.GetScore(level),
				time = profile.GetTime(level),
				current = (profile == UserProfileManager.GetInstance().GetCurrentProfile(true))
			};
		}

		public static UILeaderboardWindow.sScoreRecord GetScoreRecord(UserProfile profile)
		{
			return new UILeaderboardWindow.sScoreRecord
			{
				profile = profile.name,
				score = UILeaderboardWindow.GetOverallScore(profile),
				time = -1,
				current = (profile == UserProfileManager.GetInstance().GetCurrentProfile(true))
			};
		}

		public static float PredictLevelTime(int cleverness, int goldTime, int leftTime)
		{
			switch (cleverness)
			{
			case 0:
				return (leftTime + 10f) * 1.5f;
			case 1:
				return (leftTime + 5f) * 1.5f;
			case 2:
				return leftTime * 1.5f;
			case 3:
				return leftTime * 0.9f * 1.5f;
			case 4:
				return leftTime;
			default:
				return leftTime;
			}
		}

		public static UILeaderboardWindow.sScoreRecord[] GetScoreBoard(int level)
		{
			List<UILeaderboardWindow.sScoreRecord> list = new List<UILeaderboardWindow.sScoreRecord>();
			foreach (UserProfile profile in UserProfileManager.GetInstance().profiles)
			{
				list.Add(UILeaderboardWindow.GetScoreRecord(profile, level));
			}
			// Rivals are placed around the gold time. With time 120 and gold time 90, the left
			// time is 30, and rivals 0 to 4 get times 80, 85, 90, 100 and 90 and scores 300, 262,
			// 225, 150 and 150.
			int timeLeftOnGold = UILeaderboardWindow.GetTimeLeftOnGold(level);
			int timeOnGold = UILeaderboardWindow.GetTimeOnGold(level);
			list.Add(new UILeaderboardWindow.sScoreRecord
			{
				profile = TR._("ui.leaderboard.fakeuser0"),
				time = timeOnGold - 10,
				score = (int)((timeLeftOnGold + 10) * 5 * 1.5f),
				current = false
			});
			list.Add(new UILeaderboardWindow.sScoreRecord
			{
				profile = TR._("ui.leaderboard.fakeuser1"),
				time = timeOnGold - 5,
				score = (int)((timeLeftOnGold + 5) * 5 * 1.5f),
				current = false
			});
			list.Add(new UILeaderboardWindow.sScoreRecord
			{
				profile = TR._("ui.leaderboard.fakeuser2"),
				time = timeOnGold,
				score = (int)((timeLeftOnGold + 0) * 5 * 1.5f),
				current = false
			});
			list.Add(new UILeaderboardWindow.sScoreRecord
			{
				profile = TR._("ui.leaderboard.fakeuser3"),
				time = timeOnGold + 10,
				score = (int)((timeLeftOnGold - 10) * 5 * 1.5f),
				current = false
			});
			list.Add(new UILeaderboardWindow.sScoreRecord
			{
				profile = TR._("ui.leaderboard.fakeuser4"),
				time = timeOnGold,
				score = (timeLeftOnGold + 0) * 5,
				current = false
			});
			// OrderByDescending is stable, so tied entries keep insertion order and real profiles
			// come before rivals.
			return list.OrderByDescending(x => x.score).ToArray();
		}

		public static UILeaderboardWindow.sScoreRecord[] GetScoreBoard()
		{
			List<UILeaderboardWindow.sScoreRecord> list = new List<UILeaderboardWindow.sScoreRecord>();
			foreach (UserProfile profile in UserProfileManager.GetInstance().profiles)
			{
				list.Add(UILeaderboardWindow.GetScoreRecord(profile));
			}
			// Summed over levels 0 to 59. With a total of 1000, rivals score 11625, 9562, 7500,
			// 3375 and 5000.
			int timeLeftOnGold = UILeaderboardWindow.GetTimeLeftOnGold();
			// Spreads the overall rivals by levelCount times 10 or 5 seconds in total, across the
			// whole game.
			int levelCount = 55;
			list.Add(new UILeaderboardWindow.sScoreRecord
			{
				profile = TR._("ui.leaderboard.fakeuser0"),
				time = -1,
				score = (int)((timeLeftOnGold + levelCount * 10) * 5f * 1.5f),
				current = false
			});
			list.Add(new UILeaderboardWindow.sScoreRecord
			{
				profile = TR._("ui.leaderboard.fakeuser1"),
				time = -1,
				score = (int)((timeLeftOnGold + levelCount * 5) * 5f * 1.5f),
				current = false
			});
			list.Add(new UILeaderboardWindow.sScoreRecord
			{
				profile = TR._("ui.leaderboard.fakeuser2"),
				time = -1,
				score = (int)(timeLeftOnGold * 5 * 1.5f),
				current = false
			});
			list.Add(new UILeaderboardWindow.sScoreRecord
			{
				profile = TR._("ui.leaderboard.fakeuser3"),
				time = -1,
				score = (int)((timeLeftOnGold - levelCount * 10) * 5f * 1.5f),
				current = false
			});
			list.Add(new UILeaderboardWindow.sScoreRecord
			{
				profile = TR._("ui.leaderboard.fakeuser4"),
				time = -1,
				score = timeLeftOnGold * 5,
				current = false
			});
			return list.OrderByDescending(x => x.score).ToArray();
		}

		/// <summary>
		/// Missing keys read as 0. Looks up section "level_N", keys "time" and "goldtime".
		/// </summary>
		public static int GetTimeLeftOnGold(int level)
		{
			IniDataAcessor table = ConfigDatabase.GetProjectInstance().GetTable("levelbalance");
			int time = table.GetInt(string.Format("level_{0}", level), "time", 0);
			int goldTime = table.GetInt(string.Format("level_{0}", level), "goldtime", 0);
			return time - goldTime;
		}

		public static int GetTimeOnGold(int level)
		{
			IniDataAcessor table = ConfigDatabase.GetProjectInstance().GetTable("levelbalance");
			return table.GetInt(string.Format("level_{0}", level), "goldtime", 0);
		}

		public static int GetTimeLeftOnGold()
		{
			IniDataAcessor table = ConfigDatabase.GetProjectInstance().GetTable("levelbalance");
			int timeLeft = 0;
			for (int i = 0; i < 60; i++)
			{
				int time = table.GetInt(string.Format("level_{0}", i), "time", 0);
				int goldTime = table.GetInt(string.Format("level_{0}", i), "goldtime", 0);
				timeLeft += time - goldTime;
			}
			return timeLeft;
		}

		public void Map()
		{
			PreloaderService.instance.LoadScene(UIGlobalMapWindow.GetMapScene(), true);
		}

		public void FillTable(UILeaderboardWindow.sScoreRecord[] records)
		{
			// Always writes five rows. The boards always include five rivals, so records has at
			// least five entries, and each column array needs five Text fields.
			for (int i = 0; i < 5; i++)
			{
				this.profileColumn[i].text = records[i].profile;
				this.profileColumn[i].fontStyle = (records[i].current ? FontStyle.Italic : FontStyle.Normal);
				this.timeColumn[i].text = UILeaderboardWindow.FormatTime(records[i].time);
				this.timeColumn[i].fontStyle = (records[i].current ? FontStyle.Italic : FontStyle.Normal);
				// "N0" adds group separators for the current culture and no decimals.
				this.scoreColumn[i].text = records[i].score.ToString("N0");
				this.scoreColumn[i].fontStyle = (records[i].current ? FontStyle.Italic : FontStyle.Normal);
			}
		}

		public void NextLevel()
		{
			// Wraps 54 forward to the overall board (-1).
			this.currentLevel++;
			if (this.currentLevel > 54)
			{
				this.currentLevel = -1;
			}
			this.UpdateBoard();
		}

		public void PreviousLevel()
		{
			this.currentLevel--;
			// Wraps -1 back to level index 54.
			if (this.currentLevel < -1)
			{
				this.currentLevel = 54;
			}
			this.UpdateBoard();
		}

		public void UpdateBoard()
		{
			if (this.currentLevel == -1)
			{
				this.timeColumnFull.gameObject.SetActive(false);
				this.boardHeader.text = string.Format(TR._("ui.leaderboard.overallheader"), this.currentLevel + 1);
				this.FillTable(UILeaderboardWindow.GetScoreBoard());
			}
			else
			{
				string text = (this.currentLevel + 1).ToString();
				// Header labels: indices 40 to 43 are bonus 1 to 4, 54 is bonus 5, 44 to 53 show
				// 41 to 50, and anything below 40 shows index + 1. For example, index 44 shows
				// "41".
				if (this.currentLevel >= 40 && this.currentLevel < 44)
				{
					text = TR._("ui.bonuslevel.header") + (this.currentLevel - 39).ToString();
				}
				else if (this.currentLevel == 54)
				{
					text = TR._("ui.bonuslevel.header") + 5;
				}
				else if (this.currentLevel >= 44)
				{
					text = (this.currentLevel - 4 + 1).ToString();
				}
				this.timeColumnFull.gameObject.SetActive(true);
				this.boardHeader.text = string.Format(TR._("ui.leaderboard.levelheader"), text);
				this.FillTable(UILeaderboardWindow.GetScoreBoard(this.currentLevel));
			}
		}

		public void Awake()
		{
			this.UpdateBoard();
		}

		public struct sScoreRecord
		{
			public string profile;

			public int time;

			public int score;

			public bool current;
		}
	}
}
