/*
 * At Start, adds a child planet centred on this object with a sphere mesh, a renderer and a planet
 * panel. The child is scaled by 10 and placed on this object's layer.
 */
using UnityEngine;
using CoherentNoise;
using CoherentNoise.Generation;
using CoherentNoise.Generation.Fractal;

public class Planet : MonoBehaviour {

   void Start() {
        makePlanet();
    }

    void Update() {

    }

    GameObject makePlanet() {
        GameObject planet = new GameObject(string.Format("Planet {0}", transform.name));
        planet.AddComponent<SphereMesh>();
        planet.transform.parent = transform;
        planet.transform.localScale = Vector3.one * 10;
        planet.transform.localPosition = Vector3.zero;
        planet.AddComponent<MeshRenderer>();

        PlanetPanel panel = planet.AddComponent<PlanetPanel>();

        planet.layer = gameObject.layer;

        return planet;
    }
}
