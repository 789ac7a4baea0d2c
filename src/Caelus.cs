/*
 * Builds the distant backdrop over several frames. The pink noise is seeded from the checksum of
 * the venue object's name, so the seed depends only on that name. A coroutine creates a disabled
 * distant camera, then a star with a directional light, a star field, nebulaCount nebulae sharing
 * the noise, and a planet. It then polls until every star and nebula panel is no longer dirty,
 * sets the ambient light and moves the whole hierarchy onto the far layer. enableCamera needs the
 * camera made in the coroutine's first step.
 */
using System;
using System.Collections;
using UnityEngine;
using CoherentNoise;
using CoherentNoise.Generation;
using CoherentNoise.Generation.Fractal;
using CoherentNoise.Generation.Displacement;

public class Caelus : MonoBehaviour {
    public bool prepared = false;
    public GameObject distantCamera;
    public Venue venue;

    public Generator noise;
    public int nebulaCount = 3;

	// Use this for initialization
	void Start () {
        noise = new PinkNoise(venue.gameObject.name.checkSum());
        StartCoroutine(prepareCaelus());
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    IEnumerator prepareCaelus() {
        GameObject distantCameraPrefab = Resources.Load("DistantCamera") as GameObject;
        distantCamera = Instantiate(distantCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        distantCamera.transform.parent = transform;
        distantCamera.camera.enabled = false;
        // The distant camera renders only the venue's far layer and stays off until enableCamera
        // turns it on.
        distantCamera.camera.cullingMask = 1 << venue.complex.far;

		// Each short wait yields, so the setup is spread over several frames instead of one.
		yield return new WaitForSeconds(0.01f);

        GameObject starPrefab = Resources.Load("Star") as GameObject;
        Vector3 sposition = new Vector3(UnityEngine.Random.Range(-5f, 5f), 0, UnityEngine.Random.Range(-5f, 5f));
        // This picks a random direction on the horizontal plane and pushes it out to 500 units. If
        // both random values are zero, normalized yields zero and the star sits at the origin.
        sposition = sposition.normalized * 500;
        GameObject star = Instantiate(starPrefab, sposition, Quaternion.identity) as GameObject;
        star.transform.parent = transform;
        star.transform.localScale = Vector3.one * 250;
        star.gameObject.layer = venue.complex.far;
        Light light = star.AddComponent<Light>();
        light.type = LightType.Directional;
        // The star's light reaches both the far and near layers, so it lights the backdrop and the
        // nearer scene alike.
        light.cullingMask = (1 << venue.complex.far) | (1 << venue.complex.near);
        light.range = 150000;

        yield return new WaitForSeconds(0.01f);
        
        GameObject stars = new GameObject("stars");
        stars.AddComponent<Stars>();
        stars.transform.parent = transform;
        stars.gameObject.layer = venue.complex.far;

        yield return new WaitForSeconds(0.01f);

        for ( int i = 0; i < nebulaCount; i++ ) {
            GameObject nebula = new GameObject(string.Format("{0} Nebula {1}", gameObject.name, i));
            MiniNebula mnebula = nebula.AddComponent<MiniNebula>();
            // All nebulae receive the same generator, so each one draws from the venue-seeded
            // noise.
            mnebula.noise = noise;
            mnebula.transform.parent = transform;
            mnebula.gameObject.layer = venue.complex.far;
            yield return new WaitForSeconds(0.01f);
        }

        GameObject planet = new GameObject("planet");
        planet.transform.parent = transform;
        planet.gameObject.layer = venue.complex.far;
        // The planet's distance and direction come from the shared noise with fixed arguments
        // rather than from UnityEngine.Random.
        var distance = noise.genRange(10, 40, 555);
        planet.transform.localPosition = noise.onUnitCircle(678) * distance;
        planet.AddComponent<Planet>();

        yield return new WaitForSeconds(0.01f);

        // This polls every 0.1 s. Layers are set only after all panels are ready, so objects
        // created by the panels in the meantime also land on the far layer.
        while (!checkPrepared()) {
            yield return new WaitForSeconds(0.1f);
        }
        ComponentUtil.setLayerRecursively(gameObject, venue.complex.far);

        Debug.Log("All Done!");

    }

    /// <summary>
    /// The distant camera only exists once prepareCaelus has passed its first step.
    /// </summary>
    public void enableCamera(bool tf) {
        distantCamera.camera.enabled = tf;
    }

    /// <summary>
    /// This ANDs the not-dirty flag of every star and nebula panel below this object; with no
    /// panels at all, prepared stays true. When ready, the ambient light is the sum of each nebula
    /// panel's contribution times 0.2. For example, three panels each contributing 0.5 grey give
    /// 0.3.
    /// </summary>
    public bool checkPrepared() {
        prepared = true;
        foreach (StarPanel sp in gameObject.GetComponentsInChildren<StarPanel>()) {
            prepared &= (!sp.dirty);
        }
        foreach (NebulaPanel np in gameObject.GetComponentsInChildren<NebulaPanel>()) {
            prepared &= (!np.dirty);
        }
        if ( prepared ) {
            Color ambient = Color.black;
            NebulaPanel[] panels = GetComponentsInChildren<NebulaPanel>();
            foreach ( NebulaPanel panel in panels ) {
                ambient += panel.ambientContrib * 0.2f;
            }
            RenderSettings.ambientLight = ambient;
        }
        return prepared;
    }

}
