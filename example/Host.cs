// The start. The engine would load the game's scene; engine scenes are not written, so this program does the
// host's part: it builds the objects the scripts need, with blank placeholders for art, loads them into the
// engine stand-in, runs frames and reads commands from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Host holds the run. Load builds and starts the scene, Do runs one command line at a time and End
/// closes it; after End every Do call returns false without acting.
/// </summary>
public class Host
{
	/// <summary>
	/// Only End sets this to false. Main stops reading input and Do ignores lines from then on.
	/// </summary>
	public bool Running { get; private set; } = true;

	/// Builds and loads the scene, then runs its first frame.
	public static Host Load()
	{
		// Clearing the answers first means each Load starts with every Call<int> on the activity
		// returning 0 until an "answer" command sets a value.
		AndroidJavaObject.ClearAnswers();
		Engine.Begin();
		// The scene objects are all made between Engine.Begin and Engine.Load, so they exist when
		// the engine loads.
		Build();
		Engine.Load();
		var host = new Host();
		// The first frame runs without a touch; if it already asks to quit, Running is false
		// before any command is read.
		host.Frame(false);
		return host;
	}

	public static void Main()
	{
		Host host = Load();
		string line;
		// Reading stops at the end of input or once a command ends the run; End is called in both
		// cases.
		while (host.Running && (line = Console.ReadLine()) != null)
			host.Do(line);
		host.End();
	}

	/// Runs one input line; false once the run has ended.
	public bool Do(string line)
	{
		// Runs of spaces count as one, so "  send  Menu  OnClick " gives three words; blank lines
		// and lines starting with # do nothing.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (!Running || words.Length == 0 || words[0].StartsWith("#"))
			return Running;
		switch (words[0])
		{
		case "send":
			// Form: send Object Method [argument...]. Words after the method are joined again with
			// single spaces and turned into one value by Argument.
			GameObject target = GameObject.Find(words[1]);
			// The message goes out only if Find returns the object; otherwise a line is printed
			// and nothing is sent.
			if (target)
				target.SendMessage(words[2], words.Length > 3 ? Argument(string.Join(" ", words.Skip(3))) : null);
			else
				Console.WriteLine("no active object " + words[1]);
			break;
		case "frames":
			// Form: frames N [touch]. Up to N frames run with the touch held or not, and the loop
			// stops early once a frame ends the run.
			for (int i = 0; i < int.Parse(words[1]) && Running; i++)
				Frame(words.Length > 2 && words[2] == "touch");
			break;
		case "key":
			// The key name must match a KeyCode member exactly, for example "Escape".
			Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
			break;
		case "answer":
			// Form: answer Name Value. From now on the activity's Call<int>(Name) returns Value.
			AndroidJavaObject.Answer(words[1], int.Parse(words[2]));
			break;
		case "screen":
			Screen();
			break;
		default:
			Console.WriteLine("unknown command " + words[0]);
			break;
		}
		return Running;
	}

	/// Ends the run the way the engine closes.
	public void End()
	{
		// Engine.Close runs at most once, because Running is cleared straight after; a second End
		// does nothing.
		if (Running)
			Engine.Close();
		Running = false;
	}

	void Frame(bool touch)
	{
		Engine.Frame(touch);
		// A quit asked for during the frame ends the run at once, so no later frames or commands
		// run.
		if (Engine.QuitRequested)
			End();
	}

	/// A scene object (a button), true or false, a number, or text, as NGUI's buttons and the host send them.
	static object Argument(string text)
	{
		// Order matters. The name of an object that Find returns wins, then true/false in any
		// case, then a whole number; "42" gives int 42, while "3.5" or "Hello there" stay text.
		GameObject go = GameObject.Find(text);
		if (go)
			return go;
		if (bool.TryParse(text, out bool flag))
			return flag;
		if (int.TryParse(text, out int number))
			return number;
		return text;
	}

