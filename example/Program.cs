// The start: it plays the engine's part, building the scene in code, feeding it typed commands
// and printing the screen.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// Frame length in seconds; Frames plays seconds/Step frames, rounded, so 0.5 s is 25 frames.
	/// </summary>
	public const float Step = 0.02f;
	public static start S;
	public static WeaponManager W;

	public static void Main()
	{
		Load();
		for (var line = "wait 0"; line != null; line = System.Console.ReadLine()) System.Console.WriteLine(Run(line));
	}

	static GameObject Obj(string name, bool on = true) => new GameObject(name) { active = on };
	/// <summary>
	/// Taken out of Engine.objects so the engine never starts, updates or lists it; each
	/// Instantiate clone of it is added back.
	/// </summary>
	static GameObject Prefab(string name) { var g = Obj(name); Engine.objects.Remove(g); return g; }
	static GameObject With<T>(GameObject g) where T : Component, new() { g.AddComponent<T>(); return g; }
	static Text Label(string name, bool on) => Obj(name, on).AddComponent<Text>();

	static move Target(string name)
	{
		// The collider, sound and animation come first, then the move script, whose fields point
		// at the camera, the score label and the boom and smoke prefabs.
		var m = With<Animation>(With<AudioSource>(With<Collider>(Prefab(name)))).AddComponent<move>();
		(m.cam, m.score, m.e, m.ee) = (S.transform, S.scoret, Prefab("boom").transform, Prefab("smoke").transform);
		return m;
	}

	static WeaponClass Gun(string name, int ammo, bool on)
	{
		var w = Obj(name).AddComponent<Weapon>();
		w.ammo = new Ammo { maxInHolder = 30, currentAmmoInHolder = ammo };
		return new WeaponClass { weaponScript = w, enabled = on };
	}

	public static void Load()
	{
		Engine.objects.Clear();
		Application.loadedLevelName = "";
		S = With<AudioSource>(Obj("camera")).AddComponent<start>();
		(S.scoret, S.goscore, S.highscore) = (Label("score", false), Label("final", true), Label("best", true));
		(S.homescreen, S.gameover, S.nhs) = (Obj("home"), Obj("gameover", false), Obj("new best", false));
		(S.gunl, S.gunr, S.tap) = (With<Animation>(Obj("gun left")), With<Animation>(Obj("gun right")), With<Animation>(Obj("tap")));
		S.mred = With<Collider>(Prefab("miss")).transform;
		// A collider 20 wide at the origin spans both lanes; Show leaves it out of the listing.
		Obj("new").AddComponent<Collider>().size = new Vector3(20, 1, 1);
		move blue = Target("blue"), black = Target("black");
		// Both prefabs, and every clone of them, hold the same two prefab transforms, since
		// cloning copies field references.
		blue.blue = black.blue = blue.transform;
		blue.black = black.black = black.transform;
		S.ob = Obj("round", false);
		// Clones start at x 3 and -3, y 20, under the inactive round object, so they stay hidden
		// and unstepped until it is switched on.
		foreach (var (m, x) in new[] { (blue, 3), (black, -3) })
			((GameObject)Object.Instantiate(m.gameObject, new Vector3(x, 20, 0), default)).transform.parent = S.ob.transform;
		W = Obj("player").AddComponent<WeaponManager>();
		W.weapons = new[] { Gun("rifle", 10, true), Gun("pistol", 12, false), Gun("shotgun", 0, false) };
	}

	public static void Frames(float seconds)
	{
		for (int i = 0; i < System.Math.Round(seconds / Step); i++)
		{
			// A load of level "game" is played as a fresh scene: Load rebuilds everything and
			// clears the name, so it rebuilds only once.
			if (Application.loadedLevelName == "game") Load();
			Engine.Step(Step);
			// Touches last a single frame, so a typed tap is seen only once.
			Input.touches = new Touch[0];
		}
	}

	public static string Run(string line)
	{
		var a = line.Split(' ');
		// Gives 0 when the last word is not a number, as for play.
		int.TryParse(a.Last(), out int n);
		switch (a[0])
		{
			case "play": S.tapf(); break;
			case "left": case "right":
				Input.touches = new[] { new Touch { position = new Vector2 { x = a[0] == "left" ? 0 : Screen.width }, phase = TouchPhase.Began } }; break;
			// One Step is taken off because every command plays one more frame below; wait 0.5
			// gives 24 frames plus 1.
			case "wait": Frames(float.Parse(a[1], CultureInfo.InvariantCulture) - Step); break;
			case "retry": S.retry(); break;
			case "rate": S.rate(); break;
			case "more": S.more(); break;
			case "lboard": S.lboard(); break;
			case "home": S.homef(); break;
			case "weapon": W.ChangeWeapon(n); break;
			case "ammo": W.AddAmmoToWeapon(n); break;
			case "enable": W.EnableWeapon(n); break;
			default: return "unknown command";
		}
		Frames(Step);
		return Show();
	}

	public static string Show()
	{
		var s = $"round {start.pos}, score {(S.scoret.gameObject.activeSelf ? S.scoret.text : "hidden")}, home {S.homescreen.activeSelf}, game over {S.gameover.activeSelf}"
			+ $", final {S.goscore.text}, best {S.highscore.text}, new best {S.nhs.activeSelf}, level {Application.loadedLevelName}, url {Application.url}";
		// Lists active objects that have a collider, skipping the wide line, with the lane taken
		// from the sign of x.
		foreach (var g in Engine.objects.Where(g => g.activeInHierarchy && g.name != "new" && g.GetComponent<Collider>() != null))
			s += $"\n  {g.name} {(g.transform.position.x > 0 ? "right" : "left")} y {g.transform.position.y:0.0}";
		foreach (var w in W.weapons)
			s += $"\n  {w.weaponScript.name} shown {w.weaponScript.gameObject.activeSelf}, enabled {w.enabled}, ammo {w.weaponScript.ammo.currentAmmoInHolder} + {w.weaponScript.ammo.holders} holders";
		return s;
	}
}
