// Stand-in of the Unity engine: renderers, materials, shaders and lights; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		static Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		// There are no real shaders: any name gives the one shader of that name.
		public static Shader Find(string name) {
			if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		// The Renderer this material was instanced for, if any.
		internal Renderer owner;

		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source) {
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		// Unset properties read as zero (there is no shader to give defaults).
		public Color GetColor(string propertyName) { colors.TryGetValue(propertyName, out Color c); return c; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public Texture GetTexture(string propertyName) { textures.TryGetValue(propertyName, out Texture t); return t; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		// As Unity, the first get gives this renderer its own copy of a material it shares.
		public Material material {
			get {
				Material m = sharedMaterial;
				if (m != null && m.owner != this) {
					sharedMaterial = m = new Material(m) { name = m.name + " (Instance)", owner = this };
				}
				return m;
			}
			set {
				sharedMaterial = value;
				if (value != null) value.owner = this;
			}
		}

		// The world box around the mesh's bounds, else an empty box at the object's position.
		public Bounds bounds {
			get {
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				if (mesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = mesh.bounds;
				Bounds world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				for (int i = 1; i < 8; i++) {
					Vector3 e = local.extents;
					world.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				}
				return world;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer {
		Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour {
		public LightType type { get; set; } = LightType.Point;
		public int cullingMask { get; set; } = -1;
		public float range { get; set; } = 10f;
	}

	public static class RenderSettings {
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public class ParticleSystem : Component { }
}
