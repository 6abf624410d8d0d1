// The engine's part for this game: builds the Intro and Game scenes and the prefabs in code, as
// the Unity editor's scenes and prefabs would, runs the frames and passes typed keys in.
// Start: dotnet run -- Intro | Game; then one command a line (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
	/// <summary>
	/// Each Engine.Frame call below advances by this step, so one second of game time is 60 frames.
	/// </summary>
	public const float FRAME = 1f / 60;
	/// <summary>
	/// Solid boxes go on layer 8; the player stands on layer 9 (GROUND + 1) as its one-way layer.
	/// </summary>
	public const int GROUND = 8;

	/// <summary>
	/// A typed word found here presses that key for one frame; "up", for example, gives
	/// KeyCode.UpArrow.
	/// </summary>
	static readonly Dictionary<string, KeyCode> s_Keys = new Dictionary<string, KeyCode> {
		{ "z", KeyCode.Z }, { "v", KeyCode.V }, { "x", KeyCode.X }, { "c", KeyCode.C }, { "a", KeyCode.A }, { "g", KeyCode.G },
		{ "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
		{ "return", KeyCode.Return }
	};

	public static void Main(string[] a_Args)
	{
		// With no argument the Game scene starts.
		Start(a_Args.Length > 0 ? a_Args[0] : "Game");
		string line;
		// Runs until input ends; a failing command, such as "wait" with no number or "hit" when
		// every wall is broken, prints "cannot ..." and the loop goes on.
		while ((line = Console.ReadLine()) != null) {
			try {
				Command(line);
			} catch (Exception e) {
				Console.WriteLine("cannot " + line + ": " + e.Message);
			}
		}
	}

	/// <summary>
	/// A fresh start with what the game's menu would leave behind, then the scene.
	/// </summary>
	public static void Start(string a_Scene)
	{
		Engine.Reset();
		// With no saved values, PlayerPrefs reads 0, so Money starts at 0 and no coin counts as
		// taken before.
		PlayerPrefs.DeleteAll();
		// Each name maps to a method that builds a new object in code each time it is called.
		Resources.prefabs["Level5"] = BuildLevel5;
		Resources.prefabs["Player"] = BuildPlayer;
		Resources.prefabs["Client"] = BuildClient;
		SceneManager.builders["Intro"] = BuildIntro;
		SceneManager.builders["Game"] = BuildGame;

		// The managers are made before any scene; their Awake calls DontDestroyOnLoad, so they
		// outlast the scene loads. The one level has a 60 second limit.
		new GameObject("LevelManager").AddComponent<LevelManager>().m_levels = new[] {
			new LevelManager.Level { m_levelName = "Level5", m_time = 60, m_tutorialText = "Break every wall before the time runs out" }
		};
		// Five skills; only the fourth (index 3) is not owned.
		new GameObject("SkillManager").AddComponent<SkillManager>().m_skills =
			new[] { true, true, true, false, true }.Select(owned => new SkillManager.Skill { m_owned = owned }).ToArray();
		new GameObject("PermanentGameProperties").AddComponent<PermanentGameProperties>();
		// Without this device InputManager's default device has no mappings and reports no key as
		// pressed.
		InputManager.AttachDevice(new InputDevice(new KeyboardProfile()));

		load(a_Scene);
	}

	/// <summary>
	/// Loads the scene and runs its first frame, which starts it.
	/// </summary>
	static void load(string a_Scene)
	{
		SceneManager.LoadScene(a_Scene);
		// Carries out the load just asked for, so the frame below runs in the new scene.
		SceneManager.LoadPending();
		Engine.Frame(FRAME);
	}

	public static void Command(string a_Line)
	{
		// Empty entries are dropped, so "wait   2" works and a blank line does nothing.
		string[] words = a_Line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;

		// Null when no GameManager exists, as in Intro; then "skills" and "gameover" throw and
		// Main prints the error.
		GameManager game = Object.FindObjectOfType<GameManager>();
		switch (words[0]) {
		case "wait":
			// Seconds become a rounded frame count: "wait 0.5" runs 30 frames, "wait 0.005" rounds
			// 0.3 down to 0 and runs none.
			for (int i = (int)Math.Round(float.Parse(words[1]) / FRAME); i > 0; i--)
				Engine.Frame(FRAME);
			break;
		case "door":
			// Any word other than "left" closes the door on the right.
			Object.FindObjectOfType<Door>().Close(words[1] == "left" ? Direction.LEFT : Direction.RIGHT);
			break;
		case "hit":
			// Hits the first wall not yet broken, with the player as the weapon; with none left,
			// First throws.
			Object.FindObjectsOfType<Breakable>().First(b => !b.m_Destructed).Hit(Object.FindObjectOfType<FinalPlayerController>());
			break;
		case "combo":
			ComboHandler.instance.EndCombo(int.Parse(words[1]));
			break;
		case "money":
			// With no coin left this is null and the next line throws.
			Money coin = Object.FindObjectOfType<Money>();
			Console.WriteLine("took " + coin.gameObject.name + " worth " + coin.m_Amount);
			game.RegisterMoneyToRemove(coin);
			Object.Destroy(coin.gameObject);
			break;
		case "skills":
			game.UpdateSkills(int.Parse(words[1]), int.Parse(words[2]));
			break;
		case "gameover":
			game.GameOver();
			break;
		case "load":
			// The menu's part, which is not here: it loads a level.
			load(words[1]);
			break;
		case "show":
			Show();
			break;
		default:
			// An unknown word runs no frame.
			if (!s_Keys.ContainsKey(words[0])) {
				Console.WriteLine("unknown command: " + a_Line);
				return;
			}
			// The press is followed by one frame, so code that checks WasPressed during it sees
			// the key.
			Input.Press(s_Keys[words[0]]);
			Engine.Frame(FRAME);
			break;
		}
	}

	static void Show()
	{
		Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", timeScale " + Time.timeScale + ", saved money "
			+ PermanentGameProperties.instance.Money + ", stars " + LevelManager.instance.m_levels[LevelManager.instance.m_currentLevel].m_stars);
		foreach (FinalPlayerController player in Object.FindObjectsOfType<FinalPlayerController>())
			Console.WriteLine("player at " + player.transform.position + ", facing " + player.m_FacingDirection);
		foreach (Text text in Object.FindObjectsOfType<Text>())
			Console.WriteLine("  " + path(text) + ": \"" + text.text + "\"" + (text.color.Equals(Color.white) ? "" : " " + text.color));
		// Groups with alpha 0 are hidden ones and are left out.
		foreach (CanvasGroup group in Object.FindObjectsOfType<CanvasGroup>().Where(g => g.alpha != 0))
			Console.WriteLine("  " + path(group) + " alpha " + group.alpha);
		foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.sprite != null))
			Console.WriteLine("  " + path(image) + " sprite " + image.sprite.name);
		foreach (tk2dSprite sprite in Object.FindObjectsOfType<tk2dSprite>())
			Console.WriteLine("  " + path(sprite) + " sprite " + sprite.CurrentSprite);
	}

	static string path(Component a_Component)
	{
		// Walks up to the root, so a score row's text reads "Canvas/ScorePanel/Score/Money".
		string result = a_Component.gameObject.name;
		for (Transform parent = a_Component.transform.parent; parent != null; parent = parent.parent)
			result = parent.gameObject.name + "/" + result;
		return result;
	}

	/// <summary>
	/// An object under a_Parent, at a_Position, with a component for each letter: I Image, T Text,
	/// G CanvasGroup (g: hidden), O OptionView (with its Text), W TypewriterText (with its Text).
	/// </summary>
	static GameObject make(string a_Name, Transform a_Parent, string a_Components = "", Vector3 a_Position = default(Vector3))
	{
		GameObject gameObject = new GameObject(a_Name);
		gameObject.transform.SetParent(a_Parent);
		gameObject.transform.localPosition = a_Position;
		// Letters are handled in order and any other letter is skipped; "Tg" adds a Text, then a
		// CanvasGroup at alpha 0.
		foreach (char letter in a_Components) {
			switch (letter) {
			case 'I': gameObject.AddComponent<Image>(); break;
			case 'T': gameObject.AddComponent<Text>(); break;
			case 'G': gameObject.AddComponent<CanvasGroup>(); break;
			case 'g': gameObject.AddComponent<CanvasGroup>().alpha = 0; break;
			case 'O': gameObject.AddComponent<Text>(); gameObject.AddComponent<OptionView>(); break;
			case 'W': gameObject.AddComponent<Text>(); gameObject.AddComponent<TypewriterText>(); break;
			}
		}
		return gameObject;
	}

	static void BuildIntro()
	{
		Transform canvas = make("Canvas", null).transform;
		make("Image", canvas, "I");
		// The fade image starts fully transparent.
		make("ImageFade", canvas, "I").GetComponent<Image>().color = Color.clear;
		make("TextSkip", canvas, "TG").GetComponent<Text>().text = "PRESS Z TO SKIP";
		make("IntroManager", null).AddComponent<IntroManager>();
	}

	static void BuildGame()
	{
		Transform canvas = make("Canvas", null).transform;
		make("FadeFlash", canvas, "I").GetComponent<Image>().color = Color.clear;
		make("ProgressWalls", canvas, "G");
		make("Progress", canvas, "TG");
		make("Time", canvas, "TG");
		// The time-out text starts hidden under its alpha 0 CanvasGroup.
		make("TimeoutText", canvas, "Tg").GetComponent<Text>().text = "TIME OUT";
		Transform tutorial = make("Tutorial", canvas, "G").transform;
		make("Text", tutorial, "T");
		for (int i = 0; i < 5; i++)
			make("Text", make("Icon" + i, canvas).transform, "T");
		// The pause menu starts hidden; its three options each get a Text and an OptionView.
		Transform pause = make("Pause", canvas, "g").transform;
		string[] options = { "RESUME", "RESTART", "MENU" };
		for (int i = 0; i < 3; i++)
			make("Option" + i, pause, "O").GetComponent<Text>().text = options[i];
		make("ClientText", canvas, "W");
		Transform panel = make("ScorePanel", canvas, "g").transform;
		// Each score row starts hidden and holds a Text named "Money".
		foreach (string line in new[] { "Score", "TimeScore", "Timeout", "Style", "Extra", "Total" })
			make("Money", make(line, panel, "g").transform, "T");
		// Must run after the rows are built, since it finds the "Score" row by name; stars 1 to 3
		// go under it.
		for (int i = 1; i < 4; i++)
			make("Star" + i, GameObject.Find("Score").transform, "I");
		make("TextPressExit", panel, "Tg").GetComponent<Text>().text = "PRESS Z";
		make("Gameover", canvas, "Tg").GetComponent<Text>().text = "GAME OVER";
		make("Alldone", canvas, "Tg").GetComponent<Text>().text = "ALL DONE";

		make("Level", null);
		make("StageExtra", null);
		make("ClientAnchor", null, "", new Vector3(-120, 16, 0));
		make("ClientAnchor2", null, "", new Vector3(-96, 16, 0));
		// The camera sits at z -10; CameraTopFollow keeps that depth when it moves.
		GameObject camera = make("Main Camera", null, "", new Vector3(0, 0, -10));
		camera.AddComponent<CameraTopFollow>();
		camera.AddComponent<ScreenShake>();
		make("ComboHandler", null).AddComponent<ComboHandler>();
		make("GameManager", null).AddComponent<GameManager>();
	}

	/// <summary>
	/// A solid box on the ground layer.
	/// </summary>
	public static GameObject Box(string a_Name, Transform a_Parent, Vector3 a_Position, Vector2 a_Size, int a_Layer = GROUND)
	{
		// The layer defaults to GROUND, the layer the player treats as solid.
		GameObject box = make(a_Name, a_Parent, "", a_Position);
		box.layer = a_Layer;
		box.AddComponent<BoxCollider2D>().size = a_Size;
		return box;
	}

	static GameObject BuildLevel5()
	{
		Transform level = make("Level5", null).transform;
		// The player appears at (0, 32) facing left.
		make("SpawnPoint", level, "", new Vector3(0, 32, 0)).AddComponent<SpawnPoint>().m_spawnFacingDirection = Direction.LEFT;
		// 480 wide and 16 high, centred at y -8, so the floor's top is at y 0.
		Box("Floor", level, new Vector3(0, -8, 0), new Vector2(480, 16));
		make("Door", level, "", new Vector3(-160, 16, 0)).AddComponent<Door>();
		float[] hitPoints = { 1, 1, 2 };
		for (int i = 0; i < 3; i++) {
			// Walls at x 64, 112 and 160; each hit takes one point, so the third breaks on its
			// second hit. Only the player's weapon type affects them.
			Breakable wall = make("Wall" + i, level, "", new Vector3(64 + 48 * i, 24, 0)).AddComponent<Breakable>();
			wall.m_HitPoint = hitPoints[i];
			wall.m_AffectedBy = new[] { WeaponType.PLAYER };
		}
		int[] amounts = { 10, 20 };
		for (int i = 0; i < 2; i++) {
			// Coins at x -64 and -32, worth 10 and 20, saved under ids "Level5_Coin0" and
			// "Level5_Coin1".
			Money coin = make("Coin" + i, level, "", new Vector3(-64 + 32 * i, 24, 0)).AddComponent<Money>();
			coin.m_Amount = amounts[i];
			coin.m_id = "Level5_Coin" + i;
		}
		return level.gameObject;
	}

	/// <summary>
	/// A 12 by 16 box that falls, lands on the ground layer and stands on the one-way layer above it.
	/// </summary>
	public static GameObject BuildPlayer()
	{
		GameObject player = make("Player", null);
		FinalPlayerController controller = player.AddComponent<FinalPlayerController>();
		controller.m_CollisionBoxSize = new Vector2(12, 16);
		controller.m_CollisionMargin = 2;
		controller.m_HorizontalRayCount = 3;
		controller.m_VerticalRayCount = 3;
		// Layer 8 gives mask 1 << 8 = 256; the one-way layer 9 gives 512.
		controller.m_StrongCollisionLayers = new[] { new SingleUnityLayer { m_LayerIndex = GROUND } };
		controller.m_OneWayCollisionLayers = new[] { new SingleUnityLayer { m_LayerIndex = GROUND + 1 } };
		// Lets the player act as an active weapon when it hits a wall.
		controller.m_WeaponActive = true;
		GameObject sprite = make("Sprite", player.transform);
		// The sprite sits on a child, where SwitchSprite and PlayAnimation look for it with
		// GetComponentInChildren.
		sprite.AddComponent<tk2dSprite>().SetSprite("player");
		sprite.AddComponent<tk2dSpriteAnimator>();
		return player;
	}

	static GameObject BuildClient()
	{
		GameObject client = make("Client", null);
		// No sprite is set on the client's sprite.
		make("Sprite", client.transform).AddComponent<tk2dSprite>();
		return client;
	}
}
