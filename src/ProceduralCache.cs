using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Generated textures kept as files, so a sky is built only once.
/// </summary>
public class ProceduralCache {
	static ProceduralCache shared;

	public static ProceduralCache instance() {
		if (shared == null) shared = new ProceduralCache();
		return shared;
	}

	// Names from the root down, each with its sibling index so unnamed siblings differ; '.' and
	// '-' only ever separate, as names keep letters, digits and '_'.
	public static string buildName(GameObject go) {
		string name = "";
		for (Transform t = go.transform; t != null; t = t.parent) {
			string level = Regex.Replace(t.name, "[^A-Za-z0-9_]", "_") + "." + siblingIndex(t);
			name = name.Length == 0 ? level : level + "-" + name;
		}
		return name;
	}

	// Unity 4 lists no roots, so a root counts as 0.
	static int siblingIndex(Transform t) {
		int i = 0;
		if (t.parent != null) {
			foreach (Transform sibling in t.parent) {
				if (sibling == t) break;
				i++;
			}
		}
		return i;
	}

	// Read at each call, as the temporary cache path may change.
	static string folder() {
		return Path.Combine(Application.temporaryCachePath, "procedural");
	}

	public bool check(string name) {
		return File.Exists(Path.Combine(folder(), name));
	}

	public byte[] load(string name) {
		return File.ReadAllBytes(Path.Combine(folder(), name));
	}

	public void cache(string name, byte[] bytes) {
		Directory.CreateDirectory(folder());
		File.WriteAllBytes(Path.Combine(folder(), name), bytes);
	}
}
