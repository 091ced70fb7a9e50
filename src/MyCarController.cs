/*
 * Moves a hovering vehicle through physics: Update samples input each frame, and FixedUpdate turns
 * it into forces on the Rigidbody. A downward ray pushes the body up harder the closer the ground
 * is. Forward thrust and yaw torque are then applied, and finally height and vertical speed are
 * clamped.
 */
using UnityEngine;

public class MyCarController : MonoBehaviour 
{
	public float speed = 90f;
	public float powerMax = 50f;
	public float turnSpeed = 5f;
	public float hoverForce = 65f;
	public float hoverHeight = 3.5f;
	public float heightMax;

	public float velocityBorderY = 0.8f;
	public float velocityBorderX = 5f;

	public float StabilizeAngleValue = 10f;

	private float powerInput;
	private float axisInput;
	private float turnInput;
	private float brakePower;

	private Rigidbody carRigidbody;
	private Transform _tr;

	private Transform _engine;

	void Awake()
	{
		carRigidbody = GetComponent<Rigidbody>();
		_tr = transform;
	}


	void Update ()
	{
		// Not an accumulation: the fixed step keeps thrust the same at any frame rate, 50*0.02/8 = 0.125.
		powerInput = Mathf.Lerp(0f, powerMax, Time.fixedDeltaTime/8f) ;
		axisInput = Input.GetAxis("Vertical") ;
		turnInput = Input.GetAxis("Horizontal");
		brakePower = Input.GetAxis("Jump");
		print(carRigidbody.velocity);
	}


	void FixedUpdate()
	{
		Ray ray = new Ray(_tr.position, -_tr.up);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, hoverHeight))
		{
			// This scales from 0 at hoverHeight to 1 at contact; with a hoverHeight of 3.5 and a
			// hit at 1.75 it gives 0.5, an upward acceleration of 32.5.
			float upForce =  (hoverHeight - hit.distance) / hoverHeight ;

			Vector3 upVector = Vector3.up * upForce * hoverForce  ;

			carRigidbody.AddForce(upVector, ForceMode.Acceleration);
		}

		Ray MoveRay = new Ray(_tr.position, _tr.forward  );
		Debug.DrawRay(MoveRay.origin, MoveRay.direction * 100, Color.green);


		if(brakePower!=0)
		{
			// Applied on every fixed step while Jump is held, so with 0.02 s steps the speed falls
			// to about 13% within a second (0.96^50).
			carRigidbody.velocity=carRigidbody.velocity*0.96f;
		}

		carRigidbody.AddForce(MoveRay.direction * powerInput  * speed, ForceMode.Acceleration);

		carRigidbody.AddRelativeTorque(0f, turnInput * turnSpeed, 0f, ForceMode.Acceleration);
		if(_tr.position.y>heightMax)
		{
			Vector3 pos = _tr.position;
			pos.y = heightMax;
			_tr.position = pos;

			carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, 0f, carRigidbody.velocity.z);
		}

		if(Mathf.Abs(carRigidbody.velocity.y) > velocityBorderY)
		{
			// Vertical speed keeps its sign but is capped, so -2 becomes -0.8.
			carRigidbody.velocity = new Vector3(carRigidbody.velocity.x, Mathf.Sign(carRigidbody.velocity.y) * velocityBorderY, carRigidbody.velocity.z);
		}
	}

	void OnCollisionEnter(Collision other)
	{
		print("Collider with:" + other.collider.name);
		Ray rayRight = new Ray(_tr.position,Vector3.right);
		Ray rayLeft = new Ray (_tr.position, -Vector3.right);

		float distanceRight = 0f;
		float distanceLeft = 0f;

		RaycastHit hit;

		if(Physics.Raycast(rayRight,out hit, 100f))
		{
			distanceRight = hit.distance;
		}
		if (Physics.Raycast(rayLeft, out hit, 100f))
		{
			distanceLeft = hit.distance;
		}
		int direction = distanceRight < distanceLeft ? 1 : -1;

		print("Direction: " + direction);

		// The halved thrust lasts only until the next Update recomputes powerInput.
		powerInput = powerInput/2f;
	}
}
