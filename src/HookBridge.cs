/*
 * Stateless static entry points; PluginController calls Share once when it starts.
 */
using UnityEngine;

public class HookBridge {

	public HookBridge() {}

	public static void ReturnString () {
	}

	public static void Share () {
	}

}
