// Stand-in of the Unity engine: text, font and sound assets; nothing is played.
namespace UnityEngine {
	public class TextAsset : Object {
		public string text { get; private set; }

		// Unity loads these from files; the host makes them from the file's text.
		public TextAsset(string text) { this.text = text; }
	}

	public class Font : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }

		public void Play() { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}
}
