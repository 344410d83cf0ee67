using UnityEngine;

/// <summary>
/// Calls HookBridge.Share once at startup, which has no effect.
/// </summary>
public class PluginController : MonoBehaviour {

	public GUIText texto;

	// Use this for initialization
	void Start () {
		HookBridge.Share();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
