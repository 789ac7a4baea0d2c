/*
 * Generates a planet texture in a coroutine. Rows up to the middle hold an atmosphere layer from
 * turbulence noise, and the rows above hold a surface layer that ridge noise colors through a
 * four-stop gradient. Start must build the noise generators before generateTexture reads them. A
 * texture already in ProceduralCache is loaded instead of generated, and a generated one is stored
 * there. dirty is cleared once the material is set.
 */
using UnityEngine;
using System.Collections;
using CoherentNoise;

public class PlanetPanel : MonoBehaviour {
	
	private Texture2D tex;
	
	public Generator noise = null;
	protected Generator atmosphereNoise;
	protected Generator surfaceNoise;
	
	public int texSize = 512;
	
	/// <summary>
	/// Counts generated pixels for progress; totalPixels only becomes texSize squared in Start.
	/// </summary>
	protected int donePixels = 0;
	public bool dirty = true;
	protected int totalPixels = 100;
	
	public Color color1 = Color.white;
	public Color color2 = Color.red;
	public Color color3 = Color.blue;
	public Color color4 = Color.green;
	
	public Color ambientContrib = Color.cyan;
	
	// Converts and X/Y spot on the panel to an actual vector on the sphere
	private Vector3 getNormal(float x, float y) {
		Vector3 v3 = Vector3.Slerp( new Vector3( -1,  1, 1), new Vector3(  1,  1, 1), x);
		Vector3 v4 = Vector3.Slerp( new Vector3( -1, -1, 1), new Vector3(  1, -1, 1), x);
		Vector3 v5 = Vector3.Slerp( v3, v4, y);
	    return transform.TransformDirection( v5 );
	}
	
	// checks a pixel coords against what i think each row/col means
	private Vector3 coordToNormal(int x, int y) {
		// convert y into a value in size of 0-1
		float fy = (float)y/(float)texSize;
		int mid = (texSize/2);
		
		// treat column as "y" degrees about the equator
		// first get the Vector3 position for lying on the equator
		float theta = Mathf.PI*2.0f*fy;
		// The y argument, which receives the column, sets longitude: y=128 of 512 gives theta of
		// pi/2, so xz is (1,0,0).
		Vector3 xz = new Vector3( Mathf.Sin(theta), 0, Mathf.Cos(theta) );
		
		// treat our row as "x" degrees along that xz line (from top [-90] to bottom [+90])
		float r = 1.0f;
		// The x argument, which generateTexture passes the row, maps each half of the texture
		// (rows 0..mid and mid+1..end) over the full latitude range -90 to +90; with texSize 512,
		// rows 128 and 384 both give r=0, the equator, and row 0 gives -90.
		if(x <= mid) { 
			r = -90 + (((float)x/(float)mid)*180);
		} else {
			r = -90 + (((float)(x-mid)/(float)mid)*180);
		}
			
		// negative values lerp to the bottom of the panel, positive to the top
		if(r < 0) {
			// Slerp's t is the fraction of the way to the pole, so r=-45 moves halfway from the
			// equator point toward -up.
			return Vector3.Slerp( xz, -Vector3.up, r/-90.0f);
		} else {
			return Vector3.Slerp( xz, Vector3.up, r/90.0f);
		}
	}
	
	// Use this for initialization
	void Start () {
		if(noise == null) {
			noise = new CoherentNoise.Generation.Fractal.PinkNoise( 5568900 );
		}
		totalPixels = texSize*texSize;
		atmosphereNoise = new CoherentNoise.Generation.Displacement.Turbulence(noise, gameObject.name.checkSum());
		surfaceNoise = new CoherentNoise.Generation.Fractal.RidgeNoise(gameObject.name.checkSum());
		
		StartCoroutine(generateTexture());
	}

	// Update is called once per frame
	void Update () {
	}
	
	private Color averageColorFromTexture(Texture2D tex) {
		Color32[] texColors = tex.GetPixels32();
		
		float total_r = 0.0f;
		float total_g = 0.0f;
		float total_b = 0.0f;
		foreach( Color32 c in texColors ) {
			total_r += c.r;
			total_g += c.g;
			total_b += c.b;
		}
		// Dividing by the largest channel total scales the strongest channel to 1 and keeps the
		// others in proportion, so totals 200, 100 and 50 give (1, 0.5, 0.25).
		float s = Mathf.Max(total_r, Mathf.Max(total_g, total_b));
		return new Color(total_r/s, total_g/s, total_b/s);
	}
	
