using UnityEngine;

public class PowerStorage : MonoBehaviour {

	public float charge = 200;
	public float capacity = 200;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Removes the amount specified from charge. If there is not enough power,
	/// it removes as much as it can.
	/// </summary>
	/// <returns>The actual amount that was removed.</returns>
	/// <param name="amount">Amount.</param>
	public float draw(float amount){

		// For example, charge 30 and amount 50 give before 30 and after 0, so draw returns 30. A
		// negative charge counts as zero.
		float before = Mathf.Max(0, charge);
		float after = Mathf.Max(0, charge - amount);
		charge = after;

		// the above will prevent us from going below zero...
		return before-after;
	
	}

	public void trickle(float amount){
		// Capped at capacity. A negative amount is not floored at zero.
		charge = Mathf.Min( capacity, charge + amount);
	}

	public float availableSpace(){
		return capacity - charge;
	}
}
