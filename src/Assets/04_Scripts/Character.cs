/*
 * Controls the player character, who rides cars and jumps between them. Initialize links it to its
 * parent car, sets power from the saved continue state or from the character's unlock distance,
 * then GetInCar hands that car to the player. AutoJump picks the closest live car ahead, and
 * LerpTo detaches the character. Update then moves it toward the target and lands it through a
 * downward raycast or a trigger, calling SwitchCar, or kills it when jumpTimer reaches 1.5. After
 * landing, the character stands on the roof until the combo slomo time runs out, then gets in. On
 * death, a lives dialog either reloads the scene as a continue or opens the score menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Character : MonoBehaviour
{
	public static int baseContinueCost = 20;
	public static Character instance;

	[SerializeField]
	private float jumpDistance = 15f;

	private ComboController comboController;
	private CameraFollower cameraFollower;

	[SerializeField]
	private Canvas canvas;

	[SerializeField]
	private float maxSpeedDistance = 60000f;

	[SerializeField]
	private float minPlayerSpeed = 0.4f;

	[SerializeField]
	private float maxPlayerSpeed = 1.5f;

	private float speed = 0.09f;
	private bool jumping;

	private Vector3 startPos;
	private CarMovement targetCar;

	[SerializeField]
	private float jumpTimerSpeed;
	private float jumpTimer;

	[SerializeField]
	private GameObject currentCar;

	[SerializeField]
	private GameObject gameCanvas;

	[HideInInspector]
	public CarMovement currentCarMovement;

	public AudioClip[] impactDead;
	public AudioClip[] impactRoof;
	public AudioClip[] jumpingSound;

	public bool isDead;

	private Animator animator;

	private bool standingOnCar;
	public float standingOnCarTimer;

	private CarInput currentCarInput;
	public CarHealth currentCarHealth;

	[SerializeField]
	private bool tutorial;

	[SerializeField]
	private GameObject livesDialog;
	private GameObject livesDialogInstance;
	private LivesOnDeath livesOnDeath;

	private bool waitForLivesResult;

	[SerializeField]
	private GameObject calculateScoreMenu;

	private float power;
	private string currentCarName;

	public static bool isGold;
	private float defaultCameraFOV;

    public Transform policeTarget;


	private void Awake()
	{
		instance = this;
	}

	public void Initialize()
	{
        defaultCameraFOV = Camera.main.fieldOfView;
		jumpDistance = Upgrades.instance.GetUpgradeValue(UpgradeType.Jumpdistance);

		isGold = SecurePlayerPrefs.GetString("Character").Contains("Gold");

		cameraFollower = Camera.main.GetComponent<CameraFollower>();
		currentCar = transform.parent.gameObject;
		currentCarInput = currentCar.GetComponent<CarInput>();
		currentCarMovement = currentCar.GetComponent<CarMovement>();
		currentCarHealth = currentCar.GetComponent<CarHealth>();
		// ResetObjectPositions.car always points at the car the player is controlling.
		ResetObjectPositions.car = currentCar.transform;

		comboController = GetComponent<ComboController>();
		comboController.ResetCombo();

		power = minPlayerSpeed;

		animator = GetComponentInChildren<Animator>();
		animator.SetFloat("Speed_f", 0f);

		// hasReset is set by ResetToLastPos before the scene reloads, so a continue restores the
		// saved power. A fresh run instead clears the continue state and starts from the unlock
		// distance: 30000 of 60000 gives power 0.95 between 0.4 and 1.5.
		if (ResetContainer.hasReset)
		{
			Upgrades.instance.LoadUpgradesFromFile();
			power = ResetContainer.power;
		}
		else
		{
			ResetContainer.continueCount = 0;
			AICarPolice.chasing = false;
            Achievements.instance.ResetAchievement(AchievementType.Lucky);
            Achievements.instance.ResetAchievement(AchievementType.PIMP);
            Achievements.instance.ResetAchievement(AchievementType.GearsOfCar);
			var unlockDistance = GetComponentInChildren<CharacterInfo>().unlockDistance;
			ScoreSystem.AddDistanceScore(unlockDistance);
			power = Mathf.Lerp(minPlayerSpeed, maxPlayerSpeed, unlockDistance / maxSpeedDistance);
		}

		GetInCar();

		currentCarMovement.steeringPower = PlayerPrefs.GetFloat("SteeringPower", 10f);

		currentCar.tag = "Car";
	}

	/// <summary>
	/// The input is destroyed and the car's movement disabled, which also ends its nitro through
	/// OnDisable. The character is then moved up to the car's parent so it no longer travels with
	/// the car. startPos is stored in that parent's local space for Update to lerp from.
	/// </summary>
	private void LerpTo(CarMovement car)
	{
        StartCoroutine(LerpFOV(Camera.main.fieldOfView, 60.4f, 0.4f));
		SFXPlayer.Play(jumpingSound, 0.7f);
		currentCar.GetComponent<CarCollisionSounds>().isPlayer = false;

		jumping = true;
		standingOnCar = true;
		standingOnCarTimer = 0f;
		Destroy(currentCarInput);
		currentCarMovement.enabled = false;
		transform.parent = transform.parent.parent;
		transform.LookAt(car.transform);
		startPos = transform.localPosition;

		targetCar = car;
	}

    public void AutoJump() {
        if (jumping) {
            return;
        }


        CarMovement car = GetNearestCar();

        if (car != null) {
            AutoJumpButton.blinking = false;
            LerpTo(car);
        }
    }
    /// <summary>
    /// Returns null when there is no current car or no match. A car qualifies if it is not the
    /// current one, not dead, within jumpDistance and ahead in z. distance shrinks to each accepted
    /// car, so the last accepted car is the closest. For example, cars ahead at 10 and 6 with
    /// jumpDistance 15 give the one at 6.
    /// </summary>
    private CarMovement GetNearestCar() {
		if (currentCarMovement == null)
		{
			return null;
		}

        var distance = jumpDistance;
        CarMovement nearestCar = null;
        var shortestDistance = Mathf.Infinity;

        for (int i = 0; i < CarBucket.instance.allCars.Count; i++) {
            if (CarBucket.instance.allCars[i] != currentCarMovement) {
                if (!CarBucket.instance.allCars[i].isDead) {
                    //Grab the cars within the jumpDistance
                    if (Vector3.Distance(currentCarMovement.transform.position, CarBucket.instance.allCars[i].transform.position) < jumpDistance) {
                        var newDistance = Vector3.Distance(currentCar.transform.position, CarBucket.instance.allCars[i].transform.position);
                        if (newDistance < distance) {
                            if (currentCarMovement.transform.position.z < CarBucket.instance.allCars[i].transform.position.z) {
                                distance = newDistance;
                                if (newDistance < shortestDistance) {
                                    shortestDistance = newDistance;
                                    nearestCar = CarBucket.instance.allCars[i];
                                }
                            }
                        }
                    }
                }
            }
        }

        return nearestCar;
    }

    private void Update()
	{
		if (isDead)
		{
            if (AutoJumpButton.button != null) {
                AutoJumpButton.button.interactable = false;
            }
			return;
		}

		if (jumping)
		{
            if (AutoJumpButton.button != null) {
                AutoJumpButton.button.interactable = false;
            }
			// Pause is off for the whole jump; GetInCar turns it back on.
			NewPauseManager.instance.DisablePause();
			cameraFollower.SwitchTarget(transform);
			// If the target car is destroyed in mid-jump, the character dies.
			if (targetCar == null)
			{
                jumping = false;
                jumpTimer = 0f;

                Killed();
                return;
			}

			// Both positions are local, so they line up only when the target car shares the parent
			// the character moved to. Vector3.Lerp clamps at 1, so between 1 and the 1.5 timeout
			// the character stays at the target's position.
			transform.localPosition = Vector3.Lerp(startPos, targetCar.transform.localPosition, jumpTimer);
			jumpTimer += Time.deltaTime * jumpTimerSpeed;

			RaycastHit hit;
			var pos = transform.position;
			// The ray has no maximum length; the 3 only scales the direction.
			if (Physics.Raycast(pos, Vector3.down * 3f, out hit))
			{
				if (hit.collider.tag == "Car" && hit.collider.gameObject != currentCar && hit.collider.GetComponent<CarMovement>() != null)
				{
					jumping = false;
					jumpTimer = 0f;
					currentCarMovement = hit.collider.GetComponent<CarMovement>();
					SwitchCar(hit.collider.gameObject);

					return;
				}

				// Each road is recorded once, because its tag is cleared. currentRoad is where
				// Killed later reads the road id for a continue.
				if (hit.collider.tag == "Road")
				{
					hit.collider.tag = "Untagged";
					ResetContainer.currentRoad = hit.collider.gameObject;
				}
			}

			if (jumpTimer >= 1.5f)
			{
				jumping = false;
				jumpTimer = 0f;

                Killed();
				return;
			}
		}

		// After a landing, the character stays visible on the roof. Once standingOnCarTimer
		// reaches comboController.slomoTime without a new jump, the combo resets and GetInCar
		// gives control of this car to the player.
		if (standingOnCar)
        {
            animator.gameObject.SetActive(true);
			if (jumping)
            {
                animator.SetBool("Jump_b", true);
            }
			AICarPolice.chasing = false;
			if (!jumping)
			{
                if (AutoJumpButton.button != null && !AutoJumpButton.onCooldown) {
                    AutoJumpButton.button.interactable = true;
                }
				standingOnCarTimer += Time.deltaTime;
				if (standingOnCarTimer >= comboController.slomoTime)
				{

					comboController.ResetCombo();

					standingOnCar = false;

					GetInCar();
				}
			}
		}

		// Mathf.Lerp clamps, so power follows the distance until it reaches maxPlayerSpeed at
		// maxSpeedDistance, then stays there. Below the maximum, this overwrites a power restored
		// by Initialize; at distance 30000 it is 0.95.
		if (power < maxPlayerSpeed)
		{
			power = Mathf.Lerp(minPlayerSpeed, maxPlayerSpeed, ScoreSystem.distance / maxSpeedDistance);
		}
		else
		{
			power = maxPlayerSpeed;
		}

		if (currentCarMovement != null)
		{
			currentCarMovement.power = power;
		}

		if (currentCarHealth != null)
		{
			currentCarHealth.isPolice = false;
		}
	}

    /// <summary>
    /// SpawnRagdoll runs before usedByPlayer is set, because it skips cars that are already the
    /// player's. The PlayerGotInCar broadcast clears any AI nitro. Rotation and height are frozen
    /// so the car stays flat on y = 0.
    /// </summary>
    void GetInCar() {

        if (NewPauseManager.instance != null) {
            NewPauseManager.instance.EnablePause();
        }
		AICarPolice.chasing = false;

		currentCar.GetComponent<CarCollisionSounds>().isPlayer = true;

		animator.gameObject.SetActive(false);

		currentCarInput = currentCar.AddComponent<CarInput>();
		SpawnRagdoll();

		currentCarMovement.enabled = true;
		currentCarMovement.usedByPlayer = true;

		// eulerAngles.y ranges from 0 to 360, so a car turned -10 degrees reads 350 and also plays
		// the Rotate animation. The 2 s StartRotate holds off nitro during that animation.
		if (currentCar.transform.eulerAngles.y > 20)
		{
			currentCar.GetComponent<Animator>().SetTrigger("Rotate");
			currentCarMovement.StartCoroutine("StartRotate");
		}
		currentCar.transform.rotation = Quaternion.identity;
		currentCar.BroadcastMessage("PlayerGotInCar", null, SendMessageOptions.DontRequireReceiver);

		currentCarHealth.Repair();
		Destroy(currentCar.GetComponent<AICarBase>());
        Destroy(currentCar.GetComponent<AICarPolice>());

		var constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		currentCar.GetComponent<Rigidbody>().constraints = constraints;
		StartCoroutine(LerpFOV (Camera.main.fieldOfView, defaultCameraFOV, 0.4f));
        policeTarget = currentCar.transform;
    }

    /// <summary>
    /// The isDead check makes repeat calls do nothing, so progress is saved and the dialog is shown
    /// only once.
    /// </summary>
    public void Die() {
        if (isDead) {
            return;
        }
        isDead = true;
        cameraFollower.enabled = false;
        SaveProgressionData();
        StartCoroutine (ShowLivesDialog ());
        SFXPlayer.Play(impactDead, 0.7f);
        jumpTimer = 0;
        jumping = false;
        animator.enabled = false;
    }

	/// <summary>
	/// A second way to land while jumping; unlike the raycast, it also accepts cars tagged
	/// CarPolice.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (!jumping)
		{
			return;
		}

		if (other.tag == "Car" || other.tag == "CarPolice")
		{
			if (other.gameObject.GetInstanceID() != currentCar.GetInstanceID() && other.GetComponent<CarMovement>() != null)
			{
				SFXPlayer.Play(impactRoof, 0.7f);
				jumping = false;
				jumpTimer = 0f;
				SwitchCar(other.gameObject);
			}
		}
	}

	private IEnumerator LerpFOV (float start, float end, float time) {
		var timer = 0f;
		while (timer < time) {
			Camera.main.fieldOfView = Mathf.SmoothStep(start, end, timer / time);
			timer += Time.deltaTime;
			yield return null;
		}
	}

    /// <summary>
    /// Records the last road's id for a continue before dying. It is also reached through
    /// CarMovement.Kill's broadcast when the character rides a killed car.
    /// </summary>
    void Killed() {
        NewPauseManager.instance.DisablePause();

        if (ResetContainer.currentRoad != null)
        {
            ResetContainer.roadID = ResetContainer.currentRoad.GetComponent<Road>().id;
        }

        Die();
    }

	/// <summary>
	/// Waits 2 s, then hides the game canvas, places the dialog under the canvas, listens for its
	/// answer and sends GameEnd to the children.
	/// </summary>
	private IEnumerator ShowLivesDialog()
	{
		waitForLivesResult = true;
		yield return new WaitForSeconds(2f);
		gameCanvas.SetActive(false);

        livesDialogInstance = Instantiate(livesDialog);
        livesDialogInstance.GetComponent<RectTransform>().SetParent(canvas.transform, false);

		livesOnDeath = livesDialogInstance.GetComponentInChildren<LivesOnDeath>();
		livesOnDeath.liveCallback += OnLiveDialogResult;

		BroadcastMessage("GameEnd", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The handler unsubscribes first so that one dialog answers only once. Either true result
	/// continues the run; false clears the continue state and shows the score menu.
	/// </summary>
	private void OnLiveDialogResult (bool result) {
		livesOnDeath.liveCallback -= OnLiveDialogResult;
		Destroy (livesDialogInstance);

		if (result && !livesOnDeath.commercial) {
			Upgrades.instance.SaveUpgrades();
			ResetToLastPos();
		} else if (result && livesOnDeath.commercial) {
			ResetToLastPos();
		} else {
			ResetContainer.hasReset = false;
			ResetContainer.continueCount = 0;

			calculateScoreMenu.SetActive(true);
		}

		waitForLivesResult = false;
	}

    /// <summary>
    /// Reloads the current scene with hasReset set, so Initialize restores the saved power, and
    /// counts one more continue.
    /// </summary>
    private void ResetToLastPos() {
        ResetContainer.hasReset = true;
        ResetContainer.continueCount++;
        Upgrades.instance.SaveUpgrades();
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// These static values survive the scene reload that ResetToLastPos performs.
    /// </summary>
    private void SaveProgressionData() {
        ResetContainer.car = currentCarName;
        ResetContainer.power = power;
    }

	/// <summary>
	/// Order matters here. The player health flag moves from the old car to the new one, the old
	/// CarInput is removed, and the new car gets the current power and saved steering. The
	/// character is then placed on the roof: box collider size.y / 2 + center.y above the car, so
	/// size 2 and center 1 put it 2 units up. Rotation is saved and restored around the car move.
	/// </summary>
	public void SwitchCar(GameObject target)
	{
		AICarPolice.chasing = false;
		animator.SetBool("Jump_b", false);
		var steering = PlayerPrefs.GetFloat("SteeringPower", 10f);

		comboController.Jump(target);
		cameraFollower.SwitchTarget(target.transform);
		transform.parent = target.transform;

		currentCarHealth.isPlayerHealth = false;
		currentCarHealth = target.GetComponent<CarHealth>();
		currentCarHealth.Repair();
		currentCarHealth.isPlayerHealth = true;

		if (currentCar != null)
		{
			Destroy(currentCar.GetComponent<CarInput>());
		}

		currentCarMovement = target.GetComponent<CarMovement>();
        currentCarMovement.steeringPower = steering;
		currentCarMovement.power = power;
		currentCarMovement.enabled = true;

		ResetObjectPositions.car = target.transform;

		var finalPos = target.transform.position;
		finalPos.y += (target.GetComponent<BoxCollider>().size.y * 0.5f) + target.GetComponent<BoxCollider>().center.y;
		transform.position = finalPos;

        target.GetComponent<CarMovement>().inputX = 0;
		var rot = transform.rotation;

		var constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		target.GetComponent<Rigidbody>().constraints = constraints;
		target.transform.position = new Vector3(target.transform.position.x, 0f, target.transform.position.z);
		transform.rotation = rot;
		currentCar = target;
		// Keeps only the text before the first '(', so "Taxi(Clone)" becomes "Taxi".
		currentCarName = currentCar.name.Split('(')[0];

		currentCar.tag = "Car";

		CoinSpawner spawner = currentCar.GetComponent<CoinSpawner>();
		if (spawner != null)
		{
			spawner.SetSpawn(false);
			spawner.enabled = false;
		}
	}

	/// <summary>
	/// Does nothing for a missing car, a player car or the start car. Otherwise it drops one random
	/// prefab 2 units toward -x, parented under ResetObjectPositions.instance.
	/// </summary>
	private void SpawnRagdoll()
	{

		if (currentCar == null)
		{
			return;
		}

		if (currentCarMovement.usedByPlayer)
		{
			return;
		}

		if (currentCarMovement.isStartCar)
        {
			return;
		}

		var prefabContainer = currentCar.GetComponent<PrefabContainer>();
		var randomIndex = Random.Range(0, prefabContainer.prefabs.Length);

		var pos = currentCar.transform.position;
		pos.x -= 2f;

		var ragdoll = Instantiate(prefabContainer.prefabs[randomIndex], pos, Quaternion.identity);
		ragdoll.transform.parent = ResetObjectPositions.instance.transform;
	}


    /// <summary>
    /// Raycasts the canvas UI at the screen point and ignores hits on layer 2, Unity's Ignore
    /// Raycast layer. It returns true if any other hit remains.
    /// </summary>
    private bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
	{
		var eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
		eventDataCurrentPosition.position = screenPosition;
		GraphicRaycaster uiRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();

		var results = new List<UnityEngine.EventSystems.RaycastResult>();
		uiRaycaster.Raycast(eventDataCurrentPosition, results);

		for(int i=0; i<results.Count; i++)
		{
			if (results[i].gameObject.layer == 2)
			{
				results.RemoveAt(i);
				i--;
			}
		}

		return results.Count > 0;
	}
}
