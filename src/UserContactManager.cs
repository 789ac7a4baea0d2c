using UnityEngine;
 
// Allows the control of a ship's contact manager by user input (keyboard/gamepad)
public class UserContactManager : MonoBehaviour {
	// cool-down in seconds between hat inputs
	private float hatCool = 0f;
	private Beaker<ContactManager> _manager;
	private Beaker<Camera> _camera;
	private Beaker<Craft> _craft;
	
	void Start () {
        _manager = Beaker<ContactManager>.family(gameObject);
        _camera = Beaker<Camera>.family(gameObject);
        _craft = Beaker<Craft>.family(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
        if(Input.GetKeyDown(KeyCode.P)) {
            Player.instance.travel("Palentis System");
        }
        if(Input.GetKeyDown(KeyCode.O)) {
            Player.instance.travel("Arthix System");
        }
		
		if(Input.GetKeyDown(KeyCode.T)) {
			_manager.component.nextTarget();
		}
		
		if(Input.GetKeyDown(KeyCode.R)) {
		    _manager.component.selectNearestEnemy();			
		}
		
		if(Input.GetButton("Fire3")) {
			RaycastHit hit;
		    if (Physics.Raycast(transform.position + transform.forward*3, transform.forward, out hit)) {
				Craft craft = hit.transform.gameObject.findInLineage<Craft>();
				if(craft) {
					_manager.component.setChosenTarget(craft.id);
				}
			}
		}
		
		// Process hat input in a repeatable, cool-down manner
		if( hatCool <= 0 ) {
			// do events, resetting the cooldown only when the hat is pressed
			if( Input.GetAxis("Joystick Hat X") != 0 ) {
				hatCool = 0.5f;
				// Only full deflections of exactly -1 or 1 trigger an action.
				if( Input.GetAxis("Joystick Hat X") == -1 ) {
					_manager.component.previousTarget();
				} 
				if( Input.GetAxis("Joystick Hat X") == 1 ) {
					_manager.component.nextTarget();
				}
			}
			if( Input.GetAxis("Joystick Hat Y") != 0 ) {
				hatCool = 0.5f;
				if( Input.GetAxis("Joystick Hat Y") == -1 ) {
				    _manager.component.selectNearestEnemy();
				} 
				if( Input.GetAxis("Joystick Hat Y") == 1 ) {
					_manager.component.selectPriorityEnemy();
				}
			}
		} else {
			// still on cool down, reduce it
			hatCool -= Time.deltaTime;
		}
		
		// just keep this relevant to our player going around radar wise
		ContactManager.playerTargetId = _manager.component.currentTargetId;
		ContactManager.playerId = _craft.component.id;
	}
}
