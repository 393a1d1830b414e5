/*
 * Gathers child PatrolWaypoints on Awake, edit mode included, and orders them by object name;
 * names compare as strings, so "WP10" sorts before "WP2".
 */
using UnityEngine;
using System.Collections.Generic;
 
[ExecuteInEditMode]
public class PatrolZone : MonoBehaviour
{
	[System.NonSerialized]
	public List<PatrolWaypoint> waypoints = new List<PatrolWaypoint>();
	
	static int CompareNames(PatrolWaypoint A, PatrolWaypoint B)
	{
		return  A.name.CompareTo(B.name);
	}
	
	void Awake()
	{
	  PatrolWaypoint[] waypointArray = GetComponentsInChildren<PatrolWaypoint>();
		       waypoints = new List<PatrolWaypoint>(waypointArray);
		       waypoints.Sort(CompareNames);
	
	}
		
}
