using UnityEngine;

public class EffectMover : MonoBehaviour
{
	public float speed = 0;
	
	// Update is called once per frame
	void Update()
	{
		// Speed is in units per frame, not per second: 0.5 at 60 fps moves 30 units a second along
		// local x.
		this.transform.localPosition += new Vector3( 1, 0, 0 ) * speed;
	}
}
