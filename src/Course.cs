/*
 * Holds an ordered waypoint list and draws editor lines between consecutive waypoints, leaving the
 * path open from last back to first.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Course :MonoBehaviour
{
	public List<Waypoint> waypoints = new List<Waypoint>();

	void OnDrawGizmos(){

		Gizmos.color = new Color(1f,0.2f,0.3f,0.5f);
		Waypoint prev = null;
		foreach(Waypoint waypoint in waypoints){

			if (prev != null)
					Gizmos.DrawLine(waypoint.transform.position, prev.transform.position);

			prev = waypoint;
		}

	}



}
