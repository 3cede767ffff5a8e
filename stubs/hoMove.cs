// Stand-in for the hoMove waypoint mover plug-in: while moving it carries its object along its
// waypoints at its speed, and stops at the last one.
using UnityEngine;

public class hoMove : MonoBehaviour
{
	public Vector3[] waypoints = new Vector3[0];
	public float speed = 5f;
	bool moving;
	int next;

	public void StartMove()
	{
		moving = true;
		next = 0;
	}

	public void Stop() { moving = false; }

	void Update()
	{
		if (!moving)
			return;
		if (next >= waypoints.Length)
		{
			moving = false;
			return;
		}
		Vector3 toGo = waypoints[next] - transform.position;
		float step = speed * Time.deltaTime;
		if (toGo.magnitude <= step)
		{
			transform.position = waypoints[next];
			next++;
		}
		else
			transform.position += toGo.normalized * step;
	}
}
