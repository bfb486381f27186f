/*
 * A singleton banner that slides a message and one icon in from off-screen, then back out after a
 * set duration.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AnnouncementManager : MonoBehaviour {
	public static AnnouncementManager Instance;

	public List<AnnouncementIcon> AvailableIcons = new List<AnnouncementIcon>();
	public GameObject BannerGO;
	public Text BannerText;
	public float X_BannerMovement = 3000.0f;
	Vector3 defaultPosition;
	Vector3 inPosition;
	Vector3 outPosition;
	[Header("Animation Settings")]
	public float AnimationDuration = 0.25f;
	public LeanTweenType InAnimationEase;
	public LeanTweenType OutAnimationEase;
	int ltBanner = -1;

	void Awake() {
		Instance = this;
		defaultPosition = BannerGO.transform.localPosition;
		// The entry and exit positions both sit X_BannerMovement off to the side, at the banner's
		// default height.
		inPosition = defaultPosition;
		inPosition.x = X_BannerMovement;
		outPosition = defaultPosition;
		outPosition.x = X_BannerMovement;
		BannerGO.SetActive (false);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Shows each icon whose name matches and hides the rest; a name with no match leaves no icon
	/// visible.
	/// </summary>
	void SetIcon(AnnouncementIconName name) {
		foreach (AnnouncementIcon icon in AvailableIcons) {
			if (icon.IconName == name) {
				icon.gameObject.SetActive (true);
			} else {
				icon.gameObject.SetActive (false);
			}
		}
	}

	void SetMessage(string txt) {
		BannerText.text = txt;
	}

	public void DisplayAnnouncement(string message, AnnouncementIconName icon, float duration = 2.0f) { 
		BannerGO.SetActive (true);
		SetIcon (icon);
		SetMessage (message);
		// Snapping back to the start point and cancelling any running tween lets a new message
		// restart the slide, even mid-animation.
		BannerGO.transform.localPosition = inPosition;
		if (LeanTween.isTweening (ltBanner)) {
			LeanTween.cancel (ltBanner);
		}
		ltBanner = LeanTween.moveLocalX (BannerGO, 0, AnimationDuration).setEase (InAnimationEase).id;
		// Rescheduling the discard gives the latest message its full duration instead of the
		// previous message's remainder.
		CancelInvoke ("DiscardAnnouncement");
		Invoke ("DiscardAnnouncement", duration);
	}

	void DiscardAnnouncement() { 
		if (LeanTween.isTweening (ltBanner)) {
			LeanTween.cancel (ltBanner);
		}
		ltBanner = LeanTween.moveLocalX (BannerGO, X_BannerMovement, AnimationDuration)
			.setEase(OutAnimationEase)
			.setOnComplete(delegate(object c) {
					// Hidden only after the slide-out finishes.
					BannerGO.SetActive(false);
			}).id;
	}
}
