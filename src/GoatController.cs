/*
 * Drives a player-controlled goat through a GoatState value. The public Run, Walk, BecomeIdle,
 * Jump, Attack and Explode calls change that state, and FixedUpdate turns the state plus movingVec
 * into rigidbody velocity or forces. Update either lifts the goat on a pallet or clamps x and z to
 * per-scene bounds. Timed changes run as coroutines: a jump descends after its clip length, an
 * explosion descends after 1.5 s, and terrain contact ends either fall. Hit turns a struck
 * object's name into a score, sound, counter and optional particle. CreateRagdoll swaps the model
 * for a ragdoll, after which hasDied sends steering to ragdollBack; Start must run before any
 * PlayAnimation call because it fills the clip-name list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoatController : MonoBehaviour {

	/// <summary>
	/// FixedUpdate branches on this value, and each public call accepts only certain states. Dying
	/// is the short step between CreateRagdoll and DieComplete, which then sets Death.
	/// </summary>
	public enum GoatState {
		kGoatStateIdle,
		kGoatStateWalking,
		kGoatStateRunning,
		kGoatStateDeath,
		kGoatStateTurnLeft,
		kGoatStateTurnRight,
		kGoatStateAttack,
		kGoatStateAngry,
		kGoatStateJumpingUp,
		kGoatStateJumpingDown,
		kGoatStateExploding,
		kGoatStateExplodingDown,
		kGoatStateHowl,
		kGoatStateDying
	}

	public GameObject model;
	public GameObject ragdoll;
	public GameObject ragdollBack;
	public GameObject shadow;
	public GameObject rider;
	public GameObject riderRagdoll;
	public GameObject lightEffect;
	public GameObject frownEffect;
	public GameObject smileEffect;
	public GameObject[] effects;

	/// <summary>
	/// The first instance to run Awake is stored here and returned by SharedController; later
	/// instances leave it unchanged, and nothing in this class clears it.
	/// </summary>
	static GoatController sharedInstance;

	/// <summary>
	/// Holds clip names in the order the model's Animation component enumerates them. Every numeric
	/// index passed to PlayAnimation depends on that clip order.
	/// </summary>
	private List<string> animations;
	private GoatState state;
	/// <summary>
	/// The last Run or Walk input. x is a turn rate in degrees per second, and y is a forward speed
	/// that FixedUpdate scales by 1.5.
	/// </summary>
	private Vector2 movingVec = Vector2.zero;
	/// <summary>
	/// Set in Start to half the collider's height. IsGrounded casts this far plus 0.1 straight
	/// down.
	/// </summary>
	private float distToGround;
	private float prevYPos;
	private float maxLimit = 298f;
	/// <summary>
	/// These four bounds are applied in Update only when the goat is neither being lifted nor
	/// standing on a pallet. Start picks their values per scene.
	/// </summary>
	private float xUpLimit;
	private float xDownLimit;
	private float zDownLimit;
	private float zUpLimit;
	/// <summary>
	/// Counts IsGrounded calls so that the raycast runs on every second call only.
	/// </summary>
	private int rayCastCount;
	[HideInInspector]
	public bool hasDied;
	[HideInInspector]
	public bool isElevating;
	/// <summary>
	/// The cached raycast result, returned by IsGrounded on calls that skip the cast. It is false
	/// until the first cast.
	/// </summary>
	private bool lastRaycastValue;
	/// <summary>
	/// Stays true while the attack clip plays, so that Run, Walk and BecomeIdle change state
	/// without cutting the clip. GetToIdle clears it.
	/// </summary>
	private bool isAttackingAnim;

	/// <summary>
	/// Set by IsOnPallet whenever its ray hits a pallet-tagged object. While it is set, Update caps
	/// the height at 5.5 instead of clamping x and z.
	/// </summary>
	private bool onPallet;
	
	/// <summary>
	/// Hides every effect and the shadow at load; Hit and PlaySmiley activate them later. A null
	/// entry in effects would throw here.
	/// </summary>
	void Awake() {
		if (sharedInstance == null) {
			sharedInstance = this;
		}
		for (int i = 0; i < effects.Length; i++) {
			effects[i].SetActive(false);
		}
		if (shadow) {
			shadow.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		// Baseline height for the first IsGoingDown comparison.
		prevYPos = transform.position.y;
		animations = new List<string> ();
		state = GoatState.kGoatStateIdle;
		distToGround = collider.bounds.extents.y;
		xUpLimit = 497f;
		xDownLimit = 1.5f;
		zUpLimit = 498f;
		zDownLimit = 5f;
		// These two scenes use a different boundary box; every other scene keeps the defaults
		// above.
		if(Application.loadedLevelName == "GamePlayScene2" || Application.loadedLevelName == "GamePlayScene4")
		{
			xUpLimit = 496f;
			xDownLimit = -1.1f;
			zUpLimit = 498f;
			zDownLimit = 1.39f;
		}
		isAttackingAnim = false;
		GetAllAnimations ();
		// With no Controller the rider stays visible. With a Controller, the rider is hidden
		// unless this is the pro version and GetRiderValue is false.
		if(Controller.SharedController())
		{
			if(!Controller.SharedController().isProVersion || Controller.SharedController().GetRiderValue())
			{
				rider.SetActive(false);
			}
		}
		onPallet = false;
	}

	/// <summary>
	/// Terrain contact ends a fall. A jump descent returns to Idle. An explosion descent becomes
	/// Death, and GetBackExplodeNormal calls BecomeIdle 2 s later; that call is accepted because
	/// hasDied is still false.
	/// </summary>
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.CompareTag("TerrainTag")) {
			if(state == GoatState.kGoatStateJumpingDown)
				state = GoatState.kGoatStateIdle;
			else if(state == GoatState.kGoatStateExplodingDown)
			{
				state = GoatState.kGoatStateDeath;
				StartCoroutine(GetBackExplodeNormal(2.0f));
			}
		}
		else if(other.gameObject.name == "Gas_Tank")
		{
			// Renaming the tank stops later collisions from firing this branch again. Hit then
			// matches the object by its "Gas_Tank2" entry, which is checked before "Gas_Tank".
			other.gameObject.name = "Gas_Tank2";
			SoundManager.SharedController().PlayExplosionSound();
			// The effect is reparented to the goat and moved to its position. Toggling it off and
			// then on restarts it even if it is already active.
			GameController.SharedController().explosionEffect.transform.parent = transform;
			GameController.SharedController().explosionEffect.transform.position = transform.position;
			GameController.SharedController().explosionEffect.SetActive(false);
			GameController.SharedController().explosionEffect.SetActive(true);
			if(Controller.SharedController())
			{
				Controller.SharedController().IncreaseGasTankHit();
			}
			StartCoroutine(StartExplosion());
		}
	}

	/// <summary>
	/// Waits 1 s after the tank hit, then applies the blast within 20 units of the collider's
	/// centre.
	/// </summary>
	IEnumerator StartExplosion()
	{
		yield return new WaitForSeconds(1.0f);
		ExplosionDamage(collider.bounds.center, 20.0f);
	}

	/// <summary>
	/// Sends AddExplosionForce to each collider in the sphere that is not the goat itself or
	/// terrain and has an ObjectScript or HumanScript. The goat's current position, not center, is
	/// passed as the blast origin. DontRequireReceiver keeps a missing handler from raising an
	/// error.
	/// </summary>
	void ExplosionDamage(Vector3 center, float radius) {
		Collider[] hitColliders = Physics.OverlapSphere(center, radius);
		for (int i = 0; i < hitColliders.Length; i++) {
			if(hitColliders[i].gameObject != gameObject && hitColliders[i].tag != "TerrainTag")
			{
				if(hitColliders[i].gameObject.GetComponent<ObjectScript>() || hitColliders[i].gameObject.GetComponent<HumanScript>())
				{
					hitColliders[i].SendMessage("AddExplosionForce", transform.position, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// While the pallet check reports lifting, the goat rises 0.1 units per frame, so about 6
		// units per second at 60 fps.
		isElevating = IsOnPallet();
		if(isElevating)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
		}
		else
		{
			// Reached when the pallet ray hit at a height of 5.5 or more, so the height is capped
			// at 5.5 and the x/z clamp is skipped.
			if(onPallet && !isElevating)
			{
				if(transform.position.y > 5.5f)
				{
					transform.position = new Vector3(transform.position.x, 5.5f, transform.position.z);
				}
			}
			else
			{
			// In the default scenes, for example, an x of 500 is pulled back to 497 and an x of 0
			// is pushed up to 1.5.
			if(transform.position.x > xUpLimit)
			{
				transform.position = new Vector3(xUpLimit, transform.position.y, transform.position.z);
			}
			else if(transform.position.x < xDownLimit)
			{
				transform.position = new Vector3(xDownLimit, transform.position.y, transform.position.z);
			}


			if(transform.position.z > zUpLimit)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, zUpLimit);
			}
			else if(transform.position.z < zDownLimit)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, zDownLimit);
			}
			}
		}
	}

	void FixedUpdate() {
		// Zeroing velocity keeps physics from working against the lift that Update applies.
		if(isElevating)
		{
			rigidbody.velocity = Vector3.zero;
			return;
		}

		Rigidbody rigid = null;
		Transform trans = null;
		float power = 100000f;

		// After death the goat's own rigidbody has been destroyed, so steering drives the
		// ragdoll's back body. The explosion push also drops from 100000 to 200.
		if(hasDied)
		{
			rigid = ragdollBack.rigidbody;
			trans = ragdollBack.transform;
			power = 200f;
		}
		else
		{
			rigid = rigidbody;
			trans = transform;
		}

		if(state == GoatState.kGoatStateWalking || state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateAttack)
		{
			Vector3 fr = transform.TransformDirection(Vector3.forward);
			
			if(hasDied)
			{
				// After death, fr.z is replaced by the signs of the input. If |x| is under 30 it
				// becomes 0; if x and y have opposite signs it becomes 1; if they have the same
				// sign it becomes -1. The value is then negated when the body faces negative x.
				// For example, input (50, 10) gives -1, which becomes 1 if fr.x is -0.4. With |x|
				// of 30 or more and y of 0, no branch matches and fr.z stays as it was.
				if(movingVec.x < 30 && movingVec.x > -30)
				{
					fr.z = 0;
				}
				else if(movingVec.x < 0 && movingVec.y > 0 || movingVec.x > 0 && movingVec.y < 0)
				{
					fr.z = 1;
				}
				else if(movingVec.x < 0 && movingVec.y < 0 || movingVec.x > 0 && movingVec.y > 0)
				{
					fr.z = -1;
				}
				
				if(fr.z != 0 && fr.x < 0)
				{
					fr.z = fr.z * -1;
				}
			}
			
			// Velocity is replaced, not added to, on each step, so any vertical speed is
			// overwritten too. For example, y = 10 gives a speed of 15 along fr.
			trans.Rotate(0, movingVec.x * Time.deltaTime, 0);
			rigid.velocity = fr * movingVec.y * 1.5f;
		}
		else if(state == GoatState.kGoatStateExploding)
		{
			rigid.AddExplosionForce(power, trans.position,10.0f);
		}
		else if (state == GoatState.kGoatStateJumpingUp) {
			// At the default 0.02 s physics step this adds 440 upward each step. The descent below
			// adds 1000 downward.
			rigid.AddForce(Vector3.up * Time.deltaTime * 22000);
		} 
		if ((state == GoatState.kGoatStateJumpingDown) && (state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown)) {
			rigid.AddForce(Vector3.down * Time.deltaTime * 50000);
		}
		// When the goat is off the ground and not jumping, the vertical speed is forced to -10.
		// The early return skips both the ExplodingDown push and the Attack stop below.
		if (transform.position.y > 1f && (state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateJumpingDown)) {
			if(transform.position.y > 0.35f && !IsGrounded()) {
				rigid.velocity = new Vector3(rigid.velocity.x, -10f, rigid.velocity.z);
				return;
			}
		}
		if(state == GoatState.kGoatStateExplodingDown)
		{
			rigid.AddForce(Vector3.down * Time.deltaTime * 50000);
		}
		else if(state == GoatState.kGoatStateAttack)
		{
			// This zeroes the velocity that the walking branch set earlier in the same step, so an
			// attack holds the goat in place.
			rigid.velocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Returns null until some instance has run Awake.
	/// </summary>
	public static GoatController SharedController() {
		return sharedInstance;
	}

	public GoatState State {
		get {	
			return state;
		}
	}

	/// <summary>
	/// Reports the last requested forward speed, not the rigidbody's actual speed.
	/// </summary>
	public float Speed {
		get {	
			return movingVec.y;
		}
	}

	IEnumerator BecomeIdleAgain(float delay) {
		yield return new WaitForSeconds (delay);
		BecomeIdle();
	}
	
	/// <summary>
	/// Plays the attack clip without changing state, so movement continues during it. GetToIdle
	/// fires after the clip's length and restores the clip that matches the state at that time.
	/// </summary>
	public void Attack() {
		if(!hasDied)
		{
			if (state == GoatState.kGoatStateIdle || state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateWalking)
			{
				float time = PlayAnimation(10);
				isAttackingAnim = true;
				StartCoroutine(GetToIdle(time));
			}
		}
	}

	/// <summary>
	/// Only Idle, Running and Walking get their own clip back; any other state keeps the attack
	/// clip. If the goat died meanwhile, the flag stays set.
	/// </summary>
	IEnumerator GetToIdle(float delay) {
		yield return new WaitForSeconds(delay);
		if(!hasDied)
		{
			if(state == GoatState.kGoatStateIdle)
			{
				PlayAnimation(1);
			}
			else if(state == GoatState.kGoatStateRunning)
			{
				PlayAnimation(2);
				// The rider clip is restarted only when it has stopped, so a loop already running
				// is not reset.
				if(rider.animation.isPlaying == false)
				{
					rider.animation.Play();
				}
			}
			else if(state == GoatState.kGoatStateWalking)
			{
				PlayAnimation(8);
				if(rider.animation.isPlaying == false)
				{
					rider.animation.Play();
				}
			}
			isAttackingAnim = false;
		}
	}
	
	/// <summary>
	/// movingVec is always updated, so repeated calls keep steering. State, sound and clip change
	/// only when entering Running from a state other than a jump, Attack or an explosion. Death is
	/// not excluded, which lets input keep moving the ragdoll after death with no clip change.
	/// </summary>
	public void Run(Vector2 moveVelocity) {
		movingVec = moveVelocity;

		if (state != GoatState.kGoatStateRunning && state != GoatState.kGoatStateJumpingUp && state != GoatController.GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateAttack && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown) {
			state = GoatController.GoatState.kGoatStateRunning;
			SoundManager.SharedController().PlayGoatMove();
			
			if(!hasDied && !isAttackingAnim)
			{
				PlayAnimation(2);
			if(rider.animation.isPlaying == false)
			{
				rider.animation.Play();
			}
			}
		}
	}
	
	/// <summary>
	/// Behaves like Run but uses Walking and clip 8.
	/// </summary>
	public void Walk(Vector2 moveVelocity) {
		movingVec = moveVelocity;
		
		if (state != GoatState.kGoatStateWalking && state != GoatState.kGoatStateJumpingUp && state != GoatController.GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateAttack && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown) {
			state = GoatController.GoatState.kGoatStateWalking;
			SoundManager.SharedController().PlayGoatMove();
			
			if(!hasDied && !isAttackingAnim)
			{
			PlayAnimation(8);
				if(rider.animation.isPlaying == false)
				{
					rider.animation.Play();
				}
			}
		}
	}
	
	/// <summary>
	/// Ignored when already Idle, when Dying, or in Death after hasDied is set. Otherwise it sets
	/// Idle even mid-jump or mid-explosion, and the pending JumpDown or ExplodeDown then finds a
	/// state it leaves alone.
	/// </summary>
	public void BecomeIdle() {
		if (!(state == GoatState.kGoatStateIdle || state == GoatState.kGoatStateDying || (state == GoatState.kGoatStateDeath && hasDied))) {
			state = GoatState.kGoatStateIdle;
			SoundManager.SharedController().StopGoatMove();

			if(!hasDied && !isAttackingAnim)
			{
				PlayAnimation(1);
				if(rider.animation.isPlaying == true)
				{
					// Stopping and rewinding makes the rider clip start from its first frame the
					// next time it plays.
					rider.animation.Stop();
					rider.animation.Rewind();
				}
			}
		}
	}
	
	/// <summary>
	/// The name is matched by case-sensitive substring in the fixed order below, and the first
	/// match wins. For example, "Carrot" is tested before "Car", and "Box2" can only be reached
	/// inside the "Box" branch. A name that matches nothing still reports a score of 0 with an
	/// empty label. The particle indices used below require effects to have at least 9 entries.
	/// </summary>
	public void Hit(string name) {
		
		if(state == GoatState.kGoatStateExploding || state == GoatState.kGoatStateExplodingDown || state == GoatState.kGoatStateDeath || state == GoatState.kGoatStateDying || hasDied)
		{
		}
		else if(state == GoatState.kGoatStateExploding && state == GoatState.kGoatStateExplodingDown)
		{
			return;
		}
		int score = 0;
		string point = string.Empty;
		
		GameObject particle = null;
		
		if(name.Contains("Barrel")){
			score = 1;
			point = "Barrel";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Bench")){
			score = 1;
			point = "Bench";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("cops")){
			// A police hit scores nothing and takes time off through DecreaseTime. The frown
			// effect shows only in scenes 1 and 3.
			score = 0;
			point = "Police";
			SoundManager.SharedController().PlayMetalSound();
			GameController.SharedController().DecreaseTime();
			
			if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene3")
			{
				particle = frownEffect;
			}
		}
		else if(name.Contains("Crate")){
			score = 1;
			point = "Crate";
			if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene3")
			{
				particle = effects[6];
			}
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Pack")){
			score = 1;
			point = "Pack";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Gas_Tank2")){
			score = 5;
			point = "Gas Tank";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Ladder")){
			score = 2;
			point = "Ladder";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Lumber")){
			score = 4;
			point = "Lumber";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Pumpkin")){
			score = 2;
			point = "Pumpkin";
			SoundManager.SharedController().PlayWoodSound();
			if(Controller.SharedController())
			{
				Controller.SharedController().IncreasePumpkin();
			}
		}
		else if(name.Contains("Watermelon")){
			score = 2;
			point = "Watermelon";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Well")){
			score = 5;
			point = "Well";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Rock")){
			score = 2;
			point = "Rock";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Trough")){
			score = 4;
			point = "Trough";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Straw")){
			score = 4;
			point = "Straw";
			SoundManager.SharedController().PlayWoodSound();
			if(Controller.SharedController())
			{
				Controller.SharedController().IncreaseStraw();
			}
		}
		else if(name.Contains("Pallet")){
			score = 1;
			point = "Pallet";
		SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Box")){
			score = 1;
			point = "Box";
		SoundManager.SharedController().PlayWoodSound();
			// Box2 shows effect 6 in every scene, and Box1 shows effect 7 only in scenes 2 and 4.
			if(name.Contains("Box2"))
			{
				particle = effects[6];
			}
			else if(name.Contains("Box1"))
			{
				if(Application.loadedLevelName == "GamePlayScene2" || Application.loadedLevelName == "GamePlayScene4")
				{
					particle = effects[7];
				}
			}
		}
		else if(name.Contains("Pipe")){
			score = 5;
			point = "Pipe";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Road_Barrier")){
			score = 5;
			point = "Road Barrier";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Signboard")){
			score = 3;
			point = "Signboard";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Streetlight")){
			score = 3;
			point = "Streetlight";
			SoundManager.SharedController().PlayMetalSound();
		SoundManager.SharedController().PlayShockClip();
			if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene3")
			{
				particle = effects[2];
			}
			if(Controller.SharedController())
			{
				Controller.SharedController().IncreaseStreelights();
			}
		}
		else if(name.Contains("Tire")){
			score = 1;
			point = "Tire";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Cabbage")){
			score = 1;
			point = "Cabbage";
			SoundManager.SharedController().PlayWoodSound();
			if(Controller.SharedController())
			{
				Controller.SharedController().IncreaseCabbages();
			}
		}
		else if(name.Contains("Cliff")){
			score = 2;
			point = "Cliff";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Carrot")){
			score = 1;
			point = "Carrot";
			SoundManager.SharedController().PlayWoodSound();
			// A carrot adds time and shows the light effect in every scene.
			GameController.SharedController().IncreaseTime();
			
			particle = lightEffect;
			if(Controller.SharedController())
			{
				Controller.SharedController().IncreaseCarrots();
			}
		}
		else if(name.Contains("Trash")){
			score = 1;
			point = "TrashCan";
			SoundManager.SharedController().PlayMetalSound();
		SoundManager.SharedController().PlaySnowClip();
			if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene3")
			{
				particle = effects[4];
			}
		}
		else if(name.Contains("Tree")){
			score = 10;
			point = "Tree";
		SoundManager.SharedController().PlayTreeSound();
		SoundManager.SharedController().PlayFallingLeavesClip();
			particle = effects[0];
		}
		else if(name.Contains("Umbrella")){
			score = 3;
			point = "Umbrella";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Powrbox")){
			score = 2;
			point = "Powerbox";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Gas_Banner")){
			score = 15;
			point = "Gas Banner";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Grill")){
			score = 2;
			point = "Grill";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Gas_Tank")){
			score = 5;
			point = "Gas Tank";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Gas_bottle")){
			score = 2;
			point = "Gas Bottle";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Fence") || name.Contains("fence")){
			score = 2;
			point = "Fence";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Hydrant")){
			score = 2;
			point = "Hydrant";
			SoundManager.SharedController().PlayMetalSound();
		if(Controller.SharedController())
			{
				Controller.SharedController().IncreaseHydrants();
			}
		}
		else if(name.Contains("Mailbox")){
			score = 2;
			point = "Mailbox";
			SoundManager.SharedController().PlayMetalSound();
			SoundManager.SharedController().PlayBoltClip();
			particle = effects[5];
			if(Controller.SharedController())
			{
				Controller.SharedController().IncreaseMailboxes();
			}
		}
		else if(name.Contains("Metal_Fance")){
			score = 5;
			point = "Metal Fence";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Car")){
			score = 10;
			point = "Car";

		SoundManager.SharedController().PlayMetalSound();
		SoundManager.SharedController().PlayCarHitClip();
			if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene3")
			{
				particle = effects[3];
			}
		}
		else if(name.Contains("Tractor")){
			score = 15;
			point = "Tractor";
			SoundManager.SharedController().PlayMetalSound();
		SoundManager.SharedController().PlayCarHitClip();
			// In scenes 1 and 3 the tractor shares the car's effect; all other scenes use effect
			// 8.
			if(Application.loadedLevelName == "GamePlayScene1" || Application.loadedLevelName == "GamePlayScene3")
			{
				particle = effects[3];
			}
			else
			{
				particle = effects[8];
			}
		}
		else if(name.Contains("Train")){
			score = 30;
			point = "Train";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Plane")){
			score = 50;
			point = "Plane";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Huey")){
			score = 50;
			point = "Helicopter";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Container")){
			score = 5;
			point = "Container";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("wall") || name.Contains("Wall")){
			score = 2;
			point = "Wall";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Billboard")){
			score = 5;
			point = "Billboard";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Angela") || name.Contains("Jadine")){
			score = 15;
			point = "Woman";
			SoundManager.SharedController().PlayAudienceSound();
		}
		else if(name.Contains("Audience") || name.Contains("Man")){
			score = 15;
			point = "Man";
			SoundManager.SharedController().PlayAudienceSound();
		}
		else if(name.Contains("hana") || name.Contains("mimi") || name.Contains("nana") ){
			score = 15;
			point = "Girl";
			SoundManager.SharedController().PlayAudienceSound();
		}
		else if(name.Contains("Cow")){
			score = 5;
			point = "Cow";
		SoundManager.SharedController().PlayCowSound();
			if(Controller.SharedController())
			{
				Controller.SharedController().IncreaseCows();
			}
		}
		else if(name.Contains("Chicken")){
			score = 2;
			point = "Chicken";
		}
		else if(name.Contains("Horse")){
			score = 5;
			point = "Horse";
		SoundManager.SharedController().PlayHorseSound();
			if(Controller.SharedController())
			{
				Controller.SharedController().IncreaseHorsesHit();
			}
		}
		else if(name.Contains("Sheep")){
			score = 5;
			point = "Sheep";
		SoundManager.SharedController().PlaySheepSound();
			if(Controller.SharedController())
			{
				Controller.SharedController().IncreaseSheepHit();
			}
		}
		else if(name.Contains("Corn")){
			score = 1;
			point = "Corn";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("T-72")){
			score = 20;
			point = "Tank";
			SoundManager.SharedController().PlayMetalSound();
		}
		
		if(particle != null)
		{
			// The effect shows for 1.5 s, after which HideEffect deactivates it.
			particle.SetActive(true);
			StartCoroutine(HideEffect(1.5f, particle));
		}
		
		// Every hit is reported here, including a score of 0.
		GameController.SharedController().UpdateScore(score, point);
	}
	
	IEnumerator HideEffect(float delay, GameObject effect) {
		yield return new WaitForSeconds (delay);
		effect.SetActive(false);
	}
	
	/// <summary>
	/// Accepted from any state except the jump states and Death. After clip 9's length, JumpDown
	/// switches to the descent if the goat is still rising, and terrain contact then returns it to
	/// Idle.
	/// </summary>
	public void Jump() {
		if (state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateJumpingDown) {
			state = GoatState.kGoatStateJumpingUp;
			
			float time = PlayAnimation(9);
			
			StartCoroutine(JumpDown(time));
			if(rider.animation.isPlaying == true)
			{
				rider.animation.Stop();
			}
		}
	}
	
	/// <summary>
	/// After the delay, plays clip 2 for jump or running states and clip 1 for everything else.
	/// </summary>
	IEnumerator ChangeToNormalAnim(float delay) {
		yield return new WaitForSeconds (delay);
		if (state == GoatState.kGoatStateJumpingUp || state == GoatState.kGoatStateJumpingDown || state == GoatState.kGoatStateRunning) {
			PlayAnimation(2);
		} else {
			PlayAnimation(1);
		}
	}
	
	/// <summary>
	/// Leaves the state unchanged if something else, such as BecomeIdle, already moved it off
	/// JumpingUp.
	/// </summary>
	IEnumerator JumpDown(float delay) {
		yield return new WaitForSeconds (delay);
		
		if (state == GoatState.kGoatStateJumpingUp) {
			state = GoatState.kGoatStateJumpingDown;
			PlayAnimation(0);
			if(rider.animation.isPlaying == true)
			{
				rider.animation.Stop();
			}
		}
	}

	/// <summary>
	/// Plays clip 5 and switches to ExplodingDown after 1.5 s. FixedUpdate pushes the goat during
	/// Exploding and drives it down during ExplodingDown until terrain contact sets Death.
	/// </summary>
	public void Explode() {
		if (state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown) {
			state = GoatState.kGoatStateExploding;
			PlayAnimation(5);
			
			StartCoroutine(ExplodeDown(1.5f));
		}
	}
	
	IEnumerator ExplodeDown(float delay){
		yield return new WaitForSeconds (delay);
		if(state == GoatState.kGoatStateExploding)
		{
			state = GoatState.kGoatStateExplodingDown;
		}
	}
	
	/// <summary>
	/// Each AnimationState yielded by the component is one clip, and its name is appended in
	/// iteration order.
	/// </summary>
	void GetAllAnimations() {
		foreach (AnimationState anim in model.animation) {
			animations.Add(anim.name);
		}
	}
	
	/// <summary>
	/// Stops every clip before playing the one at the given index. It returns that clip's length in
	/// seconds, which the coroutines use as their delay. An index past the number of clips throws.
	/// </summary>
	float PlayAnimation(int index) {
		model.animation.Stop ();
		model.animation.Play(animations[index]);
		return model.animation.GetClip(animations[index]).length;
	}
	
	/// <summary>
	/// After setting Idle, Run with a zero vector moves the goat into Running at zero speed.
	/// BecomeIdle, by contrast, returns at once because the state is already Idle, so the clip and
	/// the move sound are left unchanged.
	/// </summary>
	IEnumerator GetBackToNormal(float delay) {
		yield return new WaitForSeconds (delay);
		if(state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateDying)
		{
		state = GoatState.kGoatStateIdle;
			if(GameController.SharedController().isUsingControls)
			{
				Run(Vector2.zero);
			}
			else
			{
				BecomeIdle();
			}
		}
	}

	IEnumerator GetBackExplodeNormal(float delay) {
				yield return new WaitForSeconds (delay);
				BecomeIdle ();
	}
	
	/// <summary>
	/// Sets the default wrap mode on the whole Animation component rather than on one clip.
	/// </summary>
	void MakeAnimationLoopable(bool loopable) {
		if (loopable) {
			model.animation.wrapMode = WrapMode.Loop;
		}
		else {
			model.animation.wrapMode = WrapMode.Once;
		}
	}

	/// <summary>
	/// Only even-numbered calls cast, so the result can lag by one call. The very first call
	/// returns false.
	/// </summary>
	bool IsGrounded() {
		rayCastCount++;
		
		if (rayCastCount % 2 == 0) {
			lastRaycastValue = Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
		}
		return lastRaycastValue;
	}
	
	/// <summary>
	/// Runs once, from any state other than Death, Dying or an explosion. It hides the shadow and
	/// rider, swaps the model for the ragdoll, destroys the goat's rigidbody, disables its capsule,
	/// and hands the main camera to ragdollBack.
	/// </summary>
	public void CreateRagdoll () {
		if (state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateDying) {
			state = GoatState.kGoatStateDying;
			rigidbody.velocity = Vector3.zero;
			
			CapsuleCollider capsuleCol = gameObject.GetComponent<CapsuleCollider>();
			capsuleCol.radius = 0.95f;

			if(shadow)
			{
				shadow.SetActive(false);
			}
			if(rider)
			{
				rider.SetActive(false);
			}
			// As in Start: the rider shows with no Controller, or for pro with the rider value off.
			if(!Controller.SharedController() || (Controller.SharedController().isProVersion && !Controller.SharedController().GetRiderValue()))
			{
				if(riderRagdoll)
				{
					riderRagdoll.SetActive(true);
					// Reparenting to the goat's parent stops the rider ragdoll from following the
					// goat's transform.
					riderRagdoll.transform.parent = transform.parent;
				}
			}
			model.SetActive(false);
			ragdoll.SetActive(true);

			Destroy(rigidbody);
			CapsuleCollider capsule = gameObject.GetComponent<CapsuleCollider>();
			capsule.enabled = false;

			// The camera is detached from the goat before it is set up to follow the ragdoll's
			// back.
			Camera.main.transform.parent = transform.parent;
			Camera.main.GetComponent<CameraScript>().SetupForRagdoll(ragdollBack.transform);
			StartCoroutine(DieComplete(0.0001f));
		}
	}

	/// <summary>
	/// Once hasDied is set, FixedUpdate steers ragdollBack and BecomeIdle no longer leaves Death.
	/// </summary>
	IEnumerator DieComplete(float delay) {
		yield return new WaitForSeconds(delay);
		state = GoatState.kGoatStateDeath;
		hasDied = true;
	}

	/// <summary>
	/// Compares the height with the value stored at the previous call, then stores the new height,
	/// so each call reports movement since the last one.
	/// </summary>
	bool IsGoingDown()
	{
		if (transform.position.y < prevYPos) {
			prevYPos = transform.position.y;
			return true;
		} else {
			prevYPos = transform.position.y;
			return false;
		}
	}

	/// <summary>
	/// Casts 1 unit down against layer 13 only. On a pallet-tagged hit it sets onPallet, then asks
	/// the pallet to Elevate below a height of 5.5 or to StopElevate at or above it. Any other hit,
	/// or no hit, clears onPallet. The hit object must carry a PalletScript.
	/// </summary>
	bool IsOnPallet()
	{
		RaycastHit hit;
		int mask = 1 << 13;
		
		if (Physics.Raycast(transform.position, -Vector3.up, out hit, 1, mask))
		{
			if(hit.transform.tag == "PalletTag")
			{
				onPallet = true;
				if(transform.position.y < 5.5){
				hit.transform.gameObject.GetComponent<PalletScript>().Elevate();
				return true;
				}
				else{
				hit.transform.gameObject.GetComponent<PalletScript>().StopElevate();
				return false;
				}
			}
		}
		
		onPallet = false;
		return false;
	}

	/// <summary>
	/// Restarts the smile effect and its 1.5 s hide timer. Because both coroutine calls use the
	/// string name, the pending timer is stopped, so repeated calls keep the effect showing longer.
	/// </summary>
	public void PlaySmiley()
	{
		smileEffect.SetActive(false);
		smileEffect.SetActive(true);
		StopCoroutine("StopSmiley");
		StartCoroutine("StopSmiley");
	}
	
	IEnumerator StopSmiley() {
		yield return new WaitForSeconds(1.5f);
		smileEffect.SetActive(false);
	}
}
