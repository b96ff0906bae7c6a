/*
 * A settings menu where the player moves a selector over four rows: sound-effects volume, music
 * volume, mute and return. The two volumes each step through levels 0 to 5. Update reads raw axis
 * input each frame and hands it to the Press methods. Those methods pick the row from the
 * selector's local y position, which is 0, -100, -200 or -300. Each volume change redraws a
 * five-segment bar, stores the level in PlayerPrefs and maps both levels to decibel values on two
 * AudioMixers. A shared pauseSelector flag, cleared by an Invoke 0.16 s later, limits input to one
 * step per window.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SoundSettingsController : MonoBehaviour {

	/// <summary>
	/// True while input is blocked. Each accepted action sets it and schedules UnPauseSelector, so
	/// a held key repeats every 0.16 s rather than every frame.
	/// </summary>
	private bool pauseSelector;
	/// <summary>
	/// Rows are matched by exact equality, so the selector must start at y 0 and move only in steps
	/// of 100.
	/// </summary>
	private float selectorY;
	private Transform selectorRect;
	private GameObject muteIcon;
	public bool isMuted;
	/// <summary>
	/// Integer form of isMuted that is written to PlayerPrefs as 1 or 0.
	/// </summary>
	private int muted;
	private GameObject cheatsIcon;
	private bool cheatsOn;
	private float cheating;
	/// <summary>
	/// Segments of the sound-effects bar; level n shows the first n of them.
	/// </summary>
	private GameObject fxA;
	private GameObject fxB;
	private GameObject fxC;
	private GameObject fxD;
	private GameObject fxE;
	private GameObject mA;
	private GameObject mB;
	private GameObject mC;
	private GameObject mD;
	private GameObject mE;
	/// <summary>
	/// Held as floats but meant to be whole numbers from 0 to 5; the display and mixer methods
	/// match only those values and leave everything unchanged for any other value.
	/// </summary>
	private float soundFXLevel;
	private float musicLevel;
	public AudioMixer musicMixer;
	public AudioMixer sfxMixer;
	public AudioSource clickSound;
	public GameObject panelTSUI;
	
	void Start () {
		// GameObject.Find returns null when no active object has the name, so a missing selector
		// makes this line throw.
		selectorRect = GameObject.Find ("UISelector").GetComponent<RectTransform>();
		muteIcon = GameObject.Find ("MuteIcon");
		// A missing key reads as 0, so only a stored 1 starts the menu muted.
		if(PlayerPrefs.GetInt("muted") == 1) {
			isMuted = true;
		} else {
			isMuted = false;
		}
		muteIcon.SetActive(isMuted);
		if(PlayerPrefs.GetFloat("touchControls") == 1) {
			panelTSUI.SetActive(false);
		}
		fxA = GameObject.Find ("sfx1");
		fxB = GameObject.Find ("sfx2");
		fxC = GameObject.Find ("sfx3");
		fxD = GameObject.Find ("sfx4");
		fxE = GameObject.Find ("sfx5");
		mA = GameObject.Find ("m1");
		mB = GameObject.Find ("m2");
		mC = GameObject.Find ("m3");
		mD = GameObject.Find ("m4");
		mE = GameObject.Find("m5");	
		// Missing keys read as 0, so on a first run both bars start empty.
		soundFXLevel = PlayerPrefs.GetFloat ("volumeSFX");
		musicLevel = PlayerPrefs.GetFloat ("volumeMusic");
		ShowSFXLevel ();
		ShowMusicLevel ();
		// Blocks input for 0.16 s so the press that opened this scene is not taken as a choice here.
		pauseSelector = true;
		Invoke ("UnPauseSelector", .16f);
	}
	
	void Update () {
		selectorY = selectorRect.localPosition.y;

		// Only a full deflection of exactly 1 or -1 counts; partial stick values are ignored.
		if(Input.GetAxisRaw("Submit") == 1) {
			PressEnter();
		}
		
		if(Input.GetAxisRaw("Vertical") == 1) {
			PressUp();
		}

		if(Input.GetAxisRaw("Vertical") == -1) {
			PressDown();
		}
		
		if(Input.GetAxisRaw("Horizontal") == 1) {
			PressRight();
		}

		if(Input.GetAxisRaw("Horizontal") == -1) {
			PressLeft();
		}
	}

	public void PressRight() {
		// The range check stops arrow keys from wrapping: at level 5 Right does nothing, while
		// Enter would go on to 0.
		if(selectorY == 0 && !pauseSelector && soundFXLevel + 1 >= 0 && soundFXLevel + 1 <= 5) {
			SoundFXToggle (1);
			clickSound.Play ();
			pauseSelector = true;
			Invoke ("UnPauseSelector", .16f);
		}
		else if(selectorY == -100 && !pauseSelector && musicLevel + 1 >= 0 && musicLevel + 1 <= 5) {
			MusicToggle (1);
			pauseSelector = true;
			Invoke("UnPauseSelector", .16f);
		}
	}

	public void PressLeft() {
		// Mirrors PressRight: at level 0 Left is ignored.
		if(selectorY == 0 && !pauseSelector && soundFXLevel + -1 >= 0 && soundFXLevel + -1 <= 5) {
			SoundFXToggle (-1);
			clickSound.Play();
			pauseSelector = true;
			Invoke ("UnPauseSelector", .16f);
		}
		else if(selectorY == -100 && !pauseSelector && musicLevel + -1 >= 0 && musicLevel + -1 <= 5) {
			MusicToggle (-1);
			pauseSelector = true;
			Invoke("UnPauseSelector", .16f);
		}
	}

	/// <summary>
	/// Enter raises a volume row by one and wraps it from 5 to 0, toggles mute on row -200, and
	/// leaves the menu on row -300.
	/// </summary>
	public void PressEnter() {
		if(!pauseSelector) {
			if(selectorY == 0 && !pauseSelector) {
				SoundFXToggle (1);
				clickSound.Play ();
			}
			else if(selectorY == -100 && !pauseSelector) {
				MusicToggle (1);
			}
			else if(selectorY == -200 && !pauseSelector) {
				PressMute();		
			}
			else if(selectorY == -300 && !pauseSelector) {
				PressReturn();
			}
		
			pauseSelector = true;
			Invoke ("UnPauseSelector", .16f);
		}
	}
	
	public void PressUp() {
		// Up works only from row -100 or lower, so the top row at 0 stays the limit.
		if(selectorY <= -100 && !pauseSelector) {
			selectorRect.localPosition = selectorRect.localPosition + new Vector3(0, 100, 0);
			pauseSelector = true;
			Invoke ("UnPauseSelector", .16f);
		}
	}
	
	public void PressDown() {
		// Down works only from row -200 or higher; from -200 it moves to -300, and from -300 it is
		// refused.
		if(selectorY >= -200 && !pauseSelector) {
			selectorRect.localPosition = selectorRect.localPosition + new Vector3(0, -100, 0);
			pauseSelector = true;
			Invoke ("UnPauseSelector", .16f);
		}
	}

	public void UnPauseSelector() {
		pauseSelector = false;
	}

	/// <summary>
	/// The level wraps in both directions: 5 + 1 = 6 becomes 0, and 0 - 1 = -1 becomes 5. The
	/// display, the stored value and the mixer are then updated in that order.
	/// </summary>
	public void SoundFXToggle(float adjust) {
		soundFXLevel += adjust;

		if(soundFXLevel >= 6) {
			soundFXLevel = 0;
		}
		else if(soundFXLevel <= -1) {
			soundFXLevel = 5;
		}

		ShowSFXLevel ();
		PlayerPrefs.SetFloat ("volumeSFX", soundFXLevel);
		SetMixerLevels ();
	}

	public void ShowSFXLevel () {
		if(soundFXLevel == 0) {
			fxA.SetActive (false);
			fxB.SetActive (false);
			fxC.SetActive (false);
			fxD.SetActive (false);
			fxE.SetActive (false);
		}
		else if(soundFXLevel == 1) {
			fxA.SetActive (true);
			fxB.SetActive (false);
			fxC.SetActive (false);
			fxD.SetActive (false);
			fxE.SetActive (false);
		}
		else if(soundFXLevel == 2) {
			fxA.SetActive (true);
			fxB.SetActive (true);
			fxC.SetActive (false);
			fxD.SetActive (false);
			fxE.SetActive (false);
		}
		else if(soundFXLevel == 3) {
			fxA.SetActive (true);
			fxB.SetActive (true);
			fxC.SetActive (true);
			fxD.SetActive (false);
			fxE.SetActive (false);
		}
		else if(soundFXLevel == 4) {
			fxA.SetActive (true);
			fxB.SetActive (true);
			fxC.SetActive (true);
			fxD.SetActive (true);
			fxE.SetActive (false);
		}
		else if(soundFXLevel == 5) {
			fxA.SetActive (true);
			fxB.SetActive (true);
			fxC.SetActive (true);
			fxD.SetActive (true);
			fxE.SetActive (true);
		}
	}

	/// <summary>
	/// Sets the mixers' exposed parameters in decibels, with -80 used as silence; for example,
	/// music level 3 gives -6 dB. Both mixers are set on every call, so changing one level also
	/// reapplies the other.
	/// </summary>
	public void SetMixerLevels () {
		if(musicLevel == 0) {
			musicMixer.SetFloat ("VolumeMusic", -80);
		}
		else if(musicLevel == 1) {
			musicMixer.SetFloat ("VolumeMusic", -24);
		}
		else if(musicLevel == 2) {
			musicMixer.SetFloat ("VolumeMusic", -12);
		}
		else if(musicLevel == 3) {
			musicMixer.SetFloat ("VolumeMusic", -6);
		}
		else if(musicLevel == 4) {
			musicMixer.SetFloat ("VolumeMusic", -3);
		}
		else if(musicLevel == 5) {
			musicMixer.SetFloat ("VolumeMusic", 1);
		}

		if(soundFXLevel == 0) {
			sfxMixer.SetFloat ("VolumeSFX", -80);
		}
		else if(soundFXLevel == 1) {
			sfxMixer.SetFloat ("VolumeSFX", -10);
		}
		else if(soundFXLevel == 2) {
			sfxMixer.SetFloat ("VolumeSFX", -6);
		}
		else if(soundFXLevel == 3) {
			sfxMixer.SetFloat ("VolumeSFX", -4);
		}
		else if(soundFXLevel == 4) {
			sfxMixer.SetFloat ("VolumeSFX", -2);
		}
		else if(soundFXLevel == 5) {
			sfxMixer.SetFloat ("VolumeSFX", 1);
		}
	}

	/// <summary>
	/// Same wrap and update sequence as SoundFXToggle, applied to the music level.
	/// </summary>
	public void MusicToggle(float adjust) {
		musicLevel += adjust;
		
		if(musicLevel >= 6) {
			musicLevel = 0;
		}
		else if(musicLevel <= -1) {
			musicLevel = 5;
		}
	
		ShowMusicLevel ();
		PlayerPrefs.SetFloat ("volumeMusic", musicLevel);
		SetMixerLevels ();
	}

	public void ShowMusicLevel () {
		if(musicLevel == 0) {
			mA.SetActive (false);
			mB.SetActive (false);
			mC.SetActive (false);
			mD.SetActive (false);
			mE.SetActive (false);
		}
		else if(musicLevel == 1) {
			mA.SetActive (true);
			mB.SetActive (false);
			mC.SetActive (false);
			mD.SetActive (false);
			mE.SetActive (false);
		}
		else if(musicLevel == 2) {
			mA.SetActive (true);
			mB.SetActive (true);
			mC.SetActive (false);
			mD.SetActive (false);
			mE.SetActive (false);
		}
		else if(musicLevel == 3) {
			mA.SetActive (true);
			mB.SetActive (true);
			mC.SetActive (true);
			mD.SetActive (false);
			mE.SetActive (false);
		}
		else if(musicLevel == 4) {
			mA.SetActive (true);
			mB.SetActive (true);
			mC.SetActive (true);
			mD.SetActive (true);
			mE.SetActive (false);
		}
		else if(musicLevel == 5) {
			mA.SetActive (true);
			mB.SetActive (true);
			mC.SetActive (true);
			mD.SetActive (true);
			mE.SetActive (true);
		}
	}

	public void MuteToggle() {
		isMuted = !isMuted;
		// AudioListener.pause pauses audio globally rather than lowering the mixers, so the volume
		// levels are kept while muted.
		AudioListener.pause = isMuted;
		muteIcon.SetActive (isMuted);
		
		if(isMuted) {
			muted = 1;
		} else {
			muted = 0;
		}
		PlayerPrefs.SetInt ("muted", muted);
		// Save writes the preferences to disk at once; the volume setters above only call
		// SetFloat.
		PlayerPrefs.Save ();
	}

	public void PressMute() {
		clickSound.Play ();
		MuteToggle();	
		pauseSelector = true;
		Invoke ("UnPauseSelector", .16f);
	}

	public void PressReturn() {
		// Loads the Options scene, which replaces this menu.
		SceneManager.LoadScene("Options");
	}

}
