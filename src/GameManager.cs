/*
 * Runs one level: Awake builds the level prefab, the player and the dialogue tables, and Start
 * wires up the breakable counter, the door events and combo scoring. The first close of the right
 * door starts the optional countdown and spawns one or two clients. Closing the left door, or the
 * clock reaching zero, turns the share of destroyed Breakable objects into 0–3 stars. cr_endGame
 * then plays a client line, tallies star money, time bonus or penalty, style cash and pickup cash,
 * and banks the total. m_State gates Update: pausing only works during play, and END or GAMEOVER
 * wait for buttons that leave or reload the scene.
 */
using UnityEngine;
using System.Collections;
using InControl;
using UnityEngine.UI;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine.SceneManagement;

public class GameManager : AbstractSceneManager
{
    protected UnityEngine.UI.Image m_FadeFlash;

	/// <summary>
	/// Set by the first right-door close; it stops clients from being spawned twice and lets the
	/// left door end the game only after the round has started.
	/// </summary>
	bool m_Launched;
	Coroutine m_mainTimer;

    bool m_Paused = false;
    /// <summary>
    /// Setting either value plays the select sound, shows or hides the Pause overlay and swaps
    /// m_State between PAUSE and INGAME; pausing saves the current time scale and sets it to 0, and
    /// unpausing restores the last saved value.
    /// </summary>
    public bool Paused
    {
		get { return m_Paused; }
		set
        {
			m_Paused = value;

			MasterAudio.PlaySound (SoundConstants.SOUND_MENUSELECT);
			GameObject.Find("Pause").GetComponent<CanvasGroup>().alpha = m_Paused ? 1 : 0;

			m_State = m_Paused ? SceneState.PAUSE : SceneState.INGAME;

			if (m_Paused)
            {
				m_savedTimescale = Time.timeScale;
				Time.timeScale = 0;
            }
            else
            {
				Time.timeScale = m_savedTimescale; 
            }
		}
    }

	/// <summary>
	/// Seconds left on the clock; -1 marks an untimed level (no LevelManager), which hides the
	/// clock and skips the time bonus and penalty.
	/// </summary>
	int m_remainingTime;
	/// <summary>
	/// Index 0–2 of the highlighted pause option: resume, reload, menu.
	/// </summary>
	int m_currentOption = 0;

	float m_savedTimescale;

	int totalBreakables;

	int m_Score;
	GameObject m_Client;
	int clientCount;

	/// <summary>
	/// Client lines keyed by star score; the first table is used with one client, the second with
	/// two.
	/// </summary>
	Dictionary<int, List<Dialogue>> m_Dialogues;
	Dictionary<int, List<Dialogue> > m_Dialogues2;

	/// <summary>
	/// Pickup money added through RegisterMoneyToRemove and paid out on the score screen.
	/// </summary>
	int	m_extraCash = 0;
	/// <summary>
	/// Combo money added through ProcessCombo.
	/// </summary>
	int m_styleCash = 0;

    UnityEngine.UI.Text m_ProgressText;

    /// <summary>
    /// Ids of collected money, written to PlayerPrefs only when the score screen pays out.
    /// </summary>
    List<string> m_moneyToRemove;

