using UnityEngine;
using IronPython.Hosting;
using Microsoft.Scripting.Hosting;

// Runs the Python class named className (a TextAsset in Resources): one instance, built with
// this behaviour, whose update() is called every frame.
public class PyBehaviour : MonoBehaviour {
	public string className;

	private static ScriptEngine engine;
	private object instance;

	void Start() {
		if (engine == null) {
			engine = Python.CreateEngine();
			engine.Runtime.LoadAssembly(typeof(Craft).Assembly);
			engine.Runtime.LoadAssembly(typeof(Vector3).Assembly);
		}
		ScriptScope scope = engine.CreateScope();
		engine.Execute((Resources.Load(className) as TextAsset).text, scope);
		instance = engine.Operations.Invoke(scope.GetVariable(className), this);
	}

	void Update() {
		engine.Operations.InvokeMember(instance, "update");
	}
}
