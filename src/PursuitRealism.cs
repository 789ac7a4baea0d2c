using UnityEngine;
using System.Linq;

/// <summary>
/// This thing tries to predict where a moving target will be.
///
/// If the enemy is running straight lines then this thing will do a
/// relatively good job at predicting where the enemy will be. When
/// the enemy deviates somewhat, it remembers the last direction for
/// a time before changing its mind.
/// 
/// This little subplot is meant to model the way humans tend to act:
/// humans have cognitive bias that prevents them from instantly adapting
/// to sudden changes. This noise is meant to simulate human-like 
/// imperfections.
/// 
/// </summary>
[System.Serializable]
public class PursuitRealism 
{
	/// <summary>
	/// The target to predict.
	/// </summary>
	public GameObject target;
	public Vector3 predictedForward;
	public Vector3 predictedIntercept;
	public Vector3 currentIntercept;
	public float reactiveness;
	public float leadImagination;
	public float adjustTimer = 2;


	/// <summary>
	/// Calculates and relays a response vector to the pursuer.
	/// Also decides when to update the prediction...
	/// </summary>
	public Vector3 step(Vector3 projPosition, float distance){
		// if you're close then go straight to the target
		if (distance<20){
			// Inside 20 units the stored intercept is returned as it is, and neither the
			// prediction nor the timer changes.
			return predictedIntercept;
		}

		// determine how close we are to the same direction we went before
		// dot between target forward and predicted
		float studied = Vector3.Dot( target.transform.forward, predictedForward );

		// if we're too skittish or the timer's up, reset it...
		if (studied <= reactiveness || (adjustTimer < 0)){
			// After a re-aim the timer restarts at a random 0.8 to 1.4 seconds.
			predictedForward = target.transform.forward;
			adjustTimer =  UnityEngine.Random.Range(0.8f, 1.4f);
		}

		adjustTimer -=Time.deltaTime;

		float dist = Vector3.Distance( target.transform.position, projPosition);
		// this sine is pretty odd but it does produce some great lead-in and lead-out symptons...
		leadImagination = Mathf.PingPong(Time.time, 2f) -0.1f;

		// For example, dist 100 and lead 0.5 aim 50 units along predictedForward from the target.
		predictedIntercept = target.transform.position + predictedForward * leadImagination * dist;
		return predictedIntercept;

	}

}
