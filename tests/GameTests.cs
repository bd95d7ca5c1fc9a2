using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// The engine stand-in, the settings and the console are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	static readonly string servers = Servers.Start("0").Urls.First();

	// The start command, run here with these settings; returns what it printed. Nothing listens on port 1.
	static string Run(string job, string arg = null, string prefs = "", string location = null, string proxy = "http://127.0.0.1:1") {
		File.WriteAllText("PlayerPrefs.txt", prefs);
		Environment.SetEnvironmentVariable("LOCATION", location);
		HttpClient.DefaultProxy = new WebProxy(proxy);
		var output = new StringWriter();
		Console.SetOut(output);
		Console.SetError(output);
		Example.Main(new[] { job, arg });
		return output.ToString();
	}

	[Theory]
	[InlineData("Level02_03", "Level02_03", 1)]
	[InlineData("1", "Level02_03", 1)]
	[InlineData("Level01", "Level01", 0)]
	public void LoadingHoldsAt90ThenActivates(string scene, string name, int ads) {
		var output = Run("load", scene);
		// The last percentage printed must be 90 %, immediately before the active-scene line.
		Assert.Matches("\n90 %\\s+Active scene: " + name + "\\s*$", output);
		Assert.Equal(ads, Regex.Matches(output, "Ad shown").Count);
	}

	[Theory]
	[InlineData("LeftLeg", true)]
	[InlineData("RightLeg", false)]
	public void ZombieReachesThePlayerWithItsLeftLeg(string tag, bool reached) =>
		Assert.Contains("Zombie reached the player: " + reached, Run("zombie", tag));

	[Fact]
	public void SubscribesWithTheCountryStoredBeforeAndStoresTheOneFound() {
		// 48.85,2.35 falls inside France's box, so the lookup finds FR, while the subscribed line
		// must carry the JP that was stored before.
		Assert.Matches("Status: \\w+ FR", Run("score", null, "PlayerGPS=p@mail.example\nCountry=JP", "48.85,2.35", servers));
		Assert.Equal("Melvovel\tp@mail.example\tJP", File.ReadLines("subscribers.txt").Last());
		Assert.Contains("Country=FR", File.ReadAllText("PlayerPrefs.txt"));
	}

	[Fact]
	public void WithoutEmailNorCountryFoundNothingIsKept() {
		File.Delete("subscribers.txt");
		// 0,-30 lies in neither country box and no PlayerGPS is stored, so the test expects no
		// subscriber file and Country still JP.
		Assert.Contains("Success", Run("score", null, "Country=JP", "0,-30", servers));
		Assert.False(File.Exists("subscribers.txt"));
		Assert.Equal("Country=JP", File.ReadAllText("PlayerPrefs.txt"));
	}

	[Fact]
	public void WithoutServerLoadingErrorIsLogged() => Assert.Contains("Loading Error", Run("score", null, "PlayerGPS=p@mail.example"));
}
