/*
 * Gameplay tests that load GamePlayScene1 through Host.Load, put props, people, animals and
 * vehicles in the goat's way, advance simulated time, and assert on the score label, positions,
 * velocities, animations and which objects still exist. Score and Goat read through the two shared
 * controllers. Touch makes contact happen by moving an object away and then onto a spot, and the
 * spots all lie within about a unit of (10, y, 10). Until steps frames until a condition holds,
 * while Box, Clips and Mover attach sized colliders, named clips and waypoint movers.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests
{
	static string Score { get { return GameController.SharedController().scoreLabel.text; } }
	static Transform Goat { get { return GoatController.SharedController().transform; } }

	static GameObject Box(string name, Vector3 at, Vector3 size, bool trigger = false)
	{
		GameObject go = Scenes.Make(name, at);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static Animation Clips(GameObject go, params string[] names)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string n in names)
			a.AddClip(new AnimationClip { name = n }, n);
		return a;
	}

	static hoMove Mover(GameObject go, float speed, params Vector3[] points)
	{
		hoMove m = go.AddComponent<hoMove>();
		m.speed = speed;
		m.waypoints = points;
		return m;
	}

	// Away for a frame, then at the spot (touching the goat) for a frame.
	static void Touch(GameObject go, Vector3 at)
	{
		// Starting 5 units away makes the second frame a fresh contact, so touching the same prop
		// twice counts as two touches.
		go.transform.position = at + Vector3.right * 5;
		Engine.Frame();
		go.transform.position = at;
		Engine.Frame();
	}

	static void Until(Func<bool> done)
	{
		for (int i = 0; !done(); i++)
		{
			// Fails the test after 1000 frames rather than looping forever.
			Assert.True(i < 1000);
			Engine.Frame();
		}
	}

	[Fact]
	public void PropScoresOnFirstTouchAgainAfterOneSecondAndExplosionPushesIt()
	{
		Host.Load("GamePlayScene1");
		GameObject barrel = Host.Find("Barrel");
		Vector3 at = new Vector3(10, 0.5f, 11);
		Touch(barrel, at);
		Assert.Equal("Score: 1", Score);
		// Half a second after the first touch the prop does not score again, but a full second
		// after it does.
		Engine.Run(0.5f);
		Touch(barrel, at);
		Assert.Equal("Score: 1", Score);
		Engine.Run(0.5f);
		Touch(barrel, at);
		Assert.Equal("Score: 2", Score);
		// The gas tank is touched beside the barrel, and within 1.5 s the barrel is pushed from z
		// 11 to past z 12.
		Touch(Box("Gas_Tank", at, Vector3.one), new Vector3(9, 0.5f, 10));
		Engine.Run(1.5f);
		Assert.True(barrel.transform.position.z > 12);
	}

	[Fact]
	public void HydrantSpraysCarrotGoesAnimatedPropLosesColliderMovedPropDrops()
	{
		Host.Load("GamePlayScene1");
		GameObject hydrant = Box("Hydrant", new Vector3(30, 0.5f, 30), Vector3.one);
		GameObject water = Scenes.Make("Water", Vector3.zero, hydrant.transform);
		water.SetActive(false);
		GameObject bench = Box("Bench", new Vector3(30, 0.5f, 40), Vector3.one);
		Animation anim = Clips(bench, "idle");
		GameObject crate = Box("Crate", new Vector3(30, 1, 50), Vector3.one, true);
		crate.AddComponent<Rigidbody>();
		Mover(crate, 1, new Vector3(30, 1, 60)).StartMove();
		foreach (GameObject go in new[] { hydrant, bench, crate })
			go.AddComponent<ObjectScript>();
		// Lets each ObjectScript start before the touches.
		Engine.Run(0.1f);
		anim.Play("idle");
		Touch(hydrant, new Vector3(10, 0.5f, 11));
		Touch(bench, new Vector3(10, 0.5f, 9));
		Touch(crate, new Vector3(11, 1, 10));
		Touch(Host.Find("Carrot"), new Vector3(9, 0.5f, 10));
		// The hydrant, bench, crate and carrot together score 5.
		Assert.Equal("Score: 5", Score);
		Assert.Equal("Hydrant1", hydrant.name);
		Assert.True(water.activeSelf);
		Assert.Null(bench.GetComponent<BoxCollider>());
		Assert.False(anim.isPlaying);
		Assert.Null(crate.GetComponent<hoMove>());
		Assert.Null(Host.Find("Carrot"));
		Engine.Run(3.3f);
		// Unity's bool conversion of an object is false once it is destroyed, so the water lasts
		// past 3.3 s and is gone by 3.5 s.
		Assert.True(water);
		// With its mover removed, the crate falls from height 1 to rest at 0.5.
		Assert.Equal(0.5f, crate.transform.position.y, 2);
		Engine.Run(0.2f);
		Assert.False(water);
	}

	static GameObject Person(Vector3 at)
	{
		GameObject man = Scenes.Make("Man", at);
		man.AddComponent<CapsuleCollider>();
		// A solid capsule plus a trigger box, so the person both collides and gets trigger
		// contacts.
		man.AddComponent<BoxCollider>().isTrigger = true;
		man.AddComponent<Rigidbody>();
		man.AddComponent<MeshRenderer>();
		Scenes.Make("Body", Vector3.zero, man.transform).AddComponent<MeshRenderer>();
		Clips(man, "walk");
		man.AddComponent<HumanScript>().canMove = true;
		return man;
	}

	[Fact]
	public void PersonWalksTurnsAndStopsOnTouch()
	{
		Host.Load("GamePlayScene1");
		Goat.position = new Vector3(30, 0.5f, 10);
		GameObject man = Person(new Vector3(10, 1, 25)), chased = Person(new Vector3(30, 1, 12));
		Engine.Run(1f);
		// From z 25 he gets almost one unit in the first second.
		Assert.Equal(25.98f, man.transform.position.z, 1);
		// The goat runs into him from behind as he walks on.
		Host.Find("GameController").SendMessage("On_JoystickMove", new MovingJoystick { joystickAxis = new Vector2(0, 1), joystickValue = new Vector2(0, 2) });
		Until(() => Score != "Score: 0");
		// The chased man, 2 units ahead of the goat, is hit first, scores 15, loses his rigidbody
		// and stops his script.
		Assert.Equal("Score: 15", Score);
		Assert.Null(chased.rigidbody);
		Assert.False(chased.GetComponent<HumanScript>().enabled);
		Engine.Run(9f);
		// Compared rounded to whole degrees, his heading is no longer straight ahead after nine
		// more seconds.
		Assert.NotEqual(0f, man.transform.eulerAngles.y, 0);
		// Play goes on once he is off screen.
		string clock = GameController.SharedController().timeLabel.text;
		Goat.position = new Vector3(30, 0.5f, 40);
		Engine.Run(1f);
		Assert.NotEqual(clock, GameController.SharedController().timeLabel.text);
	}

	[Fact]
	public void PersonOffScreenHalfSecondStopsAndWalksAgainWhenSeen()
	{
		Host.Load("GamePlayScene1");
		Engine.Run(1f);
		GameObject man = Person(new Vector3(10, 1, 25));
		Renderer body = man.transform.GetChild(0).renderer;
		Vector3 behind = new Vector3(10, 1, 1);
		Engine.Run(0.1f);
		man.transform.position = behind;
		// As in the viewer's EnableDisable test, 0.3 s off screen is not enough and resets the
		// count, while the 0.6 s that follows does hide him.
		Engine.Run(0.3f);
		man.transform.position = new Vector3(10, 1, 25);
		Engine.Run(0.5f);
		Assert.True(body.enabled && man.collider.enabled && !man.rigidbody.isKinematic);
		man.transform.position = behind;
		Engine.Run(0.6f);
		Assert.False(body.enabled || man.collider.enabled);
		Assert.True(man.rigidbody.isKinematic);
		Vector3 p = man.transform.position;
		Engine.Run(0.5f);
		// While hidden, the rigidbody is kinematic and he stays put.
		Assert.Equal(p, man.transform.position);
		man.transform.position = new Vector3(10, 1, 25);
		Engine.Run(0.5f);
		Assert.True(body.enabled && man.collider.enabled && !man.rigidbody.isKinematic);
		// Once seen again he walks on, passing z 25.3 within half a second.
		Assert.True(man.transform.position.z > 25.3f);
	}

	static void Walks(MonoBehaviour beast, Vector3 way, string attack)
	{
		GameObject go = beast.gameObject;
		string before = Score;
		Engine.Run(0.1f);
		Vector3 p = go.transform.position;
		Engine.Run(0.5f);
		// Exactly 2 units in 0.5 s means 4 units a second along the expected way.
		Assert.True(Vector3.Distance(p + way * 2, go.transform.position) < 0.01f);
		// This spot touches the goat, which starts the attack clip and changes the score.
		go.transform.position = new Vector3(10, 0.5f, 10.9f);
		Engine.Frame();
		Assert.True(go.animation.IsPlaying(attack));
		Assert.NotEqual(before, Score);
		p = go.transform.position;
		Engine.Run(2.9f);
		// Frozen for 2.9 s and walking again by 3.1 s, so the attack pause lies in between.
		Assert.Equal(p, go.transform.position);
		Engine.Run(0.2f);
		Assert.True(go.animation.IsPlaying("walk"));
		Assert.NotEqual(p, go.transform.position);
		// Destroyed so that it cannot run into the next beast, which starts at the same spot.
		Object.Destroy(go);
	}

	static GameObject Beast()
	{
		GameObject go = Box("Cow", new Vector3(30, 0.5f, 30), Vector3.one);
		// Covers every clip name the animal and dinosaur scripts play.
		Clips(go, "walk", "hornAttack1", "roar", "TuskComboAttack", "bite", "attack");
		return go;
	}

	[Fact]
	public void AnimalsAndDinosaursWalkTheirWayAttackAndWalkAgain()
	{
		Host.Load("GamePlayScene1");
		Walks(Beast().AddComponent<AnimalScript>(), Vector3.right, "hornAttack1");
		AnimalScript lion = Beast().AddComponent<AnimalScript>();
		lion.animalType = AnimalScript.AnimalType.kLion;
		Walks(lion, Vector3.left, "roar");
		AnimalScript elephant = Beast().AddComponent<AnimalScript>();
		elephant.animalType = AnimalScript.AnimalType.kElephant;
		// Turned 90° yet still walking -x.
		elephant.transform.rotation = Quaternion.Euler(0, 90, 0);
		Walks(elephant, Vector3.left, "TuskComboAttack");
		Walks(Beast().AddComponent<DinosourScript>(), Vector3.left, "bite");
		DinosourScript dino = Beast().AddComponent<DinosourScript>();
		dino.type = DinosourScript.DinosourType.kDinosour2;
		dino.transform.rotation = Quaternion.Euler(0, 90, 0);
		// The second dinosaur, turned 90°, walks -z.
		Walks(dino, Vector3.back, "attack");
	}

	static GameObject Group(Vector3 at)
	{
		return (GameObject)Object.Instantiate(GameController.SharedController().trainGroup, at, Quaternion.identity);
	}

	[Fact]
	public void TrainHitStopsTheGroupAndOneNewGroupReplacesIt()
	{
		Host.Load("GamePlayScene1");
		GameObject group = Group(new Vector3(20, 1, 10));
		group.name = "Old";
		foreach (VehicleScript v in group.GetComponentsInChildren<VehicleScript>())
			v.startTime = 1;
		Rigidbody car = group.transform.GetChild(1).rigidbody;
		Engine.Run(0.9f);
		Assert.Equal(Vector3.zero, car.velocity);
		Engine.Run(0.2f);
		// The cars run at 30 units a second toward -x, into the goat.
		Assert.Equal(new Vector3(-30, 0, 0), car.velocity);
		Until(() => Score != "Score: 0");
		Assert.Equal("Score: 30", Score);
		Engine.Run(4.9f);
		Assert.Equal(Vector3.zero, car.velocity);
		// The stopped group stays for 4.9 s, and no replacement exists yet.
		Assert.Null(Host.Find("TrainGroup(Clone)"));
		Engine.Run(0.2f);
		Assert.False(group);
		// Renaming the one clone and then finding no other proves that only one new group was
		// made.
		Host.Find("TrainGroup(Clone)").name = "New";
		Assert.Null(Host.Find("TrainGroup(Clone)"));
	}

	static void End(float x)
	{
		// A tall trigger across the track at z 400 that reacts only to objects tagged "Train".
		Box("End", new Vector3(x, 1, 400), new Vector3(1, 4, 4), true).AddComponent<TrainEndScript>().checkTag = "Train";
	}

	[Fact]
	public void TrackEndTurnsTheGroupNotTwiceInASecondRoadEndDropsTruck()
	{
		Host.Load("GamePlayScene1");
		// Placed far from the goat at z 400, so only the track ends act on it.
		GameObject group = Group(new Vector3(100, 1, 400));
		Rigidbody car0 = group.transform.GetChild(0).rigidbody, car1 = group.transform.GetChild(1).rigidbody;
		GameObject truck = Box("Truck", new Vector3(30, 3, 30), Vector3.one, true);
		truck.AddComponent<Rigidbody>().useGravity = false;
		Mover(truck, 10, new Vector3(40, 3, 30)).StartMove();
		Box("RoadEnd", new Vector3(33, 3, 30), Vector3.one, true).AddComponent<VehicleEndScript>();
		Engine.Run(0.5f);
		Assert.Null(truck.GetComponent<hoMove>());
		// Running at 10 a second, the truck reaches the road end at x 33 within half a second,
		// loses its mover and drops, and it still exists after a further 0.6 s.
		Assert.True(truck.transform.position.y < 3);
		Engine.Run(0.6f);
		Assert.True(truck);
		// Three units behind the first car, which moves toward -x, so the group turns round to +x.
		End(car0.transform.position.x - 3);
		Until(() => car0.velocity.x > 0);
		Assert.Equal(30, car1.velocity.x, 3);
		// A second end reached within a second of the first does not turn the group back.
		End(car1.transform.position.x + 4);
		Engine.Run(0.5f);
		Assert.True(car0.velocity.x > 0);
		Assert.False(truck);
		Engine.Run(0.6f);
		// More than a second after the last turn, another end does turn it.
		End(car1.transform.position.x + 4);
		Engine.Run(0.3f);
		Assert.True(car0.velocity.x < 0);
	}

	[Fact]
	public void PlaneFliesAfterOneSecondDropsOnHitAndIsBackAtStartFiveSecondsLater()
	{
		Host.Load("GamePlayScene1");
		Vector3 start = new Vector3(30, 0.6f, 10);
		GameObject plane = Box("Plane", start, Vector3.one, true);
		Rigidbody body = plane.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.mass = 5;
		// The plane flies toward -x at 20 a second, into the goat.
		Mover(plane, 20, new Vector3(0, 0.6f, 10));
		plane.AddComponent<PlaneScript>();
		Engine.Run(0.9f);
		Assert.Equal(start, plane.transform.position);
		Until(() => Score != "Score: 0");
		Assert.Equal("Score: 50", Score);
		float x = plane.transform.position.x;
		Engine.Run(0.5f);
		// After the hit it is pushed back toward +x.
		Assert.True(plane.transform.position.x > x);
		// Still falling when it is reset.
		plane.transform.position += Vector3.up * 200;
		Engine.Run(4.5f);
		// Five seconds after the hit it is back at its start with zero velocity.
		Assert.Equal(start, plane.transform.position);
		Assert.Equal(Vector3.zero, body.velocity);
		Engine.Run(1.2f);
		// It sets off again, past x 29, within 1.2 s.
		Assert.True(plane.transform.position.x < 29);
	}

	static Huey Heli(bool upDown, Vector3 padAt)
	{
		GameObject heli = Scenes.Make("Huey", new Vector3(40, 0, 40));
		// The collider sits 1.51 up from the helicopter's origin.
		heli.AddComponent<BoxCollider>().center = new Vector3(0, 1.51f, 0);
		heli.AddComponent<Rigidbody>();
		Huey huey = heli.AddComponent<Huey>();
		huey.OnlyUpDown = upDown;
		Box("Pad", padAt, Vector3.one).AddComponent<PalletScript>().heli = huey;
		return huey;
	}

	[Fact]
	public void MovingPalletLiftsGoatFixedPalletBobsHelicopter()
	{
		Host.Load("GamePlayScene1");
		GameObject pallet = Box("Pallet", new Vector3(10, -0.1f, 10), new Vector3(2, 0.2f, 2));
		pallet.tag = "PalletTag";
		pallet.layer = 13;
		// Tag, layer and the moving flag make the pallet a lift: within 1.5 s it carries the goat
		// up to 5.5–5.6.
		pallet.AddComponent<PalletScript>().movingPallet = true;
		Engine.Run(1.5f);
		Assert.InRange(Goat.position.y, 5.5f, 5.6f);
		Assert.True(pallet.transform.position.y > 4);
		// With the goat stepped off, the pallet sinks back to 0 and the goat lands at 0.5.
		Goat.position = new Vector3(14, 5.5f, 10);
		Engine.Run(1f);
		Assert.True(pallet.transform.position.y <= 0);
		Assert.Equal(0.5f, Goat.position.y, 1);
		// Up-and-down mode: the helicopter bobs between 8 and 0 for as long as the goat is near
		// its pad.
		Transform heli = Heli(true, new Vector3(15, 0.5f, 10)).transform;
		Until(() => heli.position.y >= 8);
		Until(() => heli.position.y <= 0);
		// Left on the way up, it falls past 0 faster than 0.1 a step.
		Until(() => heli.position.y >= 6);
		Goat.position = new Vector3(20, 0.6f, 10);
		// Once the goat moves away, the helicopter goes kinematic and ends at or below 0.
		Until(() => heli.rigidbody.isKinematic);
		Engine.Run(1f);
		Assert.True(heli.position.y <= 0);
	}

	[Fact]
	public void HelicopterLaunchesOnceToElevenThenFollowsItsWay()
	{
		Host.Load("GamePlayScene1");
		Transform heli = Heli(false, new Vector3(11, 0.5f, 10)).transform;
		Mover(heli.gameObject, 20, new Vector3(40, 11, 45), new Vector3(40, 11, 50));
		Until(() => heli.position.z > 40);
		// The helicopter rises to height 11 first and only then follows its waypoints.
		Assert.Equal(11, heli.position.y, 0);
		Engine.Run(1f);
		Assert.Equal(new Vector3(40, 11, 50), heli.position);
		Touch(Goat.gameObject, new Vector3(10, 0.6f, 10));
		Engine.Run(0.1f);
		// A second touch near the pad does not move it again, since it launches once.
		Assert.Equal(new Vector3(40, 11, 50), heli.position);
	}
}
