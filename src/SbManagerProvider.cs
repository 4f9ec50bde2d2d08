using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out one instance of each manager component. All managers live on one object that is kept
/// across scene loads, so their state outlives the scene that asked for them first.
/// </summary>
public static class SbManagerProvider {

	private static GameObject managerObject;
	private static Dictionary<Type, Component> managers = new Dictionary<Type, Component>();

	public static T Get<T>() where T : Component {
		Component manager;
		// A destroyed manager compares equal to null, so it is made again.
		if (!managers.TryGetValue(typeof(T), out manager) || manager == null) {
			if (managerObject == null) {
				managerObject = new GameObject("SbManagers");
				UnityEngine.Object.DontDestroyOnLoad(managerObject);
			}
			manager = managerObject.AddComponent<T>();
			managers[typeof(T)] = manager;
		}
		return (T)manager;
	}
}
