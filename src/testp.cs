/*
 * Pushes its character controller down 0.1 units every frame, so the fall speed depends on frame
 * rate.
 */
using UnityEngine;

public class testp : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
        GetComponent<CharacterController>().Move(new Vector3(0, -0.1f, 0));
	}
}