	/// Prints the views that are up, with each shown label's text, sprite (with its x and turn) and panel.
	static void Screen()
	{
		// Number prints at most one decimal with a dot in every culture.
		Console.WriteLine("sound volume=" + Number(AudioListener.volume));
		// Only the direct children of UI Root that are active in the hierarchy are listed, and
		// each is walked in full by PrintWidgets.
		foreach (Transform view in GameObject.Find("UI Root").transform.Cast<Transform>().Where(v => v.gameObject.activeInHierarchy))
		{
			Console.WriteLine("view " + view.name);
			PrintWidgets(view.gameObject);
		}
	}

	static void PrintWidgets(GameObject go)
	{
		UIPanel panel = go.GetComponent<UIPanel>();
		// An inactive object or a disabled panel hides its whole subtree. A disabled label or
		// sprite skips only its own line, and its children are still printed.
		if (!go.activeInHierarchy || (panel && !panel.enabled))
			return;
		string name = " " + go.name;
		if (panel)
			Console.WriteLine("  panel" + name + (panel.clipRange.z != 0 ? " clip x=" + Number(panel.clipRange.x) + " width=" + Number(panel.clipRange.z) : ""));
		UILabel label = go.GetComponent<UILabel>();
		if (label && label.enabled)
			Console.WriteLine("  label" + name + ": " + label.text);
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite && sprite.enabled)
		{
			Quaternion rotation = go.transform.rotation;
			// Only the turn about z is read. A quaternion (0, 0, sin(a/2), cos(a/2)) gives a; for
			// example z = w = 0.7071 gives 90 degrees.
			float degrees = 2f * (float)Math.Atan2(rotation.z, rotation.w) * 180f / (float)Math.PI;
			float x = go.transform.localPosition.x;
			// x and rot are left out when they are zero, so an unmoved, unturned sprite prints
			// only its name.
			Console.WriteLine("  sprite" + name + (x != 0 ? " x=" + Number(x) : "") + (rotation.z != 0 ? " rot=" + Number(degrees) : ""));
		}
		foreach (Transform child in go.transform)
			PrintWidgets(child.gameObject);
	}

	static string Number(float value)
	{
		return value.ToString("0.#", CultureInfo.InvariantCulture);
	}

	static GameObject Make(string name, GameObject parent, bool active = true)
	{
		var go = new GameObject(name);
		// A null parent makes the object a root of the scene.
		go.transform.parent = parent ? parent.transform : null;
		go.active = active;
		return go;
	}

	/// <summary>
	/// Passing false creates the component disabled, as the tweens, the coin parts and the warning
	/// panel need.
	/// </summary>
	static T Add<T>(GameObject go, bool enabled = true) where T : Behaviour, new()
	{
		T component = go.AddComponent<T>();
		component.enabled = enabled;
		return component;
	}

	static UILabel Label(string name, GameObject parent, string text, bool enabled = true)
	{
		UILabel label = Add<UILabel>(Make(name, parent), enabled);
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, bool enabled = true)
	{
		return Add<UISprite>(Make(name, parent), enabled);
	}

	static UIPanel Panel(string name, GameObject parent, float x, float width, bool enabled = true)
	{
		UIPanel panel = Add<UIPanel>(Make(name, parent), enabled);
		panel.clipRange = new Vector4(x, 0, width, 0);
		return panel;
	}

	/// <summary>
	/// The button sits at local x, which Screen prints as "x=", and carries a disabled
	/// TweenPosition that is returned to the shop view.
	/// </summary>
	static TweenPosition Slider(string name, GameObject parent, float x)
	{
		GameObject go = Make(name, parent);
		Add<UISprite>(go);
		go.transform.localPosition = new Vector3(x, 0, 0);
		return Add<TweenPosition>(go, false);
	}

	static AudioSetting SoundButton(string name, GameObject parent)
	{
		AudioSetting setting = Add<AudioSetting>(Make(name, parent));
		setting.ui_soundOn = Sprite("SoundOn", setting.gameObject);
		setting.ui_soundOff = Sprite("SoundOff", setting.gameObject);
		return setting;
	}

	/// <summary>
	/// The objects are named name0 to name(count-1); withSound gives each its own AudioSource.
	/// </summary>
	static GameObject[] Placeholders(GameObject parent, string name, int count, bool withSound)
	{
		return Enumerable.Range(0, count).Select(i =>
		{
			GameObject go = Make(name + i, parent);
			if (withSound)
				Add<AudioSource>(go);
			return go;
		}).ToArray();
	}

	/// The scene: camera, GameManager with its resources, the five views and the rain.
	static void Build()
	{
		GameObject camera = Make("Main Camera", null);
		Add<Camera>(camera);
		Add<CamSmoothFollow_>(camera);

		GameObject manager = Make("GameManager", null);
		GameManager game = Add<GameManager>(manager);
		ResourceManager res = Add<ResourceManager>(manager);
		Add<MenuItemHandler>(manager);
		game.menubg_sound = Add<AudioSource>(manager);

		// The templates sit under an inactive parent. CarManager and RoadPieceManager instantiate
		// copies of them.
		GameObject prefabs = Make("Prefabs", null, false);
		// There are three road grounds, so three road pieces are built. There are four racing
		// cars, one per AllCarStatus entry, because the showroom indexes them by entry.
		res.roadGrounds_ = Placeholders(prefabs, "Road", 3, false);
		res.roadCars_ = Placeholders(prefabs, "RoadCar", 4, false);
		res.racingCars_ = Placeholders(prefabs, "Car", 4, true);
		res.carWheelFiremarks_ = Make("Firemarks", prefabs);
		res.worldObject_ = Make("World", prefabs);
		res.racingCarMats = new Material[0];
		res.roadTrees = new TreeObject[0];

		GameObject ui = Make("UI Root", null);
		// All five views under UI Root start inactive.
		GameObject menus = Make("ui_menus", ui, false);
		game.ui_menus = menus;
		MenuStatus menuStatus = Add<MenuStatus>(menus);
		foreach (string button in new[] { "Play", "CarShop", "Score", "More", "Rate", "Share", "Tutorial" })
			Sprite(button + "Button", menus);
		menuStatus.ui_audioSetting = SoundButton("MenuSound", menus);
		menuStatus.freeCoinAmin = Sprite("FreeCoinAmin", menus).gameObject;
		menuStatus.freeCoinBG = Sprite("FreeCoinBG", menus).gameObject;

		game.ui_loading = Make("ui_loading", ui, false);
		Label("Loading", game.ui_loading, "Loading...");

		GameObject shop = Make("ui_exhibir", ui, false);
		game.ui_exhibir = shop;
		ExhibirStatus exhibir = Add<ExhibirStatus>(shop);
		exhibir.scorePointObj = Label("BestScore", shop, "0");
		exhibir.selfCoinObj = Label("Coins", shop, "0");
		exhibir.playTweenObj = Slider("PlayButton", shop, -200);
		exhibir.buyTweenObj = Slider("BuyButton", shop, 340);
		exhibir.unlockTweenObj = Slider("UnlockButton", shop, -220);
		exhibir.unlockCoinObj = Label("Price", exhibir.unlockTweenObj.gameObject, "0");
		exhibir.exhibirCarViewPort = Make("CarViewPort", shop);
		// Each car slot is a sprite named by its digit with a LockN sprite under it; carLockSprit
		// holds the lock sprites.
		exhibir.carLockSprit = Enumerable.Range(0, 4).Select(i => Sprite("Lock" + i, Sprite(i.ToString(), exhibir.exhibirCarViewPort).gameObject)).ToArray();
		exhibir.exhibirSelSprit = Sprite("SelectFrame", shop).gameObject;
		// Each attribute bar is a panel clipped to width 100.
		exhibir.carAttributes = new[] { "Acceleration", "TopSpeed", "Handling", "Life" }.Select(a => Panel(a, shop, 0, 100)).ToArray();
		exhibir.freeCoinObj = Sprite("FreeCoin", shop).gameObject;

		GameObject ingame = Make("ui_ingame", ui, false);
		game.ui_ingame = ingame;
		InGameStatus hud = Add<InGameStatus>(ingame);
		GameObject coin = Make("Coin", ingame);
		// The coin template starts with its CoinElement, icon and text disabled; CoinElement reads
		// enabled as "in use".
		CoinElement coinElement = Add<CoinElement>(coin, false);
		Add<AudioSource>(coin);
		coinElement.ui_coin = Sprite("CoinIcon", coin, false);
		coinElement.ui_coinText = Label("CoinText", coin, "+20", false);
		hud.coinModel = coin;
		hud.moveOffsetY = 60f;
		hud.ui_distance = Label("Distance", ingame, "0");
		hud.ui_score = Label("Score", ingame, "0");
		hud.ui_time = Label("Time", ingame, "0'0\"00");
		hud.ui_lifePanel = Panel("Lives", ingame, 50, 103);
		Sprite("LifeBar", hud.ui_lifePanel.gameObject);
		hud.ui_spPanel = new[] { Panel("SpeedBarBack", ingame, 0, 150), Panel("SpeedBarFront", ingame, 0, 150) };
		hud.ui_spSprite = hud.ui_spPanel.Select(p => Sprite("Bar", p.gameObject)).ToArray();
		hud.ui_speedLabel = Label("Speed", ingame, "90");
		hud.ui_speedColck = Sprite("Needle", ingame);
		hud.ui_pointFactor = Label("Factor", ingame, "1");
		hud.ui_pointFactorAmin = Add<Animation>(hud.ui_pointFactor.gameObject);
		// The warning panel starts disabled, so Screen skips it and its BloodSide sprite.
		hud.ui_bloodSidePanel = Panel("Warning", ingame, 0, 0, false);
		Sprite("BloodSide", hud.ui_bloodSidePanel.gameObject);
		hud.ui_gameOverPanel = Panel("GameOver", ingame, 0, 0);
		GameObject over = hud.ui_gameOverPanel.gameObject;
		hud.ui_infoScore = Label("InfoScore", over, "0");
		hud.ui_infoCoins = Label("InfoCoins", over, "0");
		hud.ui_infoDist = Label("InfoDistance", over, "0");
		hud.ui_infoHighScore = Label("InfoBestScore", over, "0");
		hud.ui_infoTime = Label("InfoTime", over, "0");
		hud.ui_gamePausePanel = Panel("Pause", ingame, 0, 0);
		Sprite("ResumeButton", hud.ui_gamePausePanel.gameObject);
		hud.ui_explosionCounter = Label("ExplosionCounter", ingame, "3", false);
		hud.ui_explosionAmin = Add<Animation>(hud.ui_explosionCounter.gameObject);
		hud.ui_explosionBG = Sprite("Explosion", ingame, false);
		hud.ui_audioSetting = SoundButton("GameSound", ingame);

		GameObject scores = Make("ui_score", ui, false);
		game.ui_score = Add<UIScoreStatus>(scores);
		// Ten rows, Row1 to Row10, each with order, name and score labels and a background.
		// UIScoreStatus hides the rows beyond the number of score lines.
		game.ui_score.ui_scoreElems = Enumerable.Range(1, 10).Select(i =>
		{
			UIScoreElem row = Add<UIScoreElem>(Make("Row" + i, scores));
			row.ui_order = Label("Order", row.gameObject, "");
			row.ui_name = Label("Name", row.gameObject, "");
			row.ui_score = Label("Score", row.gameObject, "");
			row.ui_background = Add<UISlicedSprite>(row.gameObject);
			return row;
		}).ToArray();

		GameObject rain = Make("Rain", null);
		Add<RainsplashManager>(rain);
		GameObject box = Make("RainsplashBox", rain);
		Add<RainsplashBox>(box);
		// The box gets a MeshFilter, so a mesh can be shown on it.
		box.AddComponent<MeshFilter>();
	}
}
