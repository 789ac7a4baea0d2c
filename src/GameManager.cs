using UnityEngine;

public class GameManager : MonoBehaviour {

	private float delay = 2.0f;

	public string chosenShip = string.Empty;
	public static GameManager instance = null;


	// Use this for initialization
	void Start () {
		instance = this;
		// Keeps the manager, and chosenShip, alive across the scene loads it triggers.
		DontDestroyOnLoad(this);
				
        // Goes to the menu after a two-second delay.
        Invoke("loadMenu", delay);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void loadMenu() {
		Application.LoadLevel("GameMenu");
	}


	public void chooseShip( string ship ) {
		chosenShip = ship;
		Application.LoadLevel("Genesis");
	}

}