	public override void Awake()
	{
		base.Awake ();
        m_FadeFlash = GameObject.Find("FadeFlash").GetComponent<UnityEngine.UI.Image>();
		m_ProgressText = GameObject.Find ("Progress").GetComponent<UnityEngine.UI.Text> ();

		PoolManager.instance.Initialize ("Game");

		readSkills ();

		loadDialogues ();

		m_moneyToRemove = new List<string> ();

		// Load Level
		string levelName = "Level5";

		// Without a LevelManager the fixed fallback level above loads and no tutorial text is set.
		if (LevelManager.instance != null)
		{
			levelName = LevelManager.instance.m_levels [LevelManager.instance.m_currentLevel].m_levelName;

			string s = LevelManager.instance.m_levels [LevelManager.instance.m_currentLevel].m_tutorialText;
			if (!string.IsNullOrEmpty (s)) {
				GameObject.Find ("Tutorial/Text").GetComponent<Text> ().text = s;
			}
		}

		// The level prefab is loaded by name from Resources and parented under the scene's Level
		// object.
		GameObject level = GameObject.Instantiate (Resources.Load (levelName), Vector3.zero, Quaternion.identity) as GameObject;
		level.transform.SetParent (GameObject.Find ("Level").transform);


        // Spawn Player
        SpawnPoint spawn = GameObject.FindObjectOfType<SpawnPoint> ();
        // The player prefab is placed at the SpawnPoint found in the level that was just
        // instantiated.
        GameObject player = GameObject.Instantiate(Resources.Load("Player"), spawn.transform.position, Quaternion.identity) as GameObject;

        // A left-facing spawn sets the controller's facing to -1 and refreshes its sprite.
        if (spawn.m_spawnFacingDirection == Direction.LEFT)
        {
            player.GetComponentInChildren<FinalPlayerController>().m_FacingDirection = -1;
            player.GetComponentInChildren<FinalPlayerController>().SwitchSprite();
        }

		GameObject.Find ("StageExtra").transform.position = spawn.transform.position;
	}

	/// <summary>
	/// Dictionary.Add throws if a file holds two categories with the same m_score, and cr_endGame
	/// later looks up whichever score 0–3 was earned, so each table needs those keys.
	/// </summary>
	void loadDialogues()
	{
		XMLParser parser = new XMLParser (false);

		List<Category> dialogues = parser.XML_parseFile<Category>("dialogues", "m_");
		m_Dialogues = new Dictionary<int, List<Dialogue>> ();

		foreach (Category category in dialogues) {
			m_Dialogues.Add (category.m_score, category.m_dialogues);
		}

		dialogues = parser.XML_parseFile<Category>("dialogues2", "m_");
		m_Dialogues2 = new Dictionary<int, List<Dialogue>> ();

		foreach (Category category in dialogues) {
			m_Dialogues2.Add (category.m_score, category.m_dialogues);
		}
	}

    /**
     * Start GameController
     */
	public override void Start()
    {
		base.Start ();

		// initTime also subscribes to the door events that start and end the round.
		initTime ();

		// Counted once here, after Awake has placed the level; it is the denominator in endGame
		// and BreakWall.
		totalBreakables = FindObjectsOfType<Breakable> ().Length;
		// Progress reads destroyed#total and starts at zero.
		m_ProgressText.text = "0#" + totalBreakables;

		ComboHandler.instance.OnCombo += ProcessCombo;

		MasterAudio.UnmuteGroup (SoundConstants.SOUND_THEME);
    }

	// check skills
	void readSkills()
	{
		if (SkillManager.instance != null)
        {
			// Icons Icon0–Icon4 mirror the first five skills, and unowned ones are deactivated.
			for (int i = 0; i < 5; i++)
            {
				GameObject.Find ("Icon" + i).SetActive (SkillManager.instance.m_skills [i].m_owned);
            }
        }
	}

	public void UpdateSkills(int a_Cases, int a_Bombs)
	{
		// GameObject.Find skips inactive objects, so icons hidden by readSkills come back null and
		// are left alone.
		if (GameObject.Find ("Icon3") != null) {
			GameObject.Find ("Icon3").GetComponentInChildren<Text> ().text = "" + a_Cases;
		}

		if (GameObject.Find ("Icon4") != null) {
			GameObject.Find ("Icon4").GetComponentInChildren<Text> ().text = "" + a_Bombs;
		}
	}

