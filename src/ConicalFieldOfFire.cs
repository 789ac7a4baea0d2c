/*
 * Records the starting forward direction and, in the editor, draws four red rays marking a cone
 * around forward; each leans about 17 degrees off the axis (3 across over 10 ahead).
 */
using UnityEngine;

public class ConicalFieldOfFire: MonoBehaviour
{
	protected Vector3 centerLine;
	public float degreesOfFreedom = 45;
	// Use this for initialization
	void Start ()
	{
		centerLine = transform.forward;
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawRay(transform.position, transform.forward * 10 + transform.right * 3);
		Gizmos.DrawRay(transform.position, transform.forward * 10 - transform.right * 3);
		Gizmos.DrawRay(transform.position, transform.forward * 10 + transform.up * 3);
		Gizmos.DrawRay(transform.position, transform.forward * 10 - transform.up * 3);
	}


}
