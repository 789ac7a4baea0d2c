using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CoherentNoise;
using CoherentNoise.Generation.Fractal;
using CoherentNoise.Generation.Displacement;

/*
	NOTE: icky code right now
*/
public class NebulaPanel : MonoBehaviour {
	private Texture2D tex;

	public int texSize = 256;

	public bool flipX = false;
	public bool flipY = false;
	public bool flipZ = false;

	public CoherentNoise.Generator noise = null;
	protected Generator internalNoise = null;
	
	public bool dirty = true;
	public bool avoidEdges = false;

	protected int totalPixels = 100;
	protected int donePixels = 0;

	public Color color1 = Color.white;
	public Color color2 = Color.red;
	public Color color3 = Color.blue;
	public Color color4 = Color.green;


	// Contribution to ambient lighting (for ship bodies, planets, atc)
	public Color ambientContrib = Color.cyan;

	/// <summary>
	/// Maps panel coordinates 0..1 onto directions across one cube face by slerping between its
	/// corners, so neighbouring panels sample the same noise along shared edges.
	/// </summary>
	protected Vector3 getNormal( float x, float y ) {
		// GOING to LERP on a cubesphere...no idea why, maybe an icosphere is a better choice...

		Vector3 b = Vector3.Slerp(new Vector3(-1,1,1),new Vector3(1,1,1),x);
		Vector3 a = Vector3.Slerp(new Vector3(-1,-1,1),new Vector3(1,-1,1),x);

		return transform.TransformDirection(Vector3.Slerp(b,a,y));
	}


	public void setFlip( bool x, bool y, bool z) {
		flipX = x;
		flipY = y;
		flipZ = z;
	}

