using UnityEngine;
using System.Collections;

public class StarPanel : MonoBehaviour {
	
	private Texture2D tex;
	
	public bool flipX = false;
	public bool flipY = false;
	public bool flipZ = false;
	
	public int texSize = 1024;
	public float density = 0.0075f;
	
	public bool dirty = true;
	
	// Converts and X/Y spot on the panel to an actual vector on the sphere
	private Vector3 getNormal(float x, float y) {
		Vector3 v3 = Vector3.Slerp( new Vector3( -1,  1, 1), new Vector3(  1,  1, 1), x);
		Vector3 v4 = Vector3.Slerp( new Vector3( -1, -1, 1), new Vector3(  1, -1, 1), x);
		Vector3 v5 = Vector3.Slerp( v3, v4, y);
	    return transform.TransformDirection( v5 );
	}
	
	public void setFlip(bool x, bool y, bool z) {
		flipX = x;
		flipY = y;
		flipZ = z;
	}
	
	// Use this for initialization
	void Start () {
		StartCoroutine(generateTexture());
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private IEnumerator generateTexture() {
		string name = ProceduralCache.buildName(gameObject) + ".png";
		// RGB24 has no alpha. Stars show through the additive shader instead.
		tex = new Texture2D(texSize, texSize, TextureFormat.RGB24, true);
		if( ProceduralCache.instance().check(name) ) {
			// Cached version exists, should be faster
			tex.LoadImage( ProceduralCache.instance().load(name) );
		} else {
			// No cached version, generate it
			ColorSequence seq = new ColorSequence();
			seq.addColor(0.0f, Color.white);
			seq.addColor(0.33f, new Color(0f, 0.8352941f, 0.8352941f));
			seq.addColor(0.66f, new Color(1.0f, 0.8352941f, 0.8352941f));
			seq.addColor(1.0f, new Color(0.7f, 0.7f, 1.0f));
			
			// Texture / material setup; the one made before the cache check is released first
			Destroy(tex);
			tex = new Texture2D(texSize, texSize, TextureFormat.RGB24, true);
			
			
			// make clear space to splat our stars on
			Color[] clear = tex.GetPixels();
			// Every pixel starts black, so only the stars add light under additive blending.
			for (int i=0; i<clear.Length; i++) {
				clear[i] = Color.black;
			}
			tex.SetPixels( clear );
			
			// Splat/seed our stars
			int starTotal = (int)(texSize*texSize*density);
			float brightness = 1.0f;
			for (int i=0; i<starTotal; i++) {
				// Excludes the outermost row and column.
				int row = Random.Range(1, texSize-1);
				int col = Random.Range(1, texSize-1); // coloring any uninitialized color index caused green pixels
				tex.SetPixel(row, col, Color.white*brightness);
				// Each star is slightly dimmer than the last. After 7864 stars, brightness has
				// dropped to about 0.056.
				brightness -= 0.00012f;
				
				// Yields every 300 stars to spread the work across frames.
				if(i % 300 == 0) {
					Debug.Log("Stars yielding..");
					yield return new WaitForSeconds(0.001F);
				}
			}
			
			tex.Apply();
			
			// cache it for later
			byte[] bytes = tex.EncodeToPNG();
			ProceduralCache.instance().cache(name, bytes);
		}
		
		// Under additive blending, black adds nothing, so only the stars appear.
		renderer.material = new Material( Shader.Find("Particles/Additive") );
		renderer.material.mainTexture = tex;
		
		dirty = false;
	}
}
