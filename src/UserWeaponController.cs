/*
 * Turns keyboard and gamepad input into commands on the ship's WeaponController and
 * DeflectorShield, and reports each changed setting to EventLog. Start looks up the components
 * through Beaker.family, so Update and OnGUI depend on it having run. Cycling weapons, toggling
 * convergence and cycling the sync mode each have a joystick button and a key that do the same
 * thing.
 */
using UnityEngine;
 
// Allows the control of a ship's weapon system by user input (keyboard/gamepad)
public class UserWeaponController : MonoBehaviour {
	private Beaker<WeaponController> _controller;
    private Beaker<PowerStorage> _pstorage;
	private Beaker<DeflectorShield> _shield;
	
	void Start () {
        _controller = Beaker<WeaponController>.family(gameObject);
        _pstorage = Beaker<PowerStorage>.family(gameObject);
        _shield = Beaker<DeflectorShield>.family(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		// GetButton is true on every frame the button is held, so firing repeats while it is held;
		// the other actions use GetButtonDown or GetKeyDown and act once per press.
		if(Input.GetButton("Fire2") || Input.GetButton("Joystick Fire1")) {
			_controller.component.fireActiveWeapon();
		}
		
		if(Input.GetButtonDown("Joystick Fire2")) {
			WeaponSystem weapons = _controller.component.cycleWeapons();
			EventLog.addConfig(weapons.gameObject.name + " " + EventLog.red("ARMED"), "cyan");
		}
		
		if(Input.GetButtonDown("Joystick Fire3")) {
			bool newState = _controller.component.toggleConverge();
			EventLog.addConfig("Converge " + ( newState ? EventLog.green("ENABLED") : EventLog.red("DISABLED")), "cyan");
		}
		
		if(Input.GetButtonDown("Joystick Fire4")) {
			WeaponSystem.SyncMode newState = _controller.component.cycleSync();
			// cycleSync returns the mode now active; a mode other than the three listed is applied
			// without a log entry.
			switch(newState) {
			case WeaponSystem.SyncMode.SEQUENT:
				EventLog.addConfig("Weapons " + EventLog.blue("SEQUENT"), "cyan");
				break;
			case WeaponSystem.SyncMode.STAGGERED:
				EventLog.addConfig("Weapons " + EventLog.blue("STAGGERED"), "cyan");
				break;
			case WeaponSystem.SyncMode.SYNCED:
				EventLog.addConfig("Weapons " + EventLog.blue("SYNCED"), "cyan");
				break;
			default:
				break;
			}
		}
		
		// Buttons 5 to 8 only log their press to the debug channel.
		if(Input.GetButtonDown("Joystick Fire5")) {
			EventLog.addDebug("Button 5", "yellow");
		}
		
		if(Input.GetButtonDown("Joystick Fire6")) {
			EventLog.addDebug("Button 6", "yellow");
		}
		
		if(Input.GetButtonDown("Joystick Fire7")) {
			EventLog.addDebug("Button 7", "yellow");
		}
		
		if(Input.GetButtonDown("Joystick Fire8")) {
			EventLog.addDebug("Button 8", "yellow");
		}
		
		
		
		if(Input.GetKeyDown(KeyCode.W)) {
			WeaponSystem w = _controller.component.cycleWeapons();
			EventLog.addConfig(w.gameObject.name + " " + EventLog.red("ARMED"), "cyan");
		}
		
		if(Input.GetKeyDown(KeyCode.C)) {
			bool newState = _controller.component.toggleConverge();
			EventLog.addConfig("Converge " + ( newState ? EventLog.green("ENABLED") : EventLog.red("DISABLED")), "cyan");
		}
		
		if(Input.GetKeyDown(KeyCode.X)) {
			WeaponSystem.SyncMode newState = _controller.component.cycleSync();
			switch(newState) {
			case WeaponSystem.SyncMode.SEQUENT:
				EventLog.addConfig("Weapons " + EventLog.blue("SEQUENT"), "cyan");
				break;
			case WeaponSystem.SyncMode.STAGGERED:
				EventLog.addConfig("Weapons " + EventLog.blue("STAGGERED"), "cyan");
				break;
			case WeaponSystem.SyncMode.SYNCED:
				EventLog.addConfig("Weapons " + EventLog.blue("SYNCED"), "cyan");
				break;
			default:
				break;
			}
		}
		
		// Insert is the only input for auto fire and has no joystick counterpart.
		if(Input.GetKeyDown(KeyCode.Insert)) {
			bool newState = _controller.component.toggleAutoFire();
			EventLog.addConfig("Auto Fire " + ( newState ? EventLog.green("ENABLED") : EventLog.red("DISABLED")), "cyan");
		}
		
		// Key S calls powerUp on the shield, passing the ship's PowerStorage and 10 as arguments.
		if(Input.GetKeyDown(KeyCode.S)) {
            _shield.component.powerUp(_pstorage.component, 10f);
		}		
	}
	
    private void OnGUI() {
        // OnGUI can run several times per frame, so the active weapon system's drawGUI is called
        // once for each GUI event.
        _controller.component.currentSystem().drawGUI();
    }
}
