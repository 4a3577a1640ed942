/*
 * Each frame copies the move axes into h and v while input is allowed. It sends their length,
 * clamped to 0–1, to the Animator's Speed. FixedUpdate sets the velocity from h and v while
 * movement is allowed and the body isn't kinematic.
 */
using UnityEngine;

/// <summary>
/// The player: reads the move axes, feeds the Animator's speed and moves the Rigidbody.
/// </summary>
public class GTA_Controller : MonoBehaviour {

	public float h, v;

	public bool isCanInput = true;
	public bool isCanMove = true;

	public float ANIMATOR_MOVE_SPEED;

	public Animator a;
	public GameObject character;
	public Collider c;
	public GameObject body_renderer;

	public float rotateValue_fight;
	public float speed = 4f;

	private Rigidbody rb;

	void Start () 
	{
		rb = GetComponent<Rigidbody> ();
	}

	void Update () 
	{
		// With input off, h and v keep their last values, and a moving player keeps moving.
		if (isCanInput) 
		{
			h = Input.GetAxis ("Horizontal");
			v = Input.GetAxis ("Vertical");
		}

		if (isCanMove)
			ANIMATOR_MOVE_SPEED = Mathf.Clamp01 (new Vector2 (h, v).magnitude);
		else
			ANIMATOR_MOVE_SPEED = 0;

		a.SetFloat ("Speed", ANIMATOR_MOVE_SPEED);
	}

	void FixedUpdate () 
	{
		if (isCanMove && !rb.isKinematic)
			rb.velocity = new Vector3 (h, 0, v) * speed;
	}
}
