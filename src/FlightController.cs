using UnityEngine;

/*
Flight Controller
This is an attachable 'helper' that controls basic flight
controls and uses mouse position as a guide for steering
*/
public class FlightController : MonoBehaviour 
{

	Beaker<Steering> steering;
	Beaker<Propulsion> propulsion;

	public Texture directionTexture;
	protected ScreenTexture directionArrow;

    protected float joystickThrottle = 0f;

	public Vector2 directionDimensions = new Vector2(-1f,-1f);
	public Vector2 speedLocation = new Vector2(200f,60f);	
	Vector3 attitudeAdjustment = new Vector3(0f,0f,0f);
	Vector2 screenAdjustment = new Vector2(0f,0f);

	float proximityFade = 0;
	float proximityFadeThreshold = 150f;
	float timeActive = 0;
	float timeInactive = 0;
	public float fadeTime = 1f;

	public bool mouseSteering = false;	
	public bool autoPilot = false;

	public GUIStyle style = new GUIStyle();
	float turnPower = 0f;

	/*
		Lets get cracking
	*/	
	void Start() 
	{
		
		// Override the 'freezeRotation' in the rigidbody
		if( rigidbody ) {
			rigidbody.freezeRotation = true;
		}

		steering = Beaker<Steering>.family( gameObject );
		propulsion = Beaker<Propulsion>.family( gameObject );
	
		directionArrow = ScreenTexture.create( directionTexture, directionDimensions );
		
		// Mouse steering starts enabled only when no joysticks are connected
		string[] joys = Input.GetJoystickNames();
		// Joysticks found at startup turn mouse steering off; Left Alt can still toggle it back on
		// later.
		mouseSteering = joys.Length == 0;
		
		foreach( string joy in joys ) {
			Debug.Log("Found "+joy);
		}
	}

	/*
		GUI crap
	*/
	void OnGUI()
	{
		directionArrow.draw();

		// Temporarily hard coding styles for this GUI in particular
		style.fontSize = 12;
        style.richText = true;
        style.normal.textColor = Color.white;
		GUI.Label( new Rect(Screen.width - speedLocation.x,Screen.height - speedLocation.y,100,60),
			string.Format("<color=cyan>Speed: <color=red>{0:0.00} mps</color></color> {1:0.00}%",propulsion.component.velocity,propulsion.component.throttle * 100),
			style);
	}

	private void toggleMouseSteering() {
		mouseSteering = ! mouseSteering;
		EventLog.addConfig("Mouse steering "+(mouseSteering ? EventLog.green("ENABLED") : EventLog.red("DISABLED")),"cyan");
	}

	private void toggleAutoPilot() {
		autoPilot = ! autoPilot;
		
		// Walks every sibling craft under this controller's parent and flips all their PyBehaviour
		// objects, so one toggle switches the autopilot scripts of the whole set together.
		foreach( Transform craft in transform.parent ) {
			foreach( PyBehaviour pyb in craft.gameObject.GetComponentsInChildren<PyBehaviour>(true) ) {
				pyb.gameObject.SetActive( autoPilot );				
			
				// This runs once per PyBehaviour found, so the log gets one line per script, and
				// none when no scripts exist.
				EventLog.addConfig("Auto Pilot "+(autoPilot ? EventLog.green("ENABLED") : EventLog.red("DISABLED")),"cyan");
			}
		}				
	}