	void Update () {

		// Manage Pause Menu
		if (!m_Paused)
        {
			// Pausing only works during play; once scoring has started or the game is over, the
			// Command button is ignored here.
			if (m_State != SceneState.END && m_State != SceneState.SCORE && m_State != SceneState.GAMEOVER) {
				if (InputManager.ActiveDevice.CommandWasPressed) {
					Paused = true;
					selectOption (0);
				}
			}

			// After the score screen, Action1 leaves through launchEnd.
			if (m_State == SceneState.END) {
				if (action1WasPressed ()) {
					MasterAudio.PlaySound (SoundConstants.SOUND_MENUSELECT);
					launchEnd ();
				}
			}

			// On game over, Action1 reloads this scene and Action2 returns to the menu.
			if (m_State == SceneState.GAMEOVER) {
				if (action1WasPressed ()) {
					MasterAudio.PlaySound (SoundConstants.SOUND_MENUSELECT);
                    Load(SceneManager.GetActiveScene().name);
                }
				if (action2WasPressed ()) {
					MasterAudio.PlaySound (SoundConstants.SOUND_MENUSELECT);
					Load("Menu");
				}
			}
        }
        //  Manage Unpause menu
        else
        {
            if (upKeyWasPressed())
            {
				// Adding 3 before the modulo keeps the index non-negative: from 0, up gives
				// (0-1+3)%3 = 2 and wraps to the last option; down from 2 gives 6%3 = 0.
				selectOption((m_currentOption - 1 + 3) % 3);
            }

            if (downKeyWasPressed())
            {
				selectOption((m_currentOption + 1 + 3) % 3);
            }

			// Command turns the pause off as well as on.
			if (InputManager.ActiveDevice.CommandWasPressed) {
				Paused = false;
			}

            if (action1WasPressed())
            {
				MasterAudio.PlaySound (SoundConstants.SOUND_MENUSELECT);

                // Option 0 resumes, 1 reloads the current scene, 2 goes to the menu.
                switch (m_currentOption)
                {
                    case 0:
                        Paused = false;
                        break;
					case 1:
						Load(SceneManager.GetActiveScene().name);
                        break;
					case 2:
						Load("Menu");
						break;
                }
            }
        }
    }

	/// <summary>
	/// The old option's view is deselected before the new one is selected, so one OptionView stays
	/// highlighted; pausing calls this with 0 to reset the highlight.
	/// </summary>
	void selectOption(int a_newOption)
	{
		MasterAudio.PlaySound (SoundConstants.SOUND_MENUMOVE);
		GameObject.Find ("Option" + m_currentOption).GetComponent<OptionView> ().Selected = false;
		m_currentOption = a_newOption;
		GameObject.Find ("Option" + m_currentOption).GetComponent<OptionView> ().Selected = true;
	}

	/// <summary>
	/// Each pass lasts 1 second (0.25 + 0.25 + 0.5), ticking twice with the clock hidden for half
	/// of it; started with 5 at five seconds left, it blinks in step with the main timer down to
	/// zero.
	/// </summary>
	IEnumerator cr_blinkTimer(int a_Seconds)
	{
		for (int i = 0; i < a_Seconds; i++) {
			MasterAudio.PlaySound (SoundConstants.SOUND_TICK);
			GameObject.Find("Time").GetComponent<CanvasGroup>().alpha = 0;
			yield return new WaitForSeconds (0.25f);
			MasterAudio.PlaySound (SoundConstants.SOUND_TICK);
			yield return new WaitForSeconds (0.25f);
			GameObject.Find("Time").GetComponent<CanvasGroup>().alpha = 1;
			yield return new WaitForSeconds (0.5f);
		}
	}

	/// <summary>
	/// Counts down once per scaled second, so a pause (time scale 0) stops it; it starts the blink
	/// at 5, and at 0 it ends the game with the timeout flag and breaks, so it never goes below
	/// zero.
	/// </summary>
	IEnumerator cr_mainTimer()
	{
		while (true) {
			yield return new WaitForSeconds (1.0f);

			m_remainingTime--;
			GameObject.Find ("Time").GetComponent<Text> ().text = TimeFormatter.FormatTimeInSeconds (m_remainingTime);

			if (m_remainingTime == 5) {
				StartCoroutine (cr_blinkTimer (m_remainingTime));
			}

			if (m_remainingTime == 0) {
				endGame (true);
				break;
			}
		}
	}

