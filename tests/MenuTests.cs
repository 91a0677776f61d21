using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void M1_FirstStartSeedsPrefsAndStartMenuBringsInTheMenu()
	{
		if (World.Isolate(this)) return;
		Assert.Equal(1, PlayerPrefs.GetInt("RealFirstTime"));
		Assert.Equal(5, PlayerPrefs.GetInt("Version"));
		Assert.Equal(3, PlayerPrefs.GetInt("showCanAffordCount"));
		Assert.Equal(20, PlayerPrefs.GetInt("showIAPCount"));
		Assert.Contains(PowerupManager.Instance.GetUses(), new[] { 100, 250 });
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(i, PlayerPrefs.GetInt("ActiveMissionIndex" + (i + 1)));
		}
		Assert.Equal("Landing", World.Panel());
		World.Do("press UIScript_Menu StartMenu");
		World.Do("wait 3");
		Assert.Equal("Menu", World.Panel());
		Assert.Contains(Host.Output, l => l.StartsWith("[MoPub] requestInterstitalAd"));
	}
}
