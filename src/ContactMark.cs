using UnityEngine;

// A mark on the contacts list.
public class ContactMark : MonoBehaviour {
}
