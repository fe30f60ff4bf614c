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
}
