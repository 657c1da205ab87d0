/*
 * Drives the in-game HUD and the pause/settings panel once per frame. Awake writes default
 * PlayerPrefs, and Start loads the stored volume, sensitivity, ambient occlusion and motion blur
 * choices into the UI. Each frame, Update reads static flags that other scripts set (show_warning,
 * show_interference, spotted, _light, darken_scr and others) and eases images and text panels
 * toward target colours or positions with Color.Lerp or Vector2.Lerp at a fixed 0.1 factor. Paired
 * audioshot booleans make each on or off sound play once per transition. While the settings panel
 * is open, controller navigation and VOLUME also run, and darken_Screen always runs last to fade
 * the screen to black and advance the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class screen_UI : MonoBehaviour {
	
	public Image prozikas;
	/// <summary>
	/// While this is true and show_interference is false, the sviesa image fades toward yellow.
	/// When either condition fails, it fades to transparent.
	/// </summary>
	public static bool _light = true;
	public Image sviesa;
	public Image eye;
	public Image drop_item;
	public Image arrowR;
	public static bool arrow_right  = false;
	public Text interference;
	public static string interferenceTXT;
	public Text warning;
	public static string warningTXT;

	/// <summary>
	/// These flags and their TXT strings are read every frame. Setting one to true slides the
	/// matching panel on screen, and setting it to false slides the panel back off.
	/// </summary>
	public static bool show_warning  = false;
	public static bool show_interference  = false;
	/// <summary>
	/// Each flag records whether the "on" sound for its indicator has already played. The on clip
	/// therefore plays once when a state begins, and the off clip plays once when it ends, instead
	/// of every frame.
	/// </summary>
	bool audioshot = false;
	bool audioshotI = false;
	bool audioshotS = false;
	bool audioshotW = false;

	/// <summary>
	/// Seconds left on the spotted indicator. Update subtracts Time.deltaTime while it is above
	/// zero, so setting it to 2 keeps the eye red for about two seconds.
	/// </summary>
	public static float spotted = 0;
	public static bool _drop_item;



	public bool settings = false;
	
	public Button escape;

	public Slider sencivitySlider;

	public RectTransform pistol_bullets;
	public Text magazines;


	public Image blood;

	public Image Fire1;

	public static bool _fire1;

	public static bool PIRATE_DETECTION= false;
	public Text pirate;


	/// <summary>
	/// When true, Start clears ACHIEVEMENT.initAchievements before anything else runs.
	/// </summary>
	public bool allow_free_online_game = false;
	
	/// <summary>
	/// Defaults are written only when a key is missing, so saved choices survive restarts. On first
	/// run, c_keyboard = 1 selects keyboard mode, and quality 4 is both stored and applied.
	/// </summary>
	void Awake() {

		if(!PlayerPrefs.HasKey("ao")) {

			PlayerPrefs.SetInt("ao", 1);


		}

		if(!PlayerPrefs.HasKey("c_keyboard")) {
			
			PlayerPrefs.SetInt("c_keyboard", 1);
			PlayerPrefs.SetInt("c_joystick", 0);
			
		}

		if(!PlayerPrefs.HasKey("quality")) {
			
			PlayerPrefs.SetInt("quality", 4);
			QualitySettings.SetQualityLevel(4, true);

		}
	}
								

	// Use this for initialization
	void Start () {

		if(allow_free_online_game){
			ACHIEVEMENT.initAchievements = false;
		}

				// A UIalpha value of exactly 1 hides these four HUD elements for the whole scene.
				if (SETTINGS.UIalpha == 1) {
						
						prozikas.gameObject.SetActive (false);
						sviesa.gameObject.SetActive (false);
						interference.gameObject.SetActive (false);
						warning.gameObject.SetActive (false);

				}

				if (Application.loadedLevelName == "menu") {
		
						Time.timeScale = 1;
	
				}

				// Every PlayOneShot in this class fetches this component through
				// GetComponent<AudioSource>().
				gameObject.AddComponent<AudioSource> ();

				// The volume defaults to 0.5. A stored value below 0.02 is raised to 0.03, so a
				// saved 0.01 comes back as 0.03.
				float vol = 0.5F;

		if (PlayerPrefs.HasKey ("vol")) {
			vol = PlayerPrefs.GetFloat ("vol");
		}

		if (vol < 0.02F) {
			vol = 0.03F;
				}
		if (sencivitySlider != null) {	
						if (PlayerPrefs.HasKey ("snc")) {
								sencivitySlider.value = PlayerPrefs.GetFloat ("snc");
						} else {
								sencivitySlider.value = 0.5f;
						}
				}
		
		// Camera horizontal speed is the sensitivity times 400, so a slider value of 0.5 gives an
		// xSpeed of 200.
		if (HackAndSlashCamera._myTransform != null) {
			HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().xSpeed = sencivitySlider.value * 400;
		}

		if (_slider != null) {
			_slider.value = vol;
		}
		if (_scrollbar != null) {
			_scrollbar.value = vol;
		}

		// Awake guarantees the "ao" key exists, but not "mb". Unity's GetInt returns 0 for a
		// missing key, so motion blur starts off until it is saved.
		if (PlayerPrefs.GetInt ("ao") > 0) {
			_ao = true;
		}
		if (PlayerPrefs.GetInt ("mb") > 0) {
			_mb = true;
		}
	}

	public Slider _slider;
	public Scrollbar _scrollbar;
	public bool _ao = false;
	public bool _mb = false;
	public Image AO_FX;
	public Image MB_FX;
	public Image pos_arrow;
	public Image INV_M;
	public Image JOYSTCK;


	/// <summary>
	/// These are the menu entries walked by select_with_controler, and cn is the index of the
	/// highlighted one. _dwn and _up latch the stick so that one push moves the selection by
	/// exactly one step.
	/// </summary>
	public List<SelectHover> selectors;
	bool _dwn = false;
	bool _up = false;
	int cn = 0;

	// Update is called once per frame
	void Update () {
		
		// Child i of pistol_bullets is shown only when i < GUN.bullets. With 3 bullets and 6
		// children, children 0–2 are active and 3–5 are hidden.
		if (GUN._myTransform != null) {
			pistol_bullets.gameObject.SetActive (true);
			magazines.gameObject.SetActive (true);
			magazines.text = GUN.magazines.ToString ();
		}

		if (GUN._myTransform != null) {
			for (int i = 0; i < pistol_bullets.childCount; i++) {
				if (i > GUN.bullets - 1) {
					pistol_bullets.GetChild (i).gameObject.SetActive (false);
				} else {
					pistol_bullets.GetChild (i).gameObject.SetActive (true);
				}
			}

		}
	
		if (PIRATE_DETECTION) {	
			if (pirate != null) {
				pirate.gameObject.SetActive(true);
				pirate.text = "Something happened?\nif you bought this game, turn on the Internet and restart the game.\n\n" +
					"Что - то случилось?\nесли вы купили эту игру включите интернет и перезагрузите игру.\n\n:)";
			}
			                
		}


		if (escape != null) {
						// Opening the panel unlocks the cursor and stops player movement. Closing
						// it saves volume and sensitivity, restores movement and relocks the
						// cursor, but only if the cursor is currently unlocked.
						if (TeamUtility.IO.InputManager.GetButtonDown ("Cancel", TeamUtility.IO.PlayerID.One)) {
								GetComponent<AudioSource> ().PlayOneShot ((AudioClip)Resources.Load ("Sound/hologramic_travel"));
								settings = !settings;

								if (settings) {
										Screen.lockCursor = false;	
										PC._mytransform.GetComponent<PC> ().allow_move = false;
								} else {
										if (!Screen.lockCursor) {
												PlayerPrefs.SetFloat ("vol", _slider.value);
												PlayerPrefs.SetFloat ("snc", sencivitySlider.value);
												PC._mytransform.GetComponent<PC> ().allow_move = true;
												Screen.lockCursor = true;
										}
								}
				
						}
						// Each frame the panel covers 10% of its remaining distance, toward (0,0)
						// when open or (5000,0) off screen when closed.
						if (settings) {
								escape.GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp (escape.GetComponent<RectTransform> ().anchoredPosition, new Vector2 (0, 0), 0.1F);
								select_with_controler ();
						} else {
				
								escape.GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp (escape.GetComponent<RectTransform> ().anchoredPosition, new Vector2 (5000, 0), 0.1F);
				 
						}

						if (settings) {
								VOLUME ();
						}
				}
		// When interference is on, the panel slides to x = -163.5 and prozikas tints red. When it
		// is off, the panel slides to x = 200 and prozikas returns to yellow.
		if (interference != null) { 
			if(show_interference) {
				interference.text = interferenceTXT + " ///";
				interference.rectTransform.anchoredPosition = Vector2.Lerp(interference.rectTransform.anchoredPosition, new Vector2(-163.5F, 63.1F),0.1F);
				prozikas.color = Color.Lerp(prozikas.color, Color.red,0.1F);
				if(!audioshotI) {
					GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Sound/flashlightINTERFERENCE"));
					audioshotI = true;
				}
				
			} else {
				
				prozikas.color = Color.Lerp(prozikas.color, Color.yellow,0.1F);
				interference.rectTransform.anchoredPosition = Vector2.Lerp(interference.rectTransform.anchoredPosition, new Vector2(200F, 63.1F),0.1F);
				if(audioshotI) {
					GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Sound/flashlightINTERFERENCEoff"));
					audioshotI = false;
				}
			}
			
			
		}
		
		// This follows the same pattern as interference, using x = -294 when shown and x = 431
		// when hidden. It reuses the interference sound clips.
		if (warning != null) { 
			if(show_warning) {
				Debug.Log (warning);
				warning.text = warningTXT + " ///";
				warning.rectTransform.anchoredPosition = Vector2.Lerp(warning.rectTransform.anchoredPosition, new Vector2(-294F, 81.4F),0.1F);
				if(!audioshotW) {
					GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Sound/flashlightINTERFERENCE"));
					audioshotW = true;
				}
				
			} else {
				warning.rectTransform.anchoredPosition = Vector2.Lerp(warning.rectTransform.anchoredPosition, new Vector2(431F, 81.4F),0.1F);
				if(audioshotW) {
					GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Sound/flashlightINTERFERENCEoff"));
					audioshotW = false;
				}
			}
			
		}
		if (sviesa != null) {	
			if (_light && !show_interference) {
				sviesa.color = Color.Lerp(sviesa.color, Color.yellow, 0.1F);
				if(!audioshot) {

					GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Sound/flashlightON"));
					audioshot = true;
				}
				
			} else {

				sviesa.color = Color.Lerp(sviesa.color, new Color(1,1,0,0), 0.1F);
				if(audioshot) {
					GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Sound/flashlightOFF"));
					audioshot = false;
				}
			}
		}

		if (eye != null) {
			if (spotted > 0) {
				eye.color = Color.Lerp(eye.color, Color.red, 0.1F);
				if(!audioshotS) {
					GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Sound/spotted"));
					audioshotS = true;
				}
				// The countdown only runs while the value is positive. It can go slightly below
				// zero, and the else branch then treats that as not spotted.
				spotted -= Time.deltaTime;
			} else {
				eye.color = Color.Lerp(eye.color, new Color(1,0,0,0), 0.1F);
				if(audioshotS) {
					GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Sound/despotted"));
					audioshotS = false;
				}
			}	
		}

		if (blood != null) {

			// injury_PC is mapped onto 0..0.3 alpha, with full red at 5. Lerp clamps t, so larger
			// values stay at 0.3.
			blood.color = Color.Lerp(new Color(1,0,0,0), new Color(1,0,0,0.3F), PC.injury_PC / 5);

		}
		if (arrowR != null) {	
			// The hint is cleared only when the Horizontal axis reads exactly 1, which means full
			// right input.
			if (arrow_right) {
				arrowR.color = Color.Lerp (arrowR.color, Color.red, 0.1F);
				if(TeamUtility.IO.InputManager.GetAxis ("Horizontal", TeamUtility.IO.PlayerID.One)==1) {
					arrow_right = false;
				}
			} else {
				
				arrowR.color = Color.Lerp (arrowR.color, new Color (1, 0, 0, 0), 0.1F);
			}
		}
		if (drop_item != null) {	
			// The drop hint stays lit until Fire1 is held, and then it clears itself.
			if (_drop_item) {
				drop_item.color = Color.Lerp (drop_item.color, Color.yellow, 0.1F);
				if(TeamUtility.IO.InputManager.GetButton ("Fire1", TeamUtility.IO.PlayerID.One)) {
					_drop_item = false;
				}
			} else {
				
				drop_item.color = Color.Lerp (drop_item.color, new Color (1, 0, 0, 0), 0.1F);
			}
		}



		if (AO_FX != null) {
			// Turning the effect off also disables the SSAO component on the camera every frame.
			// Turning it back on happens only inside AO_EFFECT.
			if (_ao) {
				AO_FX.color = Color.Lerp (AO_FX.color, Color.white, 0.1F);
					
			} else {
				AO_FX.color = Color.Lerp (AO_FX.color, new Color (1, 0, 0, 0), 0.1F);
				if(HackAndSlashCamera._myTransform != null) {
				HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion>().enabled = false;
				}
			}
		}
		if (MB_FX != null) {
			if (_mb) {
				MB_FX.color = Color.Lerp (MB_FX.color, Color.white, 0.1F);
				
			} else {
				MB_FX.color = Color.Lerp (MB_FX.color, new Color (1, 0, 0, 0), 0.1F);
				if(HackAndSlashCamera._myTransform != null) {
				HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.CameraMotionBlur>().enabled = false;
				}
			}
		}

		if (INV_M != null && HackAndSlashCamera._myTransform != null) {
			// The INV_M indicator is lit when the camera's INVERT_V is 1.
			if ( HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().INVERT_V  == 1) {
				INV_M.color = Color.Lerp (INV_M.color, Color.white, 0.1F);
				
			} else {
				INV_M.color = Color.Lerp (INV_M.color, new Color (1, 0, 0, 0), 0.1F);
			}
		}


		if (JOYSTCK != null) {
			// The JOYSTCK indicator is lit when c_keyboard is 0, which is controller mode.
			if (PlayerPrefs.GetInt("c_keyboard") == 0) {
				JOYSTCK.color = Color.Lerp (JOYSTCK.color, Color.white, 0.1F);
				
			} else {
				JOYSTCK.color = Color.Lerp (JOYSTCK.color, new Color (1, 0, 0, 0), 0.1F);
			}
		}



		if (Fire1 != null) {	
			if (_fire1) {	
				// A factor of 1 snaps the icon straight to red, while fading out still eases at
				// 0.1.
				Fire1.color = Color.Lerp (Fire1.color, Color.red, 1F);
				if(TeamUtility.IO.InputManager.GetButton ("Fire1", TeamUtility.IO.PlayerID.One)) {
					_fire1 = false;
				}
			} else {
				
				Fire1.color = Color.Lerp (Fire1.color, new Color (1, 0, 0, 0), 0.1F);
			}
		}
	// In the menu scene, VOLUME runs every frame even with the settings panel closed, so the
	// sliders there take effect immediately.
	if (Application.loadedLevelName == "menu") {
		VOLUME();

	}
	darken_Screen();
	}

	/// <summary>
	/// The persistent camera, player and InputManager objects are destroyed before scene 0 loads,
	/// so the menu starts without them.
	/// </summary>
	public void TO_MENU() {
	
		Debug.Log ("menu");
		Destroy (HackAndSlashCamera._myTransform.gameObject);
		Destroy (PC._mytransform.gameObject);
		Destroy (GameObject.Find ("InputManager"));
		Cursor.visible = true;
		Application.LoadLevel (0);
	}

	
	 /// <summary>
	 /// If both a slider and a scrollbar are assigned, the scrollbar's value wins because it is
	 /// applied second. Values are written to PlayerPrefs only on the frame Fire1 is released.
	 /// </summary>
	 void VOLUME() {
		if (_slider != null) {
			AudioListener.volume = _slider.value;
		}
		if (_scrollbar != null) {
			AudioListener.volume = _scrollbar.value;
		}

		if (sencivitySlider != null && HackAndSlashCamera._myTransform != null) {	
		  HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().xSpeed = sencivitySlider.value * 400;
		}

		if (TeamUtility.IO.InputManager.GetButtonUp ("Fire1", TeamUtility.IO.PlayerID.One)) {
			if (_slider != null) {
				PlayerPrefs.SetFloat ("vol", _slider.value);
			}
			if (_scrollbar != null) {
				PlayerPrefs.SetFloat ("vol", _scrollbar.value);
			}
			if (sencivitySlider != null) {
				PlayerPrefs.SetFloat ("snc", sencivitySlider.value);
			}
		}
	}

	/// <summary>
	/// Toggles ambient occlusion, stores it as 1 or 0 under "ao", and switches the camera's SSAO
	/// component to match.
	/// </summary>
	public void AO_EFFECT() {

		_ao = !_ao;
		if (_ao) {
			PlayerPrefs.SetInt("ao", 1);
			HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion>().enabled = true;
		} else {
			PlayerPrefs.SetInt("ao", 0);
			HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion>().enabled = false;
		}
		GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Sound/hologramic_input"));
	}
	/// <summary>
	/// Same toggle pattern as AO_EFFECT, using the "mb" key and the CameraMotionBlur component.
	/// </summary>
	public void MB_EFFECT() {
		
		_mb = !_mb;
		if (_mb) {
			PlayerPrefs.SetInt("mb", 1);
			HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.CameraMotionBlur>().enabled = true;
		} else {
			PlayerPrefs.SetInt("mb", 0);
			HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.CameraMotionBlur>().enabled = false;
		}
		GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Sound/hologramic_input"));
		
		}

	/// <summary>
	/// Moves pos_arrow vertically to y = a and keeps its x position.
	/// </summary>
	public void ARROW(float a) {
	
		pos_arrow.rectTransform.anchoredPosition = new Vector2 (pos_arrow.rectTransform.anchoredPosition.x, a);
		
		GetComponent<AudioSource> ().PlayOneShot ((AudioClip)Resources.Load ("Sound/hologramic_swich"));
	}


	/// <summary>
	/// Flips INVERT_V between 0 and 1 and saves the new value under "invert_mouse".
	/// </summary>
	public void INVERT_MOUSE() {
		if (HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().INVERT_V == 0) {
			HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().INVERT_V = 1;
			PlayerPrefs.SetInt("invert_mouse", 1);
		} else {
			HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().INVERT_V = 0;
			PlayerPrefs.SetInt("invert_mouse", 0);
		}



		Debug.Log ("invert_mouse-" + HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().INVERT_V);
	}

	/// <summary>
	/// Switches between keyboard and controller modes. Moving to the controller sets vertical
	/// invert to 1, and moving to the keyboard sets it to 0. The chosen configuration is then saved
	/// through InputManager.Save.
	/// </summary>
	public void JOYSTICK_ON() {
		if (PlayerPrefs.GetInt("c_keyboard") == 0) {
			PC._mytransform.GetComponent<PC>().c_keyboard =  1;
			PlayerPrefs.SetInt("c_keyboard", 1);
			PlayerPrefs.SetInt("c_joystick", 0);
						TeamUtility.IO.InputManager.SetInputConfiguration ("Keyboard", TeamUtility.IO.PlayerID.One);
					if (HackAndSlashCamera._myTransform != null) {
						HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera> ().INVERT_V = 0;
					}
					PlayerPrefs.SetInt ("invert_mouse", 0);
					TeamUtility.IO.InputManager.Save ();
		} else {
			PC._mytransform.GetComponent<PC>().c_keyboard =  0;
			PlayerPrefs.SetInt("c_keyboard", 0);
			PlayerPrefs.SetInt("c_joystick", 1);
						TeamUtility.IO.InputManager.SetInputConfiguration ("Controller", TeamUtility.IO.PlayerID.One);
					if (HackAndSlashCamera._myTransform != null) {
						HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera> ().INVERT_V = 1;
					}
					PlayerPrefs.SetInt ("invert_mouse", 1);
					TeamUtility.IO.InputManager.Save ();
		}
	}

	/// <summary>
	/// Pushing down moves the selection forward in keyboard mode but backward in controller mode,
	/// and pushing up does the reverse. cn stays within 0..Count-1.
	/// </summary>
	void select_with_controler() {
		if (TeamUtility.IO.InputManager.GetAxis ("Vertical", TeamUtility.IO.PlayerID.One) < 0) {
			if (!_dwn) {
				if (PlayerPrefs.GetInt ("c_keyboard") == 1) {
					if (cn < selectors.Count - 1) {
						cn ++;
					} 
					selectors [cn].OnMouseOver.Invoke ();

				} else {
					if (cn > 0) {
						cn --;
					}
					selectors [cn].OnMouseOver.Invoke ();
									
				}
				// The latch stays set until the axis returns to zero or the opposite sign, so a
				// held stick moves only one entry.
				_dwn = true;
			}
		} else {
			_dwn = false;
		}
		if (TeamUtility.IO.InputManager.GetAxis ("Vertical", TeamUtility.IO.PlayerID.One) > 0) {
			if (!_up) {
				if (PlayerPrefs.GetInt ("c_keyboard") == 1) {
					if (cn > 0) {
						cn --;
					} 
					selectors [cn].OnMouseOver.Invoke ();

				} else {
					if (cn < selectors.Count - 1) {
										cn ++;
									}
									selectors [cn].OnMouseOver.Invoke ();
								}
				_up = true;
			}
		} else {
			_up = false;
		}

				// Entry 1 adjusts the volume and entry 6 adjusts sensitivity. A full horizontal
				// tilt adds 1/60 (about 0.017) per frame.
				if (cn == 1) {
		
						_slider.value += TeamUtility.IO.InputManager.GetAxis ("Horizontal", TeamUtility.IO.PlayerID.One) / 60;
				}

				if (cn == 6) {
		
						sencivitySlider.value += TeamUtility.IO.InputManager.GetAxis ("Horizontal", TeamUtility.IO.PlayerID.One) / 60;
				}
		// The Submit axis's positive key clicks the highlighted entry.
		TeamUtility.IO.AxisConfiguration axis = TeamUtility.IO.InputManager.GetAxisConfiguration(TeamUtility.IO.PlayerID.One, "Submit");
				if (TeamUtility.IO.InputManager.GetKeyDown (axis.positive)) {
								selectors [cn].OnMouseClick.Invoke ();
						}

				}

	//============darken_screen
	
	public static bool darken_scr = false;
	/// <summary>
	/// exposure selects the phase: false while fading to black and true while fading back in. _xpsr
	/// is the black overlay's alpha, from 0 to 1.
	/// </summary>
	public static bool exposure = false;
	public static float _xpsr = 0;
	public Image blackskreen;
	
	/// <summary>
	/// Alpha rises by deltaTime / 2, so the screen is fully black after about two seconds. At 1,
	/// the player and camera are destroyed and the next build index loads. Because these fields are
	/// static and exposure is now true, the next scene fades back out over about two seconds and
	/// then clears darken_scr. If the player is already gone, the screen stays black and this
	/// component disables itself.
	/// </summary>
	void darken_Screen() {
		if (blackskreen != null) {
			blackskreen.color = Color.Lerp(new Color(0,0,0,0), new Color(0,0,0,1),_xpsr);
			if (darken_scr) {
				if (!exposure) {
					_xpsr += Time.deltaTime / 2;
					if (_xpsr >= 1) {
						if(PC._mytransform == null) {
							exposure = true;
							_xpsr = 1;
							enabled = false;
							return;
						}
						Destroy (PC._mytransform.gameObject);
						Destroy (HackAndSlashCamera._myTransform.gameObject);
						exposure = true;
						_xpsr = 1;
						Application.LoadLevel(Application.loadedLevel + 1);
						Debug.Log("loadina_cinamatika");
					}
				
				} else {
					_xpsr -= Time.deltaTime / 2;
					if (_xpsr <= 0) {
						_xpsr = 0;
						exposure = false;
						darken_scr = false;
					}
				}			
			}
		}


		// The preloader rotates by preloadTMR degrees, which drops 10 per frame from 0. The check
		// passes at 0, -10, …, -360, which is 37 frames, and the image then fades out.
		if (checkpoint_darken_screen) {
						if (arrowFWD != null) {
								preloader.transform.eulerAngles = new Vector3 (0, 0, preloadTMR);
								arrowFWD.color = Color.Lerp (arrowFWD.color, Color.yellow, 0.1F);
								
								if (preloadTMR >= -360) {
				
										preloader.color = Color.Lerp (preloader.color, Color.yellow, 0.1F);	
										preloadTMR -= 10;
								}
								
								if (preloadTMR < -360) {
				
				
										preloader.color = Color.Lerp (preloader.color, new Color (1, 0, 0, 0), 0.1F);	
								}
								

						}
				} else {
						if (arrowFWD != null) {
				
								arrowFWD.color = Color.Lerp (arrowFWD.color, new Color (1, 0, 0, 0), 0.1F);
								preloader.color = Color.Lerp (preloader.color, new Color (1, 0, 0, 0), 0.1F);
						}
				}
		
	}
	public static bool checkpoint_darken_screen = false;
	
	public static bool forward = false;
	public Image arrowFWD;
	public Image preloader;
	int preloadTMR = 0;
}