	// Use this for initialization
	void Start () {
		if(noise == null) {
			noise = new PinkNoise(55689);
		}

		totalPixels = texSize * texSize;

		// The seed comes from the object's name, so panels with different names get different
		// turbulence and the same name always gives the same texture.
		internalNoise = new Turbulence( noise , name.checkSum() );
		
		StartCoroutine( generateTexture() );	// Use a coroutine I suppose... this is one large task that I'd rather keep business
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private Color averageColorFromTexture( Texture2D tex ) {
		Color32[] c = tex.GetPixels32();
		float r = 0f;
		float g = 0f;
		float b = 0f;
	
		foreach( Color32 col in c ) {
			r += col.r;
			g += col.g;
			b += col.b;
		}

		// Channels are scaled by the largest sum so the strongest one is 1: sums of 200, 100 and
		// 50 give (1, 0.5, 0.25). An all-black texture divides by zero.
		float m = Mathf.Max(r,Mathf.Max(g,b));

		return new Color(r / m, g / m, b / m);			
	}

	private IEnumerator generateTexture() {
		// The cache key comes from this object, so a cached PNG is reused instead of being
		// generated again; changing the generation parameters won't show until that entry is gone.
		string ProceduralCacheName = ProceduralCache.buildName(gameObject) + ".png";
		tex = new Texture2D(texSize,texSize,TextureFormat.RGB24,true);
		
		// Cache this out
	  if ( ProceduralCache.instance().check(ProceduralCacheName) ) {
			Debug.Log("Found procedural asset "+ProceduralCacheName+"!");
			tex.LoadImage(ProceduralCache.instance().load(ProceduralCacheName));
		}else {
			Debug.Log("Didn't find procedural asset "+ProceduralCacheName+"!");

			ColorSequence colors = new ColorSequence();

			Chroma c = new Chroma(NoiseExtensions.genColor(internalNoise,45));

			// Bright and bubbly
			c.shiftSaturation(100);
			c.shiftValue(50);


			color1 = c.getColor(); 
			colors.addColor(0,color1);

			c.shiftHue(NoiseExtensions.genRange(internalNoise,-30f,60f,100));
			c.shiftSaturation(NoiseExtensions.genRange(internalNoise,-20f,-30f,89));
			c.shiftValue(NoiseExtensions.genRange(internalNoise,-10f,10f,67));

			color2 = c.getColor();
			colors.addColor(0.33f,color2);

			c.shiftHue(NoiseExtensions.genRange(internalNoise,-30f,60f,-900));
			c.shiftSaturation(NoiseExtensions.genRange(internalNoise,-20f,-30f,189));
			c.shiftValue(NoiseExtensions.genRange(internalNoise,-10f,10f,670));

			color3 = c.getColor();			

			colors.addColor(0.66f,color3);	

			c.shiftHue(NoiseExtensions.genRange(internalNoise,-30f,60f,1300));
			c.shiftSaturation(NoiseExtensions.genRange(internalNoise,-20f,-30f,-5909));
			c.shiftValue(NoiseExtensions.genRange(internalNoise,-10f,10f,-67567));

			color4 = c.getColor();			
			colors.addColor(1f,color4);		
			
			Color[] clear = tex.GetPixels();
			int pixelCounter = 0;
			
			// Draw a texture of planet surface gradations
			for( int row = 0; row < texSize; row++ ) {				
				float fr = (float)row / (float)(texSize);
				
				// Smoothly lower intensity at edges
				float redge = 1;
				// Edge fades ramp over 100 pixels, which expects texSize to be at least 200.
				if( row < 100 ) {
					redge = ((float)row / 100);
				}else if( row > texSize - 100 ) {
					redge = 1.0f - ( ( row - ( texSize - 100 ) ) / 100.0f ) ;
				}

				for( int col = 0; col < texSize; col++ ) {	
					float fc = (float)col / (float)(texSize);

					float cedge = redge;
					if( col < 100 ) {
						cedge *= (float)col / 100; 
					}else if( col > texSize - 100 ) {
						cedge *= 1.0f - ( ( col - ( texSize - 100 ) ) / 100.0f ) ;
					}
					
					// Draw
					int index = row * texSize + col;
					
					Vector3 normal = getNormal(fc,fr);
					
					if( flipX ) {
						normal.x *= -1;
					}

					if( flipY ) {
						normal.y *= -1;
					}					

					if( flipZ ) {
						normal.z *= -1;
					}
					
					// Power noise - general amount of gas everywhere
					float powerNoise = Mathf.Pow(Mathf.Clamp01( 0.3f + internalNoise.GetValue( normal * 0.6f ) * 0.7f), 1.7f );
					float edgeShave = 1;

					if( avoidEdges) {
						edgeShave = cedge;
					}					
					
					// Nonsense check
					if( powerNoise > 0 ) {
						// color noise - varies the color
						float colorNoise = 0.5f + internalNoise.GetValue( normal * 0.1f ) * 0.5f;
						// Two colour lookups are blended by colorNoise: one keyed by colour noise
						// and one by gas density, both scaled by density.
						Color final = colorNoise * colors.getColor( colorNoise ) * powerNoise * edgeShave ;
						final += (1.0f - colorNoise) * colors.getColor( powerNoise ) * powerNoise * edgeShave ;
 												
						clear[index] = final;
					}else {
						clear[index] = Color.black;
					}
					
					// For progress reporting.. debug
					donePixels++;
					
					// Yield every 1,250 pixels
					if( pixelCounter++ > 1250 ) {
						Debug.Log("Nebula yielding.." + progress());
						pixelCounter = 0;
						yield return new WaitForSeconds(0.001f);					
					}
				}
			}
	
			// Apply texture to generate the borders
			tex.SetPixels(clear);
			tex.Apply();
			
			// Cache this to disk
			byte[] bytes = tex.EncodeToPNG();
			ProceduralCache.instance().cache(ProceduralCacheName, bytes);
		}
		
		if( !renderer ) {
			gameObject.AddComponent<MeshRenderer>();
		}
		
		ambientContrib = averageColorFromTexture(tex);
		
		List<string> mchoices = new List<string>();
		
		mchoices.Add("worley");
		mchoices.Add("worley_complex");
		mchoices.Add("ridged_multi");
		mchoices.Add("perlin_sum");
		mchoices.Add("perlin_noise");

		renderer.material = new Material(Shader.Find("Environment/Nebula"));
		renderer.material.mainTexture = tex;
		
		// The detail texture is picked from the name checksum, so each panel gets the same one on
		// every run.
		Texture r = Resources.Load(mchoices[noise.genRange(0,mchoices.Count,name.checkSum())]) as Texture;						
		renderer.material.SetTexture("_DetailTex",r);				
		
		dirty = false;
	}
	
	public float progress() {
		return (float)donePixels / (float)totalPixels;
	}
}
