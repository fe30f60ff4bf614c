using UnityEngine;
using Xunit;

public class BootTests
{
	// J1 start: the boot (the game's own baseManager) brings up the permission scene.
	[Fact]
	public void BootReachesPermission()
	{
		var host = Harness.Boot();
		Assert.Equal(new[] { "permission" }, host.Scenes());
		Assert.Equal("permission", host.Scene().name);
		Assert.StartsWith("scenes: permission\n", Harness.Show().Replace("\r", ""));
		// The game's boot asked the server stand-in (in this process, as the HTTP proxy) for its time.
		Assert.True(TimeManager.Instance.isSuccess);
	}

	// J1: the touch asks the ad plug-in for permission and replaces permission with intro.
	[Fact]
	public void TouchAsksPermissionAndGoesToIntro()
	{
		var host = Harness.Boot();
		Assert.Contains("[Ad] permission granted", Harness.Run("tap TouchScreen"));
		Assert.Equal(new[] { "intro" }, host.Scenes());
	}

	// J2: the logo fades to the game logo; after waitTime the ads and Twitter are set up, and when the
	// ad set-up reports back the free-charge buttons follow isUseBecomeAd() and main replaces intro.
	[Fact]
	public void IntroSetsUpAdsThenGoesToMain()
	{
		var host = Harness.Boot();
		Harness.Run("tap TouchScreen");
		var intro = host.Scene().GetComponent<introManager>();
		var free = Singleton<baseObj>.Instance.freeChargeBtns[0].gameObject;
		free.SetActive(false);
		Harness.Run("tap companyLogoEnd");
		Harness.Run("wait 1");
		Assert.False(intro.companyLogo.activeSelf);
		Assert.True(intro.gameLogo.activeSelf);
		Assert.Equal(new[] { "intro" }, host.Scenes());
		string log = Harness.Run("wait " + intro.waitTime);
		Assert.Contains("[Twitter] init", log);
		Assert.Contains("initAdComplete : True", log);
		Assert.True(free.activeSelf);
		Assert.Equal(new[] { "main" }, host.Scenes());
	}
}
