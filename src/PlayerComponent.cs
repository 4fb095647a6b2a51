using UnityEngine;


// components are snippets of functionatility that can be added to game object in the Hierarchy
public class PlayerComponent : MonoBehaviour {
	public GameObject iShield;
	public float iSpeed;
	public int life = 4;
	public int speed = 2;
	public int weapon = 1;
	public int shield = 1;

	// Material being used in the Game Object
	Material mMaterial;

	// Current time in the animation
	float mTime;
	
	float shieldProtectionTime;

	// CurrentPlayer which is set to be self:
	// if you add the class in the Heirarchy (it should be attached to some object)
	// the CurrentPlayer static component gets set to this class instance
	public static PlayerComponent CurrentPlayer;
	
	// Private instance variable to hold the score
	// Readonly property that gives public access to current score
	private int score;
	/// <summary>
	/// Read-only to other scripts; the score changes only through AddScore and is reset to 0 in
	/// Start.
	/// </summary>
	public int Score {
		get { return score; }
	}
	
	// Awake gets called when we add a PlayerComponent to the game object --> gets called before all the other activities
	void Awake() {
		// See if the CurrentPlayer is not instantiated, then
		// Set the CurrentPlayer to "this"
		if ( CurrentPlayer == null ) {
			// Only the first PlayerComponent to wake becomes CurrentPlayer; any later one destroys
			// its whole game object.
			CurrentPlayer = this;
		}
		else {
			// Otherwise, if CurrentPlayer already exists in the game by default
			// It means there are already instances in the game
			// This means we don't need more CurrentPlayers in the game, 
			// so we destroy gameObject
			Destroy(gameObject);				
		}
	}
	// Script for the shield
	public GameObject shieldGameObject;
	
	public AudioClip explosionSound;
	public AudioClip gunShootSound;
	public AudioClip bonusPickupSound;
	
	public ScoreManager scrManager;

	
	// Use this for initialization
	void Start () {
		// Reading renderer.material gives this object its own material instance, so scrolling the
		// offset affects only this shield.
		mMaterial = iShield.renderer.material; // we get the material component of the iShield

		// reset time
		mTime = 0.0f;
		
		shieldGameObject.SetActive(false);
		currentRoll = 0;
		score = 0;
	}
	
	// shooting
	public GameObject BulletPrefab;
	public Transform MiddleBulletPosition;
	public Transform LeftDoubleBulletPosition;
	public Transform RightDoubleBulletPosition;
	public Transform LeftTripleBulletPosition;
	public Transform RightTripleBulletPosition;
	public int BulletsPerSecond = 20;
	float nextFireTime;
	
	private float maxRoll = 30f;
	private float rollRate = 50f;
	
