// Plain stand-in of the game's scores server and of the geocoding service, not the real ones: an HTTP
// proxy on 127.0.0.1:PORT that answers both hosts' paths itself (http_proxy points the game's WWW at it).
public static class Servers {
	static readonly (string code, string name, float south, float north, float west, float east)[] countries = {
		("FR", "France", 41.3f, 51.1f, -5.2f, 9.6f),
		("JP", "Japan", 24f, 45.6f, 122.9f, 145.9f),
	};

	public static void Main(string[] args) => Start(args[0]).WaitForShutdown();

	public static WebApplication Start(string port) {
		var app = WebApplication.Create();
		app.MapGet("/xee/subscribe.php", Subscribe);
		app.MapGet("/maps/api/geocode/xml", (string latlng) => Geocode(latlng.Split(',').Select(float.Parse).ToArray()));
		app.Urls.Add("http://127.0.0.1:" + port);
		app.Start();
		return app;
	}

	static string Subscribe(string name, string email, string city) {
		if (email != null) {
			File.AppendAllLines("subscribers.txt", new[] { $"{name}\t{email}\t{city}" });
			Console.WriteLine($"Kept: {name} {email} {city}");
		}
		return "OK";
	}

	static string Geocode(float[] latlng) {
		var (code, name, _, _, _, _) = countries.FirstOrDefault(country => latlng[0] >= country.south &&
			latlng[0] <= country.north && latlng[1] >= country.west && latlng[1] <= country.east);
		return code == null ? "<GeocodeResponse><status>ZERO_RESULTS</status></GeocodeResponse>" :
			$"<GeocodeResponse><status>OK</status><result><address_component><long_name>{name}</long_name>" +
			$"<short_name>{code}</short_name><type>country</type></address_component></result></GeocodeResponse>";
	}
}
