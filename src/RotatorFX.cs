/*
 * Spins its object 0.25 degrees per frame around its local Z axis.
 */
using UnityEngine;

public class RotatorFX : MonoBehaviour {

    void Update () {
		this.transform.Rotate( Vector3.forward, 0.25f );
	}
}
