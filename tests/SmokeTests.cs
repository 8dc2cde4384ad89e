using Xunit;
public class SmokeTests
{
	[Fact]
	public void Starts()
	{
		Play.Start("Startup");
		UnityEngine.Host.Frame(30);
		Assert.True(Play.Printed("[scene] ModeSelection"));
	}
}
