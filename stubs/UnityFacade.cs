// Stand-in for the native platform bridge package: quits the app.
using UnityEngine;

public class UnityFacade {
	static UnityFacade shared = new UnityFacade();

	public static UnityFacade instance() {
		return shared;
	}

	public void quit() {
		Application.Quit();
	}
}
