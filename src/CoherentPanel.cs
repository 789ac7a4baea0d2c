/*
 * Paints a procedural planet-like texture onto this object's renderer. Start creates a seeded
 * ridge-noise generator. Update then calls generateTexture once, and again whenever dirty is set,
 * clearing the flag each time. Each pixel is mapped by getNormal to a world direction across one
 * cube face, optionally mirrored per axis. That direction samples the noise at two scales, and
 * their product picks a colour from a water-to-white ramp.
 */
using UnityEngine;
using System.Linq;

using CoherentNoise;
using C = CoherentNoise;
using U = UnityEngine;

public class CoherentPanel : MonoBehaviour
{

	Texture2D tex;

	/// <summary>
	/// Flips along their various axes.
	/// </summary>
	public bool flipX; 
	public bool flipY; 
	public bool flipZ;

	public bool avoidEdges;

	protected C.Generator noise;

	public int texSize = 256;

	public bool dirty = true;

	float operlinNoise(Vector3 v, float offset, Vector3 scoot)
	{
		v = v.normalized * offset;
		v = v + scoot;
		
		return 0.5f + noise.GetValue(v) * 0.5f;
	}

	/// <summary>
	/// Samples the noise on a sphere of radius offset shifted by scoot, then maps a result in -1..1
	/// to 0..1.
	/// </summary>
	float perlinNoise(Vector3 v, float offset, Vector3 scoot)
	{
		v = v.normalized * offset;
		v = v + scoot;
		
		return 0.5f + noise.GetValue(v) * 0.5f;
	}

	/// <summary>
	/// Slerps across the z = +1 face of a cube: x runs from the -X edge to the +X edge, y from the
	/// top edge to the bottom, and this transform turns the result into world space.
	/// </summary>
	UnityEngine.Vector3 getNormal (float x, float y)
	{
		var a = Vector3.Slerp(new Vector3(-1,1,1),new Vector3(1,1,1), x);
		var b = Vector3.Slerp(new Vector3(-1,-1,1),new Vector3(1,-1,1), x);
		return this.transform.TransformDirection(Vector3.Slerp(a,b, y));
		
		
	}

	public void setFlip(bool x, bool y, bool z)
	{
		this.flipX = x;
		this.flipY = y;
		this.flipZ = z;
	}

	// Use this for initialization
	void Start ()
	{
		noise = new C.Generation.Fractal.RidgeNoise( 145); 
	}

	// Update is called once per frame
	void Update ()
	{
		if (dirty) {
			generateTexture();
			dirty = false;
		}
	}

	float top(float v, float amount){
		return (v - Mathf.Max(1f - amount, 0f))  / amount;
	}

	void generateTexture(){
		ColorSequence seq = new ColorSequence();
		seq.addColor(0f, new Color(0f,0f,0.79607844f));
		seq.addColor(0.15f, new Color(0f,0f,0.79607844f)); // deep ocean
		seq.addColor(0.18f, new Color(0.4f,0.8f,1f)); // shallow ocean
		seq.addColor(0.85f, new Color(1f,1f,1f));
		tex = new Texture2D(texSize,texSize,TextureFormat.RGB24,true);

		var pix = tex.GetPixels();
		var sp = new Vector3(432f,543f, 7655f);

		for (int y = 0; y < texSize; y++) {

			// distance from poles...
			float dy = (float)y/(float)texSize;
			float alpha = 1f;

			// pole fade
			if (y < 100){
				alpha = y/100f;
			} else if (y > texSize - 100){
				alpha = 1f - ((y - (texSize-100))/100f);
			}

			for (int x = 0; x < texSize; x++) {

				float dx = (float)x/(float)texSize;
				float a = alpha;
				if (x < 100){
					a *= x/100f;
				} else if (x > texSize - 100){
					a *= 1f - ((x - (texSize-100))/100f);
				}

				int i = (y * texSize) + x;

				var normal = getNormal(dx,dy);

				// swap out
				if (flipX){
					normal.x *= -1f;
				}
				if (flipY){
					normal.y *= -1f;
				}
				if (flipZ){
					normal.z *= -1f;
				}



				// ff lies in -0.6..0.4 and fff in -0.4..0.6; samples of 0.1 and 0.1 give 0.3 × 0.5
				// = 0.15, the edge of the deep ocean band.
				float ff = 0.4f - perlinNoise(normal, 2.5f, sp);
				float fff = 0.6f - perlinNoise(normal, 1f, sp);


				pix[i] = seq.getColor(ff * fff );

		

			}

		}

		tex.SetPixels(pix);
		tex.Apply();

		tex.wrapMode = TextureWrapMode.Clamp;
		this.renderer.material = new Material( Shader.Find("Diffuse") );
		this.renderer.material.mainTexture = tex;
	}


}