	private IEnumerator generateTexture() {
		string name = ProceduralCache.buildName(gameObject) + ".png";
		tex = new Texture2D(texSize, texSize, TextureFormat.ARGB32, true);
		
		if( ProceduralCache.instance().check(name) ) {
			// Cached version exists, should be faster
			Debug.Log("Found procedural asset " + name + "!");
			tex.LoadImage( ProceduralCache.instance().load(name) );
		}
		else {
			// No cached version, generate it
			Debug.Log("Didn't find procedural asset " + name + "!");
			ColorSequence seq = new ColorSequence();
			
			Chroma chr = new Chroma( surfaceNoise.genColor(998) );
			chr.setSaturation(100);
			chr.setValue(30);
			color1 = chr.getColor();
			seq.addColor(0.00f, color1);
			
			// Each later stop shifts hue, saturation and value from the previous stop's color
			// rather than from the base, so the gradient is a chain of related colors.
			chr.shiftHue( surfaceNoise.genRange(-30, 60, 100) );
			chr.shiftSaturation( surfaceNoise.genRange(-20, -30, 89) );
			chr.shiftValue( surfaceNoise.genRange(-10, 10, 67) );
			color2 = chr.getColor();
			seq.addColor(0.33f, color2);
			
			chr.shiftHue( surfaceNoise.genRange(-30, 60, -900) );
			chr.shiftSaturation( surfaceNoise.genRange(-20, -30, 189) );
			chr.shiftValue( surfaceNoise.genRange(-10, 10, 670) );
			color3 = chr.getColor();
			seq.addColor(0.66f, color3);
			
			chr.shiftHue( surfaceNoise.genRange(-30, 60, 1300) );
			chr.shiftSaturation( surfaceNoise.genRange(-20, -30, -5909) );
			chr.shiftValue( surfaceNoise.genRange(-10, 10, -67567) );
			color4 = chr.getColor();
			seq.addColor(1.00f, color4);

			Color[] clear = tex.GetPixels();
			int pixelCounter = 0;
			int mid = (texSize/2);
			for (int row=0; row<=mid; row++) {
				float fr = (float)row/(float)texSize;
				for (int col=0; col<texSize; col++) {
					float fc = (float)col/(float)texSize;
					int index = row*texSize+col;
					
					Vector3 normal = coordToNormal(row, col);
					// Maps noise of -1..1 into 0..1, so 0.4 gives 0.7; the result sets both
					// brightness and alpha.
					float power = 0.5f + (atmosphereNoise.GetValue(normal*2) * 0.5f);
					clear[index] = Color.white*power;
					clear[index].a = power;
					
					donePixels++;
					// pixelCounter is shared by both passes and post-incremented, so the coroutine
					// pauses after about every 1252 pixels instead of filling the whole texture in
					// one frame.
					if(pixelCounter++ > 1250) {
						Debug.Log("Atmosphere yielding.." + progress());
						pixelCounter = 0;
						yield return new WaitForSeconds(0.001F);
					}
				}
			}
			
			// Starts one row after the atmosphere pass, so the two loops together cover every row:
			// 257 plus 255 rows for texSize 512.
			for (int row=mid+1; row<texSize; row++) {
				float fr = (float)row/(float)texSize;
				for (int col=0; col<texSize; col++) {
					float fc = (float)col/(float)texSize;
					int index = row*texSize+col;
					
					Vector3 normal = coordToNormal(row, col);
					float colorNoise = 0.5f + (surfaceNoise.GetValue(normal*2) * 0.5f);
					Color final = seq.getColor( colorNoise );
					
					clear[index] = final;
					
					donePixels++;
					if(pixelCounter++ > 1250) {
						Debug.Log("Surface yielding.." + progress());
						pixelCounter = 0;
						yield return new WaitForSeconds(0.001F);
					}
				}
			}
			tex.SetPixels( clear );
			tex.Apply();
			
			// cache it for later
			byte[] bytes = tex.EncodeToPNG();
			ProceduralCache.instance().cache(name, bytes);
		}
		
		if(!renderer) {
			gameObject.AddComponent<MeshRenderer>();
		}
		renderer.material = new Material( Shader.Find("Environment/SPlanetGradientClouds") );
		renderer.material.mainTexture = tex;
		
		renderer.material.SetColor("_AtmoBaseColor", Color.cyan);
		renderer.material.SetColor("_AtmoExColor", new Color(0.6f, 0.6f, 1.0f));
		renderer.material.SetFloat("_Size", 0.08f);
		renderer.material.SetFloat("_Falloff", 1.4f);
		dirty = false;
	}
	
	public float progress() {
		// Ranges 0..1 while generating; it stays at 0 when the texture came from the cache,
		// because donePixels only advances during generation.
		return (float)donePixels/(float)totalPixels;
	}
}
