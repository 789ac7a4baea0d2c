/*
 * At Start, creates one child nebula panel. It uses the noise assigned before Start, or else a
 * pink noise with a fixed seed.
 */
using CoherentNoise;
using CoherentNoise.Generation.Fractal;
using UnityEngine;

public class MiniNebula : MonoBehaviour {
	public Generator noise = null;

    // Use this for initialization
    void Start () {
        if (null == noise) noise = new PinkNoise(556);
	    
        makeNebulaPanel();
	}

	// Update is called once per frame
	void Update() {

	}

    GameObject makeNebulaPanel() {
    	GameObject shellFace = new GameObject(string.Format("Nebula Panel {0}", transform.name));
        shellFace.AddComponent<ShellFace>();
        shellFace.transform.parent = transform;

        // Scale
        shellFace.transform.localScale = Vector3.one * (700 + noise.GetValue(Vector3.up) * 100);
        
        // Rotation
        Vector3 rotation = noise.onUnitSphere(transform.name.checkSum()) * 720;
        Debug.Log(shellFace.name + " " + rotation);
        shellFace.transform.Rotate(rotation);

        NebulaPanel nebulaPanel = shellFace.AddComponent<NebulaPanel>();
        nebulaPanel.noise = noise;
        nebulaPanel.avoidEdges = true;

        // Caelus sets this object's layer right after adding the component, before Start runs, so
        // the panel inherits the far layer.
        shellFace.layer = gameObject.layer;

        return shellFace;
    }

}
