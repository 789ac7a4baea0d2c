/*
 * A piece that stays inert until setDirection launches it, then drifts and tumbles each frame for
 * a random lifetime and finally explodes through the required Explodable.
 */
using UnityEngine;

[RequireComponent(typeof(Explodable))]
public class Fragment : MonoBehaviour
{

	/// <summary>
	/// A negative value means not launched, so Update does nothing.
	/// </summary>
	private float timeToLive=-1;

	// secondary effect
	public GameObject effect;
	public GameObject bang1, bang2;
	private Vector3 direction;

	public float rotateRate = 120;
	private float xRot,yRot,zRot;

	public float minTimeToLive = 0.5f;
	public float maxTimeToLive = 6f;

	public int effectCount = 2;
	

	void Update(){
		if (timeToLive < 0) return;

		transform.position += direction * Time.deltaTime;
		transform.Rotate(xRot  * Time.deltaTime, yRot  * Time.deltaTime, zRot  * Time.deltaTime);
		timeToLive -= Time.deltaTime;
		if (timeToLive <= 0) die ();
	}

	public void setDirection(Vector3 offset, Vector3 bias)
	{
		direction = offset + bias  + Random.insideUnitSphere * 5 ;

		// smaller pieces spin slower...
		float modifier = 1;
		if (renderer){
			float magnitude = renderer.bounds.extents.magnitude;
			// Larger pieces spin slower: bounds extents of 20 give modifier 0.8, turning 120 into
			// 96; extents of 100 or more stop rotation.
			modifier -= Mathf.Clamp01 (magnitude/100);
		}
		rotateRate *= modifier;

		// apply some thrusters...
		xRot = UnityEngine.Random.value * rotateRate;
		yRot =UnityEngine.Random.value * rotateRate;
		zRot =UnityEngine.Random.value * rotateRate;
		timeToLive = Random.Range(minTimeToLive, maxTimeToLive);

		if (effect != null){
			var mf = GetComponentInChildren<MeshFilter>().mesh;

			// put effects at random vertices
			for(int count = Random.Range(0, effectCount); count >0; --count) {

				var ge = Instantiate(effect, Vector3.zero, Quaternion.identity) as GameObject;
				ge.transform.parent = transform;
				ge.transform.localPosition = mf.vertices[Random.Range(0, mf.vertexCount)];
				ge.layer = gameObject.layer;
			}
		}

	}

	void die()
	{
		SendMessage("explode");
	}




}
