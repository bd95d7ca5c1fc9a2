// The start: builds the objects, hands them what a scene would, and runs frames.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example {
	public static void Main(string[] args) {
		var gameObject = new GameObject();
		if (args[0] == "load") {
			gameObject.AddComponent<AdsManager>();
			var loading = gameObject.AddComponent<Loading>();
			loading.LoadingPercentage = gameObject.AddComponent<Text>();
			loading.LoadingFiller = gameObject.AddComponent<Image>();
			// An integer argument, such as "1", picks the build-index overload of LoadScene, and
			// other text, such as "Level01", picks the scene-name one.
			if (int.TryParse(args[1], out var index)) loading.LoadScene(index);
			else loading.LoadScene(args[1]);
			// Runs frames until Engine.Frame reports that no coroutine is left, and the loop's
			// iterator prints the percentage after each frame, the last one included.
			for (var loadingOn = true; loadingOn; Console.WriteLine(loading.LoadingPercentage.text)) loadingOn = Engine.Frame();
			Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
		} else if (args[0] == "zombie") {
			var enemy = gameObject.AddComponent<EnemyBase>();
			// The leg is parented to the enemy's object, so a search up the parent chain from the
			// leg reaches EnemyBase.
			var leg = new GameObject { tag = args[1], parent = gameObject };
			var boundary = new GameObject();
			boundary.AddComponent<ZombieBoundryTriggerController>();
			// Stands in for a physics contact: OnTriggerEnter runs by reflection with the leg's
			// collider.
			boundary.SendMessage("OnTriggerEnter", leg.AddComponent<Collider>());
			Console.WriteLine("Zombie reached the player: " + enemy.hasReachedPlayer);
		} else if (args[0] == "score") {
			var score = gameObject.AddComponent<WWWFormScore>();
			score.Status = gameObject.AddComponent<Text>();
			while (Engine.Frame()) { }
			Console.WriteLine("Status: " + score.Status.text);
		}
	}
}
