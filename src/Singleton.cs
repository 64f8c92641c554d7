/*
 * Keeps one shared instance per subclass type, set by the first Awake and cleared on application
 * quit.
 */
using UnityEngine;

public class Singleton <T> : MonoBehaviour where T : Singleton <T> {
	private static T instance;
	public static T I {
		get {
			return instance;
		}
	}
	
	public static T GetInstance() {
		return instance;
	}
	
	protected virtual void Init() {}

	void Awake() {
		// Later copies leave the stored instance unchanged and skip Init.
		if (instance == null) {
			instance = this as T;
			instance.Init(); // do anything you need
		}
	}
	void OnApplicationQuit() {
		instance = null;
	}
}
