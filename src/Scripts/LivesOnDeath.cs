/*
 * Continue popup shown on death. It prices a continue at baseContinueCost × (continueCount + 1) ×
 * 2 gears, turns on the panel that matches whether the player can pay and whether videos are still
 * offered (fewer than three), and runs a shrinking timer bar. The outcome is reported through
 * liveCallback: true from UseLife, false when the timer runs out or the object is disabled, after
 * which the object destroys itself. WatchCommercial chains rewarded videos until adCount of them
 * have finished, then calls UseLife without charging gears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class LivesOnDeath : MonoBehaviour {
	public delegate void LiveCallBack(bool result);
	public LiveCallBack liveCallback;

	[SerializeField]
	private GameObject hasLife;
	[SerializeField]
	private GameObject noLife;
	[SerializeField]
	private GameObject noLifeWithCommercial;
	[SerializeField]
	private GameObject hasLifeWithCommercial;
	[SerializeField]
	private RectTransform livesTimer;
	[SerializeField]
	private List<Text> popupText;
	[SerializeField]
	private List<Text> commercialButtonTexts;

	[HideInInspector]
	public bool commercial;

	private float maxWidth;
	public float maxTime = 3;
	private int price;
	private float time;

	private int adCount;
	private int adWatchingAmount;
	private void Start() {
		// Example: on the first death continueCount is 0, so 1 video or base × 2 gears; on the
		// second death it is 2 videos or base × 4 gears.
		adCount = ResetContainer.continueCount + 1;
		adWatchingAmount = adCount;
		price = Character.baseContinueCost * adCount * 2;

        if(Upgrades.instance.gears < price) {
            hasLife.SetActive(false);
            NoGearsContent();
        }
        else {
            HasGearsContent();
        }

		// Index layout: 0 is the has-gears panel, 1 is no gears with a video, 2 is no gears
		// without a video, 3 is has gears with a video.
		popupText[0].text = "Use " + price + " gears to continue playing!";
		popupText[2].text = "You don't have enough gears to continue!";
		// From three videos upward the video texts are left as they are, because the video panels
		// are not shown.
		if (adCount > 1 && adCount < 3) {
			popupText[1].text = "You don't have enough gears. But you can watch " + adCount + " videos to continue playing!";
			commercialButtonTexts[0].text = "Watch " + adCount + " videos";
			popupText[3].text = "To continue, use " + price + " gears or watch " + adCount + " videos!";
			commercialButtonTexts[1].text = "Watch " + adCount + " videos";
		} else if (adCount == 1) {
			popupText[1].text = "You don't have enough gears. But you can watch a video to continue playing!";
			commercialButtonTexts[0].text = "Watch a video";
			popupText[3].text = "To continue, use " + price + " gears or watch a video!";
			commercialButtonTexts[1].text = "Watch a video";
		}
		// The full bar width is captured once and then scaled by time / maxTime each frame.
		maxWidth = livesTimer.sizeDelta.x;
		time = maxTime;
	}

    private void HasGearsContent() {
        if (adCount < 3) {
            hasLifeWithCommercial.SetActive(true);
            hasLife.SetActive(false);
        }
    }

    private void NoGearsContent() {
        if (adCount < 3) {
            noLifeWithCommercial.SetActive(true);
        } else {
            noLife.SetActive(true);
        }
    }

    private void Update() {
		// The countdown is paused while commercial is true.
		if (!commercial) {
			if (time > 0) {
				time -= Time.deltaTime;
				livesTimer.sizeDelta = new Vector2(maxWidth * (time / maxTime), livesTimer.sizeDelta.y);
			}
			else {
				if (liveCallback != null) liveCallback(false);
				Destroy(gameObject);
			}
		}
	}
	
	private void OnEnable() {
		// Re-enabling the popup restarts the countdown at maxTime.
		time = maxTime;
	}

	private void OnDisable() {
		// Disabling the popup reports false and removes it, just like a timeout.
		if (liveCallback != null) liveCallback(false);
		Destroy(gameObject);
	}

	public void UseLife() {
		// Gears are deducted only for a non-video continue that the player can afford; the
		// callback receives true in every case.
		if (commercial == false)
			if (Upgrades.instance.gears >= price) {
				Upgrades.instance.gears -= price;
				print("Subtracting " + price + " gears");
			}
		if (liveCallback != null)
			liveCallback(true);
	}

	public void WatchCommercial() {
		print("not ready" + adWatchingAmount);
		if (Advertisement.IsReady("rewardedVideo")) {
			print("ready" + adWatchingAmount);
			commercial = true;
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		} else {
			// If no video is ready, commercial stays false so the countdown keeps running.
			commercial = false;
		}
	}

	private void HandleShowResult(ShowResult result) {
		if (result == ShowResult.Finished) {
			// Each finished video lowers the remaining count; the next video is shown one second
			// later through Invoke.
			adWatchingAmount--;
			if (adWatchingAmount <= 0) {
				UseLife();
			} else {
				Invoke("WatchCommercial", 1);
			}
		} else if (result == ShowResult.Skipped) {
			commercial = false;
			// A skipped or failed video zeroes the timer, so the next Update reports false and
			// closes the popup.
			time = 0;
		} else if (result == ShowResult.Failed) {
			commercial = false;
			time = 0;
		}
	}
}