	/*
		Update. PHYSICS!!
	*/
	void Update () 
	{
		// Slow down / speed up - currently hard coded to this keys
		if( Input.GetKeyDown( KeyCode.UpArrow ) ) {
			propulsion.component.adjustThrottle( 0.1f );
		}else if( Input.GetKeyDown( KeyCode.DownArrow ) ) {
			propulsion.component.adjustThrottle( -0.1f );
		}

		// Toggle mouse steering
		if( Input.GetKeyDown( KeyCode.LeftAlt ) ) {			
			toggleMouseSteering();
		}

		if( Input.GetKeyDown( KeyCode.BackQuote ) ) {
			toggleAutoPilot();
		}

		/*
			Screen positioning steering (mouse)
		*/
		if(mouseSteering) {
			timeActive += Time.deltaTime;
			timeInactive = 0;
			
			Vector2 screenCenter = new Vector2(Screen.width / 2f,Screen.height / 2f);
			// The offset from screen centre is capped at 180 pixels; the divide by 180 below
			// relies on this, keeping each axis within -1..1.
			Vector2 pos = Vector2.ClampMagnitude( new Vector2(Input.mousePosition.x,Input.mousePosition.y)	- screenCenter ,180f);	// Clamp for now; when it is off screen bad things happen	

			// Only a moved mouse recomputes the adjustment; a still mouse keeps reusing the last
			// attitudeAdjustment and turnPower.
			if( pos != screenAdjustment ) {
				screenAdjustment = pos;
				
				Vector2 adjust = screenAdjustment / 180f;
					
				// turnPower is taken before squaring, so it stays linear: a 90 pixel offset gives
				// 0.5 power.
				turnPower = adjust.magnitude;

				// Power of n (square the resulting vector)
				// NOTE: We have to preserve the sign (negative numbers)
				adjust.x = adjust.x * adjust.x * (adjust.x < 0 ? -1 : 1);
				// Squaring with the sign kept softens small moves: 0.5 becomes 0.25 and -0.5
				// becomes -0.25, while a full 1 stays 1.
				adjust.y = adjust.y * adjust.y * (adjust.y < 0 ? -1 : 1);
				
				directionArrow.updatePositionCenterRelative( screenAdjustment );
				directionArrow.faceDirection( screenAdjustment );

				// Rotate the mouse adjustment to object's space
				attitudeAdjustment = steering.component.transform.TransformDirection( new Vector3( adjust.x , adjust.y ,0 ) );				

				// Determine the distance between the crosshair and mouse coords; if it's within our threshold for proximity
				// we'll modify the alpha (look & FEEL like the mouse is magnetically attracted to the crosshair)
				float dist = Vector2.Distance(screenCenter,directionArrow.position);

				// Near the centre, alpha scales with distance: 75 pixels out of the 150 threshold
				// gives alpha 0.5. Beyond the threshold the alpha is left as it was.
				if( dist < proximityFadeThreshold ) {
					proximityFade = dist / proximityFadeThreshold;

					directionArrow.color.a = proximityFade;
				}
			}

			// Combine the fading of the initial application of mouse steering (because otherwise it pops into existance)
			// and the proximityFade 
			if( timeActive <= fadeTime + 0.1f ) {
				// During the first fadeTime seconds the arrow fades in; the extra 0.1 s makes sure
				// a last frame lands at or past full value.
				directionArrow.color.a = proximityFade * ( timeActive / fadeTime );
			}

			// Blah; line this up with the direction our craft is facing (order matters)
			steering.component.steerTowardsDirection( steering.component.transform.forward + attitudeAdjustment , turnPower);
		}
		// Fade the mouse steering crap out
		else  {
			timeActive = 0;
			timeInactive += Time.deltaTime;				
						
			if( timeInactive <= fadeTime + 0.1f ) {
				// Fades out from the last proximityFade over fadeTime; once the window has passed
				// alpha is no longer written.
				directionArrow.color.a	= proximityFade * ( 1 - ( timeInactive / fadeTime ) );
			}
		}


// Stick support

			/////////////	
			// Steering //
			/////////
		if( Input.GetAxis( "Joystick Horizontal" ) != 0 || Input.GetAxis( "Joystick Vertical" ) != 0 ) {
			float horizontalAxis = Input.GetAxis( "Joystick Horizontal" );
			float verticalAxis 	= Input.GetAxis( "Joystick Vertical" );
			
			Vector2 turnDir = new Vector2( horizontalAxis, verticalAxis );
			float power = Mathf.Min(turnDir.magnitude,1.0f);	// Clamp it
			// Direction is kept and strength is squared: half deflection steers with a 0.25
			// offset, yet power passed on stays 0.5.
			turnDir = turnDir.normalized * ( power * power );	// Square the power
				
			// Vertical stick is negated here, unlike mouse steering.
			attitudeAdjustment = steering.component.transform.TransformDirection( new Vector3( turnDir.x , - turnDir.y, 0 ) );

			steering.component.steerTowardsDirection( steering.component.transform.forward + attitudeAdjustment , power);
		}	
		
		if( Input.GetAxis("Joystick Twist") != 0 ) {
			steering.component.roll( Input.GetAxis("Joystick Twist") );
		}

			///////////////////
			// Adjust Speed //
			/////////////////
		float speed = Input.GetAxis("Joystick Throttle");
		// Throttle is only set when the axis changes, so arrow-key throttle steps hold until the
		// stick moves.
		if( joystickThrottle != speed ) {
			// Maps the axis range -1..1 to throttle 0..1; a centred stick gives 0.5.
			propulsion.component.setThrottle( 0.5f + ( speed  * 0.5f) );
			joystickThrottle = speed;
		}
	}

	
}
