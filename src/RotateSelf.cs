/*
 * Spins the object about rotateAxis by rotateSpeed degrees per second, scaled by each frame's
 * time.
 */
using UnityEngine;

public class RotateSelf : MonoBehaviour
{
	private Transform mTF;

	public float rotateSpeed = 360.0f;
	public Vector3 rotateAxis = Vector3.up;

	void Start()
	{
		mTF = transform;
	}
	
	void Update()
	{
		mTF.Rotate( rotateAxis, Time.deltaTime * rotateSpeed);
	}
}