	/// <summary>
	/// The destroyed share sets the stars: all destroyed gives 3, at least half gives 2, any gives
	/// 1, none gives 0. Example: 10 breakables with 4 intact gives 6/10 = 0.6, so 2 stars.
	/// </summary>
	void endGame(bool a_Timeout = false)
	{
		int remainingCount = 0;
		foreach (Breakable breakable in FindObjectsOfType<Breakable> ()) {
			if (!(breakable.m_Destructed))
				remainingCount++;
		}

		float percent = (float)(totalBreakables - remainingCount) / totalBreakables;
		Debug.Log ("remainingCount : " + remainingCount + ",totalBreakables:" + totalBreakables);

		m_Score = percent == 1 ? 3 : percent >= 0.5f ? 2 : percent > 0 ? 1 : 0;

		StartCoroutine (cr_endGame (a_Timeout));

	}

	/// <summary>
	/// m_State becomes SCORE first, so Update neither pauses nor accepts exit input until END is
	/// set at the end. m_Client exists here because both routes into endGame run only after
	/// activateTimer.
	/// </summary>
	IEnumerator cr_endGame(bool a_Timeout)
	{
		m_State = SceneState.SCORE;

		m_Player.ResetVelocity ();
		m_Player.m_Kinematic = true;
		(m_Player as FinalPlayerController).PlayAnimation (GameConstants.ANIM_PLAYER_IDLE, false);

		// A timeout shows a banner with a doubled shake for 2 seconds before the camera moves.
		if (a_Timeout) {
			GameObject.Find ("TimeoutText").GetComponent<CanvasGroup> ().alpha = 1;
			MasterAudio.PlaySound (SoundConstants.SOUND_SLAM);
			ScreenShake.instance.Shake (ScreenShake.BuildVector (
				ScreenShake.instance.SHAKE_INTENSITY * 2,
				ScreenShake.instance.TIME_SHAKE * 2,
				ScreenShake.instance.TIME_FADE));

			yield return new WaitForSeconds (2);
			GameObject.Find ("TimeoutText").GetComponent<CanvasGroup> ().alpha = 0;
		}

		// The camera pans to 48 units above the first client.
		GameObject.FindObjectOfType<CameraTopFollow> ().StartCinematic (m_Client.transform.position + Vector3.up * 48);
		yield return new WaitForSeconds (1);

		// With one client a random line comes from the first table, with two clients from the
		// second, keyed by the star score.
		string dialogueText = clientCount == 1 ? m_Dialogues [m_Score] [Random.Range (0, m_Dialogues [m_Score].Count)].m_text : m_Dialogues2 [m_Score] [Random.Range (0, m_Dialogues2 [m_Score].Count)].m_text;
		dialogueText = dialogueText.ToUpper ();

		bool stop = false;
		// The typewriter's OnStop sets a local flag that is polled each frame, so the sequence
		// waits until the text has finished.
		GameObject.Find ("ClientText").GetComponent<TypewriterText> ().OnStop += () => { stop = true; };
		GameObject.Find ("ClientText").GetComponent<TypewriterText> ().LaunchEffect (dialogueText, 0);

		while (!stop)
        {
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds (2);

		GameObject.Find ("ClientText").GetComponent<TypewriterText> ().UpdateText (string.Empty);

		// Every row starts hidden, then each is revealed in turn with a coin sound.
		GameObject.Find ("Score").GetComponent<CanvasGroup>().alpha = 0;
		GameObject.Find ("TimeScore").GetComponent<CanvasGroup>().alpha = 0;
		GameObject.Find ("Timeout").GetComponent<CanvasGroup>().alpha = 0;
		GameObject.Find ("Style").GetComponent<CanvasGroup>().alpha = 0;
		GameObject.Find ("Extra").GetComponent<CanvasGroup>().alpha = 0;
		GameObject.Find ("Total").GetComponent<CanvasGroup>().alpha = 0;
		GameObject.Find ("TextPressExit").GetComponent<CanvasGroup>().alpha = 0;
		GameObject.Find ("ScorePanel").GetComponent<CanvasGroup>().alpha = 1;

		yield return new WaitForSeconds (0.5f);

        int total = 0;
        int localScore = 0;

        // Star i lights when the score reaches i, so 2 stars lights Star1 and Star2.
        for (int i = 1; i < 4; ++i)
        {
			GameObject.Find ("Score/Star" + i).GetComponent<UnityEngine.UI.Image> ().sprite = Resources.Load<Sprite>(m_Score >= i ? "star_on" : "star_off");
        }

        // Each star is worth 50.
        localScore = m_Score * 50;
        total += localScore;
        GameObject.Find("Score/Money").GetComponent<Text>().text = localScore + "$";


		MasterAudio.PlaySound (SoundConstants.SOUND_COIN);
		GameObject.Find ("Score").GetComponent<CanvasGroup>().alpha = 1;

        yield return new WaitForSeconds(0.5f);

		// Untimed levels (-1) get neither penalty nor bonus.
		if (m_remainingTime != -1) {
			if (m_remainingTime == 0) {
				// Running out of time costs 100.
				localScore = -100;
				GameObject.Find ("Timeout/Money").GetComponent<Text> ().text = localScore + "$";
				total += localScore;

				GameObject.Find ("Timeout").GetComponent<CanvasGroup> ().alpha = 1;
				MasterAudio.PlaySound (SoundConstants.SOUND_COIN);
				yield return new WaitForSeconds (0.5f);

			} else if (m_Score == 3) {
				// Integer division rounds the remaining seconds down to tens: 37 seconds left
				// gives 30.
				localScore = (m_remainingTime / 10) * 10;
				GameObject.Find ("TimeScore/Money").GetComponent<Text> ().text = localScore + "$";
				total += localScore;

				GameObject.Find ("TimeScore").GetComponent<CanvasGroup> ().alpha = 1;
				MasterAudio.PlaySound (SoundConstants.SOUND_COIN);
				yield return new WaitForSeconds (0.5f);
			}
		}

		localScore = m_styleCash;
		GameObject.Find ("Style/Money").GetComponent<Text>().text = localScore + "$";
		total += localScore;

		MasterAudio.PlaySound (SoundConstants.SOUND_COIN);
		GameObject.Find("Style").GetComponent<CanvasGroup>().alpha = 1;

        yield return new WaitForSeconds(0.5f);

		localScore = m_extraCash;
		GameObject.Find("Extra/Money").GetComponent<Text>().text = localScore + "$";
		total += localScore;

		MasterAudio.PlaySound (SoundConstants.SOUND_COIN);
		GameObject.Find("Extra").GetComponent<CanvasGroup>().alpha = 1;

        yield return new WaitForSeconds(1);

       GameObject.Find("Total/Money").GetComponent<Text>().text = total + "$";

		MasterAudio.PlaySound (SoundConstants.SOUND_COIN);
        GameObject.Find("Total").GetComponent<CanvasGroup>().alpha = 1;

		// Only when a PermanentGameProperties instance exists is the total banked and every
		// collected money id stored as 1 in PlayerPrefs and saved.
		if (PermanentGameProperties.instance != null) {
			PermanentGameProperties.instance.Money += total;

			foreach (string id in m_moneyToRemove) {
				PlayerPrefs.SetInt (id, 1);
			}
			PlayerPrefs.Save ();
		}


		// The star score is reported to LevelManager.
		if (LevelManager.instance != null) {
			LevelManager.instance.SetLevelDone(m_Score);
		}

		yield return new WaitForSeconds(1);
		GameObject.Find("TextPressExit").GetComponent<CanvasGroup>().alpha = 1;

        // END lets Update accept Action1 to leave.
        m_State = SceneState.END;
    }

	/**
	 * Inits variables related to end counter
	 **/
	void initTime()
	{
		if (LevelManager.instance != null) {
			m_remainingTime = LevelManager.instance.m_levels [LevelManager.instance.m_currentLevel].m_time;
		}
		else {
			// -1 is the untimed marker checked by the timer, the scoring and this display.
			m_remainingTime = -1;
		}

		if (m_remainingTime != -1) {
			GameObject.Find ("Time").GetComponent<Text> ().text = TimeFormatter.FormatTimeInSeconds (m_remainingTime);
		} else {
			GameObject.Find ("Time").SetActive (false);
		}

		// Closing the right door starts the round and fades the tutorial; closing the left door
		// ends it.
		FindObjectOfType<Door>().OnDoorCloseRight += activateTimer;
		FindObjectOfType<Door>().OnDoorCloseRight += FadeTutorial;
		FindObjectOfType<Door>().OnDoorCloseLeft += closeDoor;
	}

	/**
	 * Start timer and spawn clients when door closed
	 */
	void activateTimer()
	{
		// Only the first right-door close has any effect.
		if (!m_Launched) {
			m_Launched = true;

			if (m_remainingTime != -1) {
				m_mainTimer = StartCoroutine (cr_mainTimer ());
			}

			// Integer Random.Range excludes its upper bound, so this gives 1 or 2 clients, and the
			// sprite indices below run 0–2.
			clientCount = UnityEngine.Random.Range (1, 3);
			m_Client = GameObject.Instantiate (Resources.Load ("Client"), GameObject.Find ("ClientAnchor").transform.position, Quaternion.identity) as GameObject;

			int random = UnityEngine.Random.Range (0, 3);
			m_Client.GetComponentInChildren<tk2dSprite> ().SetSprite ("guy" + random);

			if (clientCount > 1) {
				GameObject secondClient = GameObject.Instantiate (Resources.Load ("Client"), GameObject.Find ("ClientAnchor2").transform.position, Quaternion.identity) as GameObject;
				int random2 = -1;
				// Rerolls until the second client's sprite differs from the first client's.
				do {
					random2 = UnityEngine.Random.Range (0, 3);
				} while (random2 == random);

				secondClient.GetComponentInChildren<tk2dSprite> ().SetSprite ("guy" + random2);
			}

		}
	}

	void closeDoor()
	{
		// Ignored until the round has started; it stops the countdown so the countdown cannot also
		// call endGame, then scores without the timeout banner.
		if (m_Launched) {
			if (m_mainTimer != null) 
				StopCoroutine (m_mainTimer);
			
			endGame ();
		}
	}

	public void GameOver()
	{
		StartCoroutine (cr_GameOver ());
	}

	/// <summary>
	/// Stops the countdown, flashes, mutes the theme and shakes the screen, runs a slow-motion
	/// pause, then shows Gameover and sets GAMEOVER so Update accepts retry or menu.
	/// </summary>
	IEnumerator cr_GameOver()
	{
		if (m_mainTimer != null) 
			StopCoroutine (m_mainTimer);

		Flash ();
		MasterAudio.MuteGroup (SoundConstants.SOUND_THEME);
		MasterAudio.PlaySound (SoundConstants.SOUND_GAMEOVER);
		ScreenShake.instance.Shake (ScreenShake.BuildVector (
			ScreenShake.instance.SHAKE_INTENSITY * 2,
			1,
			ScreenShake.instance.TIME_FADE));

		yield return new WaitForSeconds (0.25f);

		// WaitForSeconds uses scaled time: at a scale of 0.1, the 2 × 0.1 = 0.2 scaled seconds
		// last about 2 real seconds.
		Time.timeScale = 0.1f;
		yield return new WaitForSeconds (2 * Time.timeScale);
		Time.timeScale = 1;

		GameObject.Find ("Gameover").GetComponent<CanvasGroup>().alpha = 1;
		MasterAudio.PlaySound (SoundConstants.SOUND_SLAM);
		ScreenShake.instance.Shake (ScreenShake.BuildVector (
			ScreenShake.instance.SHAKE_INTENSITY * 2,
			ScreenShake.instance.TIME_SHAKE * 2,
			ScreenShake.instance.TIME_FADE));


		m_State = SceneState.GAMEOVER;
	}

    /**
     * Make white flash.
     */
    public void Flash()
    {
        StartCoroutine(cr_flash());
    }
        
    /// <summary>
    /// Waits in real time, so the flash still lasts 0.0375 s during the slow motion of cr_GameOver.
    /// </summary>
    IEnumerator cr_flash()
    {
        setFadeFlashAlpha(1);
        yield return new WaitForSecondsRealtime(0.0375f);
        setFadeFlashAlpha(0);
    }

    protected void setFadeFlashAlpha(float a_alpha)
    {
        // Color is a struct, so it is copied, changed and assigned back.
        Color flashColor = m_FadeFlash.color;
        flashColor.a = a_alpha;
        m_FadeFlash.color = flashColor;
    }

	/// <summary>
	/// The cash counts at once, but the id is only stored at payout, so leaving before the score
	/// screen records nothing.
	/// </summary>
	public void RegisterMoneyToRemove(Money a_Money)
	{
		m_extraCash += a_Money.m_Amount;
		m_moneyToRemove.Add (a_Money.m_id);
	}

	public void FadeTutorial()
	{
		CanvasGroup tuto = GameObject.Find ("Tutorial").GetComponent<CanvasGroup> ();
		// Tweens the tutorial's alpha from its current value to 0 over 0.15 s.
		LeanTween.value (this.gameObject, (x) => {
			tuto.alpha = x;
		}, tuto.alpha, 0, 0.15f);
	}

	public void ProcessCombo(int a_hits)
	{
		// Example: 3 hits give 3×5 + 1×10 = 25; 2 hits give 10.
		m_styleCash += a_hits * 5 + ((a_hits - 2) * 10);
	}

	void launchEnd()
	{
		// The End scene plays once: when every level has 3 stars and RealHero is still 0, RealHero
		// is set to 1; later clears go to the menu.
		if (LevelManager.instance != null && LevelManager.instance.AreAllLevel3Stars() && PermanentGameProperties.instance.RealHero == 0) {
			PermanentGameProperties.instance.RealHero = 1;
			Load ("End");
		} else {
			Load ("Menu");
		}
	}

    /// <summary>
    /// Recounts the intact Breakables and updates the destroyed#total text.
    /// </summary>
    public void BreakWall()
    {
        int remainingCount = 0;
        foreach (Breakable breakable in FindObjectsOfType<Breakable>())
        {
            if (!(breakable.m_Destructed))
                remainingCount++;
        }

        m_ProgressText.text = (totalBreakables - remainingCount) + "#" + totalBreakables;

		CanvasGroup allDone = GameObject.Find("Alldone").GetComponent<CanvasGroup>();
		// Cancels earlier tweens on this object, so quick breaks restart the pulse rather than
		// stacking it.
		LeanTween.cancel (gameObject);

		// Pulses the text scale from 1 to 1.5 and back once; when that ends with nothing left
		// intact, the progress display hides, Alldone fades in over 0.25 s, holds for 1 s, then
		// fades out.
		LeanTween.value(this.gameObject, (x) =>
		{
			m_ProgressText.transform.localScale = Vector3.one * x;
		}, 1, 1.5f, 0.1f).setEase(LeanTweenType.pingPong).setLoopPingPong(1)
			.setOnComplete(() =>
			{
				if (remainingCount == 0)
				{
					m_ProgressText.GetComponent<CanvasGroup>().alpha = 0;
					GameObject.Find("ProgressWalls").GetComponent<CanvasGroup>().alpha = 0;

					LeanTween.value(this.gameObject, (x) =>
					{
						allDone.alpha = x;
					}, 0, 1, 0.25f).setEase(LeanTweenType.easeOutQuart).setOnComplete(() =>
					{
						LeanTween.value(this.gameObject, (x) =>
				{
					allDone.alpha = x;
				}, 1, 0, 0.25f).setEase(LeanTweenType.easeOutQuart).setDelay(1);
					});
				}
			});
    }
}
