/*
 * Moves a car by keeping its own speed and sideways value, then writing them straight into the
 * Rigidbody each frame instead of applying forces. FixedUpdate adds throttle-scaled power and
 * steering. Update decays both, adds a fading push from collisions, clamps speed and tilts the
 * body mesh. A hit on a collider using a copy of the bouncy material starts a short sideways
 * Bounce that pauses the velocity writes. Nitro raises power and gives infinite health for about
 * four seconds while animating the main camera FOV.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarMovement : MonoBehaviour
{
	public float power = 1f;
	private float nitro;
	private float nitroTime;

	[Range(0f, 99.9f)]
	[SerializeField]
	private float friction = 1f;

	public float velocity;

	[SerializeField]
	public float steeringPower = 10f;
	private float direction;

	[Range(0f, 99.9f)]
	[SerializeField]
	private float forceFeedback = 10f;

	[Range(-1f, 1f)]
	public float inputX;

	private new Rigidbody rigidbody;
	public Transform carMesh;

	public GameObject nos;

	private Vector3 leftRot = new Vector3(0f, -20f, -10f);
	private Vector3 rightRot = new Vector3(0f, 20f, 10f);

	private float lerp = 0.5f;

	[Range(0f, 1f)]
	public float throttle = 0.5f;

	private Vector3 relativeCollisionVelocity;
	public bool usedByPlayer;
    public bool isStartCar;
	[SerializeField]
	private PhysicMaterial bouncyMaterial;

	private bool bouncing;
	private int bounceDirection;

	[HideInInspector]
	public bool isDead;

	[HideInInspector]
	public AICarBase aICar;

	private float bounceMultiplier = 3;

	bool fuelWasCalculated;

	private bool isStart = true;

	private void Start()
	{
        // CarBucket.instance must already exist here, so CarBucket's Awake has to run before any
        // car's Start.
        CarBucket.instance.allCars.Add(this);

		rigidbody = GetComponent<Rigidbody>();
        if (nos != null) {
            nos.SetActive(false);
        }

		velocity = 0f;

		if (!usedByPlayer)
		{
			isStart = false;

            if (GetComponent<AICarBase>() != null)
            {
                aICar = GetComponent<AICarBase>();
            }

			// The police lookup runs second, so a car that has both components keeps AICarPolice
			// in aICar.
			if (GetComponent<AICarPolice>() != null)
			{
				aICar = GetComponent<AICarPolice>();
			}
		}
	}

	public bool rotating = false;
	/// <summary>
	/// rotating stays true for two seconds, and ActivateNitro waits while it is set.
	/// </summary>
	public IEnumerator StartRotate()
	{
		rotating = true;
		yield return new WaitForSeconds(2);
		rotating = false;
	}

	private void OnCollisionEnter(Collision collision)
    {
		if (!usedByPlayer)
		{
			if (collision.transform.tag == "Car" || collision.transform.tag == "CowCatcher")
			{
				bouncyMaterial.bounciness = 0.2f;
				bouncyMaterial.dynamicFriction = 13f;
				bouncyMaterial.staticFriction = 5f;

                // This push is added to the rigidbody velocity in every Update and fades there, so
                // one hit carries on for several frames.
                relativeCollisionVelocity = collision.relativeVelocity;

				//GAMEPLAY: Clamp the relative velocity so the player doesn't get waaay to high when a fast AI car
				//hits a stopped AI car.
				relativeCollisionVelocity = Vector3.ClampMagnitude(relativeCollisionVelocity, 140f);

				// The camera shakes only when the player Character sits under this car; a clamped
				// hit of 140 gives a strength of 0.14.
				if (GetComponentInChildren<Character>() != null)
				{
					CameraShake.Parkinsons(relativeCollisionVelocity.magnitude / 1000f, 0.003f);
				}
			}
		}

		// Reading Collider.material makes Unity return an instanced copy named with " (Instance)",
		// so this matches colliders that use a copy of bouncyMaterial.
		if (collision.collider.material.name == bouncyMaterial.name + " (Instance)")
		{
			if (usedByPlayer)
			{
				bouncyMaterial.bounciness = 1f;
				bouncyMaterial.dynamicFriction = 0f;
			}

			var collisionPosition = collision.transform.position;
			// The car is pushed away from the other collider: if the other collider is to the
			// right (greater x), the direction is -1.
			bounceDirection = collisionPosition.x > transform.position.x ? -1 : 1;
			bouncing = true;
			StartCoroutine(Bounce());
		}
    }


    /// <summary>
    /// timer grows by 5 times deltaTime each frame, so the loop lasts about 0.2 s. The sideways
    /// step shrinks linearly through (1 - timer), and a fixed forward step of 0.1 is added each
    /// frame.
    /// </summary>
    private IEnumerator Bounce()
    {
		var timer = 0f;
		while (timer < 1f)
		{
			transform.Translate((Vector3.right * bounceDirection * (1f - timer) * Time.deltaTime * bounceMultiplier) + Vector3.forward * 0.1f);
			timer += Time.deltaTime * 5f;
			yield return null;
		}

		bouncing = false;
	}

    private void FixedUpdate()
    {
        if (NewPauseManager.instance != null) {
            if (NewPauseManager.instance.pause) {
                return;
            }
        }

		// Accelerate

		velocity += (power + nitro) * throttle;

		// Steering only works at speed 1 or more, and speed counts only up to 43. At speed 43,
		// steeringPower 10 and inputX 1, direction drops by 4.3 each physics step.
		if (velocity >= 1f)
		{
				direction -= 0.010f * Mathf.Clamp(velocity, 0f, 43f) * steeringPower * inputX;
		}
    }

    private void Update()
    {
        if (NewPauseManager.instance != null) {
            if (NewPauseManager.instance.pause) {
                return;
            }
        }

		// forceFeedback pulls direction back toward zero each frame, and friction does the same
		// for velocity.
		direction *= 1f - forceFeedback * Time.deltaTime;
		velocity *= 1f - friction * Time.deltaTime;

		// Apply velocity to rigidbody

		if (!bouncing)
		{
			// While Bounce runs, it moves the transform itself and this write is skipped.
			// direction is negated, so a positive inputX pushes the car toward +x.
			rigidbody.velocity = transform.forward * velocity + transform.right * -direction + relativeCollisionVelocity;
		}

		// Reset y axis position

		if (!isDead)
		{
			// The car is held at y = 0 unless it is dead, so a killed car is free to fall.
			var position = transform.position;
			position.y = 0f;
			transform.position = position;
		}

        //GAMEPLAY: Mathf.Clamp the velocity so the cars don't go way too fast or backwards.
        velocity = Mathf.Clamp(velocity, -20f, 120f);

		//*NOTE* I've multiplied the collisionVelocity with a float to make it decay faster.
		//Before, the power would just build up because the velocity was added in Update.
		//Multiply the collisionVelocity down to 0 and it should produce the same result
		//as before and be as realistic as before.
		relativeCollisionVelocity *= 0.99f;
		// The sideways part of the push fades faster, by about 0.94 per frame overall.
		relativeCollisionVelocity.x *= 0.95f;

        // Car mesh rotation

		if (aICar)
		{
			// direction is mapped from 21.5 down to -21.5 onto 0 to 1. A direction of -21.5 gives
			// lerp 1, which is the full rightRot tilt.
			lerp = (-direction + 21.5f) / 43f;
			carMesh.localRotation = Quaternion.Euler(Vector3.Lerp(leftRot, rightRot, Smootherstep(0f, 1f, lerp)));
		}
		else
		{
			// For the player, the tilt uses inputX * 0.5 * velocity over -21.5 to 21.5. With
			// inputX 1 and velocity 43, the value is 21.5, which gives the full rightRot.
			carMesh.localRotation = Quaternion.Euler(Vector3.Lerp(leftRot, rightRot, Smootherstep(-21.5f, 21.5f, inputX * 0.5f * velocity)));
		}

        if (nos != null) {
            nos.SetActive(false);
        }
        // This comes after the -20 clamp, so at the end of each frame the speed is never below
        // zero.
        if (velocity < 0) {
            velocity = 0;
        }
    }

    /// <summary>
    /// Takes the car out of the registry, so GetNearestCar can no longer choose it.
    /// </summary>
    public void OnDestroy()
    {
        CarBucket.instance.allCars.Remove(this);
    }
    /// <summary>
    /// Reached through Character.GetInCar's BroadcastMessage; it cancels any boost left from an AI
    /// nitro.
    /// </summary>
    void PlayerGotInCar() {
        nitro = 0f;
    }

    /// <summary>
    /// Reached through Kill's BroadcastMessage. isDead stops the y pinning and keeps the car out of
    /// Character.GetNearestCar.
    /// </summary>
    void Killed() {
        isDead = true;
        gameObject.AddComponent<DestroyWhenOffscreen>();
    }

    /// <summary>
    /// While the car is rotating, this retries every second. If a nitro run is already active, it
    /// only refills the timer to 4 instead of starting a second coroutine.
    /// </summary>
    public void ActivateNitro() {
        if (rotating) {
            //Activate this after 1 sec
            Invoke("ActivateNitro", 1);
            return;
        }
        if (nitroTime > 0 && nitro > 0) {
            nitroTime = 4;
            return;
        }
        StartCoroutine(Nitro());
    }

    private IEnumerator LerpFOV(float start, float end, float time)
    {
        var timer = 0f;
        while (timer < time) {
            Camera.main.fieldOfView = Mathf.SmoothStep(start, end, timer / time);
            timer += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Each frame, it sets nitro to 4, stops police chasing and makes health infinite. The FOV
    /// widens to 80 over one second and narrows again once less than 1.5 s is left. If the timer is
    /// refilled above 2.5 after narrowing, it widens again. Health is restored 0.5 s after the
    /// boost ends.
    /// </summary>
    IEnumerator Nitro() {
		CarHealth health = GetComponent<CarHealth>();
		var defaultCameraFOV = Camera.main.fieldOfView;
        StartCoroutine(LerpFOV(defaultCameraFOV, 80, 1));
        bool lerpBack = false;
        bool lerp = false;
        nitroTime = 4;
		while (nitroTime > 0)
		{
			AICarPolice.chasing = false;
			nitro = 4;
			health.carHealth = Mathf.Infinity;
            if (nitroTime < 1.5 && !lerpBack) {
                lerpBack = true;
                lerp = false;
                StartCoroutine(LerpFOV(80, defaultCameraFOV, 1));
            } else if (nitroTime > 2.5 && lerpBack && !lerp) {
                lerpBack = false;
                lerp = true;
                StartCoroutine(LerpFOV(Camera.main.fieldOfView, 80, 1));
            }
			nitroTime -= Time.deltaTime;
			yield return null;
		}

		nitro = 0;
		yield return new WaitForSeconds(0.5f);
		health.carHealth = health.startCarHealth;
	}

    /// <summary>
    /// Removes the control components, frees the rotation and broadcasts Killed to the children,
    /// which includes a Character riding on top. Destroying this script then runs OnDestroy, which
    /// takes the car off the registry.
    /// </summary>
    public void Kill() {

        Destroy(GetComponent<CarInput>());
        Destroy(GetComponent<AICarBase>());
        Destroy(GetComponent<AICarPolice>());
        Destroy(GetComponent<Animator>());

        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        BroadcastMessage("Killed", SendMessageOptions.DontRequireReceiver);
		Destroy(this);
    }

    /// <summary>
    /// Scales t into 0 to 1 between from and to, then returns 6t⁵ - 15t⁴ + 10t³; a midpoint t of
    /// 0.5 gives 0.5.
    /// </summary>
    private float Smootherstep(float from, float to, float t)
	{
		t = Mathf.Clamp((t - from) / (to - from), 0f, 1f);
		return t * t * t * (t * (t * 6f - 15f) + 10f);
	}

    /// <summary>
    /// Disabling the car, as Character.LerpTo does, stops Nitro partway through. Health left at
    /// infinity is then restored here, because the coroutine's own restore step will not run.
    /// </summary>
    private void OnDisable() {
        if (nos != null) {
            nos.SetActive(false);
        }
        StopAllCoroutines();
        nitro = 0;
        nitroTime = 0;
        CarHealth health = GetComponent<CarHealth>();
        if (health.carHealth == Mathf.Infinity) {
            health.carHealth = health.startCarHealth;
        }
    }
}