	private float currentRoll;
	
	
	// Update is called once per frame
	void Update () {
		mTime += Time.deltaTime * iSpeed;
		// Mathf.Repeat keeps the offset within 0 to 1, e.g. mTime 2.3 gives 0.3, so the texture
		// loops.
		mMaterial.SetFloat( "_Offset", Mathf.Repeat(mTime, 1.0f) );
		
		// Banking, roll
		if(Input.acceleration.x < -0.10f){
			// Tilting left (x below -0.10) banks positive at 50 degrees per second; e.g. 0.02 s
			// per frame adds 1 degree.
			currentRoll += rollRate * Time.deltaTime;
		}else{
			if(Input.acceleration.x > 0.10f){
				currentRoll -= rollRate * Time.deltaTime;
			}else{
				// With the device level, the roll eases back toward zero, and anything within 2
				// degrees snaps to exactly 0 so it does not jitter around zero.
				if(currentRoll > 2.0f){
					currentRoll -= rollRate * Time.deltaTime;
				}else{
					if(currentRoll < -2.0f){
						currentRoll += rollRate * Time.deltaTime;
					}else{
						currentRoll = 0.0f;
					}
				}
			}
		}
		
		// Roll cannot be higher than maxRoll
		if(currentRoll > maxRoll){
			// Clamping after the change keeps the bank within ±30 degrees whatever the frame time.
			currentRoll = maxRoll;
		}else{
			if(currentRoll < -maxRoll){
				currentRoll = -maxRoll;
			}
		}
		
		// Yaw stays fixed at 90 and the current x tilt is kept; only the roll comes from the bank.
		transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, 90.0f, currentRoll));
	}

	
	void FixedUpdate () {
		// Horizontal movement - planes
		if( Input.acceleration.x < -0.125f ) {
			// The 0.125 threshold is wider than the 0.10 used for banking, so a small tilt banks
			// the craft without moving it. Moving stops past z = 20 or -20.
			if(transform.position.z < 20.0f){
				// At the base speed of 2 this is 10 * 2 * 0.75 = 15 units per second; at the top
				// speed of 6 it is 45.
				rigidbody.velocity = new Vector3(0.0f, 0.0f, 10 * speed * 0.75f);
			}else{
				rigidbody.velocity = Vector3.zero;
			}
		}
		else {
			if(Input.acceleration.x > 0.125f ) {
				if(transform.position.z > -20.0f){
					rigidbody.velocity = new Vector3(0.0f, 0.0f, -10 * speed * 0.75f);
					
				}else{
					rigidbody.velocity = Vector3.zero;
				}
			}
		}
		
		// Shield - Bonus
		if(Time.time > shieldProtectionTime){
			// After shield time elapsed, set the shield false
			shieldGameObject.SetActive(false);
		}
		
		// Shooting
		if( ( Input.touches.Length > 0) && ( Time.time > nextFireTime) ) {

			switch(weapon){
                // Triple
			    case 3:
			    	GameObject newLeftTripleBullet = ObjectPool.Pool.GetObject(BulletPrefab, LeftTripleBulletPosition.position, transform.rotation);
					newLeftTripleBullet.rigidbody.AddRelativeForce(Vector3.forward * 1000.0f);
				
					GameObject newMiddleTripleBullet = ObjectPool.Pool.GetObject(BulletPrefab, MiddleBulletPosition.position, transform.rotation);
					newMiddleTripleBullet.rigidbody.AddRelativeForce(Vector3.forward * 1000.0f);
				
			        GameObject newRightTripleBullet = ObjectPool.Pool.GetObject(BulletPrefab, RightTripleBulletPosition.position, transform.rotation);
					newRightTripleBullet.rigidbody.AddRelativeForce(Vector3.forward * 1000.0f);
					
					// At 20 bullets per second the next shot is allowed 0.05 s later, however many
					// bullets this volley fired.
					nextFireTime = Time.time + ( 1.0f / BulletsPerSecond );
					AudioSource.PlayClipAtPoint(gunShootSound, transform.position);
					// Returning here ends FixedUpdate, so nothing after the switch runs on a frame
					// that fires.
					return; // end the whole function
				case 2:
                    GameObject newLeftBullet = ObjectPool.Pool.GetObject(BulletPrefab, LeftDoubleBulletPosition.position, transform.rotation);
					newLeftBullet.rigidbody.AddRelativeForce(Vector3.forward * 1000.0f);
					
					GameObject newRightBullet = ObjectPool.Pool.GetObject(BulletPrefab, RightDoubleBulletPosition.position, transform.rotation);
					newRightBullet.rigidbody.AddRelativeForce(Vector3.forward * 1000.0f);
					
					nextFireTime = Time.time + ( 1.0f / BulletsPerSecond );
					AudioSource.PlayClipAtPoint(gunShootSound, transform.position);
					return;
				// Any weapon value other than 2 or 3 fires a single middle shot.
				default:
					GameObject newBullet = ObjectPool.Pool.GetObject(BulletPrefab, MiddleBulletPosition.position, transform.rotation);
					newBullet.rigidbody.AddRelativeForce(Vector3.forward * 1000.0f);
					
					nextFireTime = Time.time + ( 1.0f / BulletsPerSecond );
					AudioSource.PlayClipAtPoint(gunShootSound, transform.position);
					return;
			}
			
		}
		
	}
	
	public void AddScore(int add){
		score += add;
	}
	
	void OnTriggerEnter (Collider collided) {
		// The player's own bullets are ignored; every other tag is either a pickup or a hit.
		if (collided.gameObject.tag != "Bullet"){
			// The player collided with something...
			// This is the collision between the player and an enemy
			
			Vector3 pos = new Vector3(transform.position.x, 0.0f, transform.position.z);
			
			// Which bonus did we get?
			switch(collided.gameObject.tag){   //this refers to the tag in the unity3d editor, BUT not to the tagged object. It is similar to switch on a string. For each case, we have to do something else.
				case "speedBonus":
					// Pickups at their cap (speed 6, life 7, weapon 3) are used up silently with
					// no sound and no change.
					if(speed < 6){
						AudioSource.PlayClipAtPoint(bonusPickupSound, pos, 10);
						speed ++;
					}
					return; // end the whole function
				case "lifeBonus":
					if(life < 7){ 
						AudioSource.PlayClipAtPoint(bonusPickupSound, pos, 10);
						scrManager = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
						scrManager.increaseLife();

						life++;
					}
					return; // end the whole function
				case "weaponBonus":
					if(weapon < 3){
						AudioSource.PlayClipAtPoint(bonusPickupSound, pos, 10);
						weapon ++; // weapon upgrade
					}
					return; // end the whole function
				// Shield - try to activte the shield
				case "shieldBonus":
					AudioSource.PlayClipAtPoint(bonusPickupSound, pos, 10);
					shieldGameObject.SetActive(true); // the shield.
					// A second shield pickup restarts the 24 s from now rather than adding to the
					// time left.
					shieldProtectionTime = Time.time + 24.0f; // the shield lasts 24 seconds.
					return;
                // endded upgrades
			}
			
			
			// We know how long the shield needs to be on (shieldProtectionTime)
			// Evaluate if we haven't had a protections shield up. If not, loose a life.
			
			
			if(Time.time > shieldProtectionTime){
			    // Decrease the life counter if there was no shield.
				life--;
				// Reset the bonuses when loosing a life,
				speed = 2;
			    weapon = 1;
				scrManager = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
				scrManager.decreaseLife();
				// Play the sound
				AudioSource.PlayClipAtPoint(explosionSound, pos);
				
				// Reaching zero lives marks game over and reloads scene 0.
				if(life <= 0){
					gameStatus.isGameStart = false;
					gameStatus.isOutOfTrack = false;
					gameStatus.isGameFinished = false;
					gameStatus.isGameOver = true;
					
					//GameOver
					Application.LoadLevel(0);
				}
				
			}

		}
		
	}

	
	// scrore
	void OnGUI(){
		scrManager = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
		scrManager.ShowGUI();
	}
}
