/*
 * On a space press or a quick left click, casts a ray from the mouse and places a bulletPool
 * instance at the hit point, facing along the surface normal.
 */
using UnityEngine;

public class RaycastHit01 : MonoBehaviour {
	
	RaycastHit myhit;
	Ray myray;
	GameObject instantiated;
	float pressTime;

	
	// Update is called once per frame
		void Update () 
		{
			if (Input.GetMouseButtonDown(0)) 
			{
				
				pressTime=Time.time;
				
			}

// A click counts only if it is released less than 0.2 seconds after the press recorded above.
if ((Input.GetKeyDown(KeyCode.Space))||((Input.GetMouseButtonUp (0))&&((Time.time-pressTime)<.2))) {
	
	
	myray=Camera.main.ScreenPointToRay(Input.mousePosition);
	if (!Physics.Raycast(myray, out myhit,1000)) return;
	print(myhit.point);
	Quaternion rot = Quaternion.LookRotation(myhit.normal);

				GameObjectPool pool = GameObjectPool.GetPool("bulletPool");
				Transform bullet = pool.GetInstance(myhit.point);
			

			bullet.localRotation=rot;
		}

}
}
