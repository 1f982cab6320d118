/*
 * Persists tip progress and favourites as typed values over the first settings container, the one
 * every shown property uses. A missing key reads as a default: index 0, no favourites, and
 * DateTime.MinValue.
 */
using System;
using Windows.Storage;
using Tools;
using Tools.Model;
using TipsCommon.Data;

namespace Tips8.Models
{
	public class SettingsModel:ViewModelBase
	{
		public SettingsModel(ApplicationDataContainer settings, ApplicationDataContainer deviceSettings)
		{
			Settings = settings;
			DeviceSettings = deviceSettings;
		}

		protected ApplicationDataContainer DeviceSettings { get; set; }
		protected ApplicationDataContainer Settings { get; set; }

		public int GreatestTipIndex
		{
			get
			{
				// A missing key reads as 0, and that tip is treated as already revealed.
				return (IsGreatestTipIndexSet) ? (int)Settings.Values["GreatestTipIndex"] : 0;
			}
			set
			{
				Settings.Values["GreatestTipIndex"] = value;
			}
		}

		public bool IsGreatestTipIndexSet
		{
			get
			{
				return Settings.Values.ContainsKey("GreatestTipIndex");
			}
		}

		public int[] Favorites
		{
			get
			{
				if (Settings.Values.ContainsKey("Favorites"))
				{
					return (int[])Settings.Values["Favorites"];
				}
				return new int[] { };
			}
			set
			{
				// Storing an empty list deletes the key, and reading then yields a new empty
				// array.
				if (value.Length == 0)
				{
					Settings.Values.Remove("Favorites");
					return;
				}
				Settings.Values["Favorites"] = value;
			}
		}

		public DateTime LastTipTime
		{
			// The time is stored as the long from ToBinary and rebuilt with FromBinary.
			get { return (Settings.Values.ContainsKey("LastTipTime")) ? DateTime.FromBinary((long)Settings.Values["LastTipTime"]) : DateTime.MinValue; }
			set { Settings.Values["LastTipTime"] = value.ToBinary(); }
		}
	}
}
