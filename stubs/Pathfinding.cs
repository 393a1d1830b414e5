// Stand-in for the A* Pathfinding Project (namespace Pathfinding, and AstarPath). The A* search itself is not
// rebuilt: a path is the straight line from start to end, handed to the callback on the next frame from the
// Seeker's Update. Graph updates are recorded; a path fails when its end lies in an area they last closed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public class Path
	{
		public List<Vector3> vectorPath = new List<Vector3>();
		public bool error;
		readonly List<object> claims = new List<object>();

		public void Claim(object o)
		{
			this.claims.Add(o);
		}

		public void Release(object o)
		{
			if (!this.claims.Remove(o))
			{
				Debug.LogWarning("Path.Release: " + o + " has no claim on this path");
			}
		}
	}

	public class Seeker : MonoBehaviour
	{
		class Request
		{
			public Path path;
			public OnPathDelegate callback;
			public int frame;
		}

		[NonSerialized] List<Request> pending = new List<Request>();

		public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			Path path = new Path();
			path.error = AstarPath.active != null && !AstarPath.active.IsWalkable(end);
			if (!path.error)
			{
				path.vectorPath.Add(start);
				path.vectorPath.Add(end);
			}
			this.pending.Add(new Request { path = path, callback = callback, frame = Time.frameCount });
			return path;
		}

		void Update()
		{
			foreach (Request request in this.pending.ToArray())
			{
				if (request.frame < Time.frameCount)
				{
					this.pending.Remove(request);
					if (request.callback != null)
					{
						request.callback(request.path);
					}
				}
			}
		}
	}

	public class GraphUpdateObject
	{
		public Bounds bounds;
		public bool modifyWalkability;
		public bool setWalkability;

		public GraphUpdateObject()
		{
		}

		public GraphUpdateObject(Bounds bounds)
		{
			this.bounds = bounds;
		}
	}
}

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;
	[NonSerialized] public List<Pathfinding.GraphUpdateObject> updates = new List<Pathfinding.GraphUpdateObject>();

	void Awake()
	{
		active = this;
	}

	public void UpdateGraphs(Bounds bounds)
	{
		this.UpdateGraphs(new Pathfinding.GraphUpdateObject(bounds));
	}

	/// <summary>Records a copy: callers reuse and change one GraphUpdateObject.</summary>
	public void UpdateGraphs(Pathfinding.GraphUpdateObject o)
	{
		Pathfinding.GraphUpdateObject copy = new Pathfinding.GraphUpdateObject(o.bounds) { modifyWalkability = o.modifyWalkability, setWalkability = o.setWalkability };
		this.updates.Add(copy);
		Debug.Log("AstarPath.UpdateGraphs " + o.bounds + (o.modifyWalkability ? (o.setWalkability ? ", walkable" : ", unwalkable") : ""));
	}

	/// <summary>On the ground plane, the newest walkability update over the point decides; none leaves it open.</summary>
	public bool IsWalkable(Vector3 point)
	{
		for (int i = this.updates.Count - 1; i >= 0; i--)
		{
			Bounds b = this.updates[i].bounds;
			if (this.updates[i].modifyWalkability && Mathf.Abs(point.x - b.center.x) <= b.extents.x && Mathf.Abs(point.z - b.center.z) <= b.extents.z)
			{
				return this.updates[i].setWalkability;
			}
		}
		return true;
	}
}
