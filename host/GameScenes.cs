// The host's game scenes, built in code as Unity's scene files would hold them: Menu (the persistent
// managers, made once; the menu canvas, the shop strip, the level items) and Level_1 / Level_2 (level
// data, the in-game canvas, enemies, turrets, scenery), and the prefabs the game spawns. Blank art.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnitySteer.Behaviors;

public static class GameScenes
{
	/// <summary>
	/// Prefab roots shared by every scene build. MakePrefabs fills them once and they are never
	/// reset, so later menus and levels reuse the same objects.
	/// </summary>
	static GameObject player, enemy, bullet, missile, explosion, hitSpark, levelCamera, inputController;

	public static void Register () {
		SceneManager.RegisterScene ("Menu", BuildMenu);
		// Both levels share BuildLevel. n changes the enemy spawn heights and the third building's
		// x, and n = 2 adds a second turret.
		SceneManager.RegisterScene ("Level_1", () => BuildLevel (1));
		SceneManager.RegisterScene ("Level_2", () => BuildLevel (2));
	}

	// ---- one helper per repeated shape ----

	static GameObject Obj (string name, Transform parent, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject (name);
		// SetParent with worldPositionStays false followed by localPosition means x, y, z are
		// always relative to the parent. With a null parent they are world coordinates of a root
		// object.
		if (parent != null)
			go.transform.SetParent (parent, false);
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	static Material Mat (string name) {
		// A Standard-shader material with no texture; the name is the only thing that identifies
		// it.
		Material m = new Material (Shader.Find ("Standard"));
		m.name = name;
		return m;
	}

	static AudioClip Clip (string name) {
		return Resources.Load<AudioClip> ("Sounds/" + name);
	}

	static MeshRenderer Body (string name, Transform parent, Material mat) {
		MeshRenderer r = Obj (name, parent).AddComponent<MeshRenderer> ();
		r.material = mat;
		return r;
	}

	/// <summary>
	/// trigger is true for the planes' boxes and false for the level blocks, which are solid.
	/// </summary>
	static void Box (GameObject go, float x, float y, float z, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.size = new Vector3 (x, y, z);
		box.isTrigger = trigger;
	}

	static void Sphere (GameObject go, float radius) {
		SphereCollider s = go.AddComponent<SphereCollider> ();
		s.radius = radius;
		// Always a trigger: bullets, missiles, the enemy body and the safe point get only trigger
		// spheres.
		s.isTrigger = true;
	}

	static void Rb (GameObject go) {
		// Gravity is off, so these bodies stay in the air unless their own scripts move them.
		go.AddComponent<Rigidbody> ().useGravity = false;
	}

	static Text MakeText (string name, Transform parent, string text) {
		Text t = Obj (name, parent).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	static Image MakeImage (string name, Transform parent) {
		return Obj (name, parent).AddComponent<Image> ();
	}

	static Button MakeButton (string name, Transform parent, UnityAction action) {
		Button b = MakeImage (name, parent).gameObject.AddComponent<Button> ();
		// A null action adds no listener, which lets ClickButton attach only its receiver.
		if (action != null)
			b.onClick.AddListener (action);
		return b;
	}

	// A menu button: its action (if any), then the GUIClickEventReceiver of that click type.
	static Button ClickButton (ClickType type, Transform parent, UnityAction action = null) {
		// The name comes from the click type, e.g. btn_Pause, which is the name Program's tap
		// command looks up.
		Button b = MakeButton ("btn_" + type, parent, action);
		GUIClickEventReceiver r = b.gameObject.AddComponent<GUIClickEventReceiver> ();
		r.clickType = type;
		b.onClick.AddListener (r.OnClick);
		return b;
	}

	/// <summary>
	/// One action-less ClickButton per type. With no types the panel is empty, as the Loading panel
	/// is.
	/// </summary>
	static GameObject Panel (string name, Transform parent, params ClickType[] buttons) {
		GameObject panel = Obj (name, parent);
		foreach (ClickType type in buttons)
			ClickButton (type, panel.transform);
		return panel;
	}

	static UIProgressBar Bar (string name, Transform parent) {
		UIProgressBar bar = Obj (name, parent).AddComponent<UIProgressBar> ();
		// The fill Image sits on the bar's own object, and its fillAmount is what Program.Dump
		// reports.
		bar.bar = bar.gameObject.AddComponent<Image> ();
		return bar;
	}

	static WeaponSystem Gun (GameObject owner, GameObject projectile, float fireRate, int ammo) {
		WeaponSystem w = owner.AddComponent<WeaponSystem> ();
		w.projectile = projectile;
		w.fireRate = fireRate;
		w.ammoMax = ammo;
		// The muzzle is a child 3 units ahead along the owner's local z. The turret discards the
		// returned WeaponSystem; the player and enemy store it.
		w.muzzle = Obj ("Muzzle", owner.transform, 0, 0, 3).transform;
		return w;
	}

	static GameObject Effect (string name, float lifeTime) {
		GameObject fx = Obj (name, null);
		fx.AddComponent<DeadTime> ().lifeTime = lifeTime;
		fx.AddComponent<ParticleSystem> ();
		// LightMult is 2 / lifeTime: the explosion (2 s) gets 1 and the hit spark (0.5 s) gets 4.
		// A lifeTime of 0 would make it infinite.
		fx.AddComponent<FlashLight> ().LightMult = 2f / lifeTime;
		return Engine.MakeAsset (fx);
	}

	// A plane's root: tag and layer, a trigger box and a rigidbody without gravity, a body mesh
	// child and a fire particle child.
	static MeshRenderer Plane (GameObject go, string tag, Material mat, out ParticleSystem fire) {
		go.tag = tag;
		// The layer is looked up by the tag's name, so "Player" and "Enemy" each need a layer of
		// that same name.
		go.layer = LayerMask.NameToLayer (tag);
		Rb (go);
		Box (go, 4, 2, 4, true);
		fire = Obj ("Fire", go.transform).AddComponent<ParticleSystem> ();
		return Body ("Body", go.transform, mat);
	}

	// ---- prefabs, made once (assets outlive scenes) ----

	static void MakePrefabs () {
		// player is used as the made-once flag. Calls after the first, such as BuildLevel's after
		// MakeManagers, return here at once.
		if (player != null)
			return;
		// The effects come first because the bullet, the missile and both damage managers hold
		// references to them.
		explosion = Effect ("Explosion", 2f);
		hitSpark = Effect ("HitSpark", 0.5f);

		bullet = Obj ("Bullet", null);
		bullet.tag = "Bullet";
		Rb (bullet);
		Sphere (bullet, 0.3f);
		bullet.AddComponent<MovingBullet> ().lifetime = 1.5f;
		bullet.AddComponent<WeaponDamageBase> ().effect = hitSpark;
		Engine.MakeAsset (bullet);

		missile = Obj ("Missile", null);
		Rb (missile);
		Sphere (missile, 0.5f);
		HomingMissile hm = missile.AddComponent<HomingMissile> ();
		// The missile seeks objects tagged Player with no initial push (initialForce 0), and
		// explodes with the shared explosion.
		hm.missileType = MissileType.Seeker;
		hm.targetTag = "Player";
		hm.explosion = explosion;
		hm.initialForce = 0;
		hm.speed = 30;
		hm.seekRate = 2;
		hm.lifetime = 4;
		Engine.MakeAsset (missile);

		ParticleSystem fire;
		player = Obj ("Player", null);
		Material playerMat = Mat ("Player");
		MeshRenderer body = Plane (player, "Player", playerMat, out fire);
		player.AddComponent<AutonomousVehicle> ().enabled = false;
		PlaneController pc = player.AddComponent<PlaneController> ();
		pc.planeBody = body.gameObject;
		pc.speed = 20;
		pc.rotSpeed = 50;
		pc.maxUpangle = 60;
		pc.energyMax = 10;
		// Fire rate and ammo per shooter: the player fires bullets at 0.1 with 300 rounds; the
		// enemy fires missiles at 3 with 100; each turret fires missiles at 2 with 30.
		pc.weaponSystem = Gun (player, bullet, 0.1f, 300);
		pc.normalMat = playerMat;
		pc.getHitMat = Mat ("PlayerHit");
		PlayerDamageManager pd = player.AddComponent<PlayerDamageManager> ();
		pd.hitSound = new AudioClip[] { Clip ("PlayerHit") };
		pd.effect = explosion;
		pd.onFireParticle = fire;
		pd.bodyRender = body;
		Engine.MakeAsset (player);

		enemy = Obj ("Enemy", null);
		body = Plane (enemy, "Enemy", Mat ("Enemy"), out fire);
		// The body's round trigger is on the Enemy layer too: missiles pass it, and only the
		// root's box counts as a crash for the player.
		body.gameObject.layer = enemy.layer;
		body.gameObject.AddComponent<PlaneBody> ();
		Sphere (body.gameObject, 1f);
		AutonomousVehicle av = enemy.AddComponent<AutonomousVehicle> ();
		// The chained assignment sets MaxForce to 30 and then MaxSpeed to the same value.
		av.MaxSpeed = av.MaxForce = 30;
		enemy.AddComponent<SteerForPursuit> ();
		// Evasion and point steering are added disabled. At spawn only pursuit, target speed 30
		// and minimum speed 10 are active.
		enemy.AddComponent<SteerForEvasion> ().enabled = false;
		enemy.AddComponent<SteerForPoint> ().enabled = false;
		enemy.AddComponent<SteerForSpeed> ().TargetSpeed = 30;
		enemy.AddComponent<SteerForMinimumSpeed> ().MinimumSpeed = 10;
		PlaneAIController ai = enemy.AddComponent<PlaneAIController> ();
		ai.planeBody = body.transform;
		ai.weaponSystem = Gun (enemy, missile, 3f, 100);
		// A one-layer mask: if RoundCollider were layer 9, this would be 1 << 9 = 512.
		ai.roundObstacleLayer = 1 << LayerMask.NameToLayer ("RoundCollider");
		AIDamageManager ad = enemy.AddComponent<AIDamageManager> ();
		ad.hitSound = new AudioClip[] { Clip ("Hit") };
		ad.effect = explosion;
		ad.onFireParticle = fire;
		ad.getHitMat = Mat ("EnemyHit");
		ad.bodyRender = body;
		Engine.MakeAsset (enemy);

		levelCamera = Obj ("LevelCamera", null);
		// The level camera carries the MainCamera tag and follows its target at distance 12 and
		// height 4.
		levelCamera.tag = "MainCamera";
		levelCamera.AddComponent<Camera> ();
		SmoothFollow follow = levelCamera.AddComponent<SmoothFollow> ();
		follow.distance = 12;
		follow.height = 4;
		levelCamera.AddComponent<AudioListener> ();
		Engine.MakeAsset (levelCamera);

		// MakeAsset's result is used, and the InputController component is added to that returned
		// object.
		inputController = Engine.MakeAsset (Obj ("InputController", null));
		inputController.AddComponent<InputController> ();
	}

	// The managers that live through every scene; Unity's project has them in the Menu scene.
	static void MakeManagers () {
		// Prefabs must exist before DataManager is filled; otherwise its three prefab fields would
		// be null.
		MakePrefabs ();
		GameManager gm = Obj ("GameManager", null).AddComponent<GameManager> ();
		gm.levelNamePrefixFirst = "Level_";
		gm.levelNamePrefixLast = "";
		DataManager dm = Obj ("DataManager", null).AddComponent<DataManager> ();
		dm.characterPrefab = player;
		dm.levelCameraPrefab = levelCamera;
		dm.inputControllerPrefab = inputController;
		AudioManager am = Obj ("_AudioManager", null).AddComponent<AudioManager> ();
		// The AudioSource is added to the manager's own object, and the clips below are loaded by
		// name from Sounds/.
		am.audioSource = am.gameObject.AddComponent<AudioSource> ();
		am.startGame = Clip ("StartGame");
		am.buySuccess = Clip ("BuySuccess");
		am.errorMessage = Clip ("ErrorMessage");
		am.guiTap = Clip ("GUITap");
		am.inGameMusic = Clip ("InGameMusic");
		Obj ("GameServicesManager", null).AddComponent<GameServicesManager> ();
		Obj ("AdmobManager", null).AddComponent<AdmobManager> ();
		Obj ("NativeShare", null).AddComponent<NativeShare> ();
		Obj ("PoolObject", null).AddComponent<PoolObject> ();
	}

	// ---- Menu ----

	static void BuildMenu () {
		// GameManager.instance is non-null once the managers exist. Coming back to the menu from a
		// level therefore skips MakeManagers, so there is no second set of managers.
		if (GameManager.instance == null)
			MakeManagers ();
		GameObject cam = Obj ("Main Camera", null, 0, 0, -10);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.AddComponent<AudioListener> ();

		MenuGUIManager menu = Obj ("MenuCanvas", null).AddComponent<MenuGUIManager> ();
		Transform c = menu.transform;
		menu.txtCredits = MakeText ("Credits", c, "0");
		menu.mainMenuPanel = Panel ("MainMenu", c, ClickType.GoShop, ClickType.LevelSelection, ClickType.Settings, ClickType.OpenLeaderboard, ClickType.NativeShare, ClickType.Exit);
		menu.settingsPanel = Panel ("Settings", c, ClickType.MoreGamesFromUs, ClickType.Facebook, ClickType.Twitter, ClickType.RateUs, ClickType.MainMenu);
		menu.loadingPanel = Panel ("Loading", c);
		MakeText ("LoadingText", menu.loadingPanel.transform, "LOADING...");

		// Shop: the strip of planes (item i at x = 4 i under ScrollRoot), the centred one moved up
		// to BigPos; texts and buttons for it.
		menu.shopPanel = Panel ("Shop", c, ClickType.MainMenu);
		Transform s = menu.shopPanel.transform;
		ShopManager shop = menu.shopPanel.AddComponent<ShopManager> ();
		ItemsScrollingScreen strip = menu.shopPanel.AddComponent<ItemsScrollingScreen> ();
		menu.txtPlaneName = MakeText ("PlaneName", s, "");
		menu.txtPlanePrice = MakeText ("PlanePrice", s, "");
		// Buy calls shop.UnlockItem directly with no click receiver, while Select goes through
		// ClickButton's SelectItem receiver.
		menu.btnBuy = MakeButton ("btn_Buy", s, shop.UnlockItem).gameObject;
		menu.btnSelect = ClickButton (ClickType.SelectItem, s).gameObject;
		// The strip sits 10 units ahead of the shop panel. BigPos is (0, 1, −3) from the strip
		// root, so it is 3 units nearer and 1 higher than the item row.
		Transform stripRoot = Obj ("Strip", s, 0, 0, 10).transform;
		strip.scrollRoot = Obj ("ScrollRoot", stripRoot).transform;
		ItemScrollingElement item = Obj ("ShopPlane", strip.scrollRoot).AddComponent<ItemScrollingElement> ();
		item.targetBigPos = Obj ("BigPos", stripRoot, 0, 1, -3).transform;
		item.itemMat = Mat ("ShopPlane");
		Body ("Mesh", item.transform, item.itemMat);
		strip.initialItem = item;

		menu.levelSelectionPanel = Panel ("LevelSelection", c, ClickType.MainMenu);
		// Level 1 costs 0 and level 2 costs 5000.
		LevelItem (1, 0, menu.levelSelectionPanel.transform);
		LevelItem (2, 5000, menu.levelSelectionPanel.transform);

		menu.errorPopup = Obj ("ErrorPopup", c);
		menu.txtErrorMessage = MakeText ("ErrorMessage", menu.errorPopup.transform, "");
		MakeButton ("btn_CloseError", menu.errorPopup.transform, menu.CloseUnlockErrorPopup);
	}

	static void LevelItem (int id, int price, Transform parent) {
		LevelItemGUI item = Obj ("LevelItem_" + id, parent).AddComponent<LevelItemGUI> ();
		item.id = id;
		item.price = price;
		// The lambda captures id and reads GameManager.instance only at click time, so the manager
		// must exist when Play is pressed.
		item.btnPlay = MakeButton ("btn_Play_" + id, item.transform, () => GameManager.instance.StartLevel (id));
		item.btnUnlockLevel = MakeButton ("btn_Unlock_" + id, item.transform, item.UnlockLevel);
		item.txtPrice = MakeText ("Price_" + id, item.transform, "");
	}

	// ---- Levels ----

	// A level played straight from the command line has no menu before it: the managers are made
	// here, and the level is started as the menu's Play button would.
	class LevelBoot : MonoBehaviour
	{
		/// <summary>
		/// The full scene name, e.g. "Level_2", handed to StartGame.
		/// </summary>
		public string level;

		/// <summary>
		/// Start waits for the first frame after the load, when the managers made in the same build
		/// are in place.
		/// </summary>
		void Start () {
			GameManager.instance.StartGame (level);
		}
	}

	static void BuildLevel (int n) {
		// This runs only when the level is the first scene loaded. A level reached from the menu
		// gets no LevelBoot, so StartGame is not called a second time.
		if (GameManager.instance == null) {
			MakeManagers ();
			Obj ("LevelBoot", null).AddComponent<LevelBoot> ().level = "Level_" + n;
		}
		// Harmless when MakeManagers has just run, because MakePrefabs returns at once once player
		// is set.
		MakePrefabs ();
		MakeCanvas ();

		LevelData data = Obj ("LevelData", null).AddComponent<LevelData> ();
		// The tag is what the game looks LevelData up by.
		data.gameObject.tag = StaticConfig.LEVEL_DATA_TAG;
		data.playerSpawnPoint = Obj ("PlayerSpawn", data.transform, 0, 40, -150);
		data.enemySpawnPoints = new GameObject[5];
		for (int i = 0; i < 5; i++)
			data.enemySpawnPoints [i] = Obj ("EnemySpawn_" + (i + 1), data.transform, 60 * (i - 2), 45 + 5 * n, 190 - 35 * Mathf.Abs (i - 2));

		EnemyManager em = Obj ("EnemyManager", null).AddComponent<EnemyManager> ();
		em.enemyPrefab = enemy;
		// The safe point's round trigger is on the Enemy layer, so missiles and the player pass it.
		GameObject safe = Obj ("SafePoint", null, 0, 60, 100);
		safe.layer = LayerMask.NameToLayer (StaticConfig.ENEMY_LAYER);
		// A trigger of radius 10 at (0, 60, 100).
		Sphere (safe, 10);
		em.safePoint = safe.transform;

		// The round boundary: 16 blocks on a circle of radius 300 around the origin.
		for (int i = 0; i < 16; i++)
			Block ("Boundary_" + i, 300 * Mathf.Cos (i * Mathf.PI / 8), 300 * Mathf.Sin (i * Mathf.PI / 8), 120, 200, StaticConfig.ROUND_COLLIDER_LAYER);
		Block ("Building_1", 80, 40, 30, 50, StaticConfig.BUILDING_COLLIDER_LAYER);
		Block ("Building_2", -90, -20, 30, 70, StaticConfig.BUILDING_COLLIDER_LAYER);
		// Building_3's x is −150 in level 1 and −190 in level 2.
		Block ("Building_3", -110 - 40 * n, -100, 40, 90, StaticConfig.BUILDING_COLLIDER_LAYER);

		Turret ("Turret_1", 60, -60);
		if (n == 2)
			Turret ("Turret_2", -80, 60);

		GameObject mill = Obj ("Windmill", null, -60, 0, -100);
		Body ("Tower", mill.transform, Mat ("Windmill"));
		// The rotor is 20 units up the tower and turns right.
		Obj ("Rotor", mill.transform, 0, 20, 0).AddComponent<RotateObject> ().direction = RotateDirection.Right;
	}

	// A block on the ground, width w, height h, centred at (x, h / 2, z).
	static void Block (string name, float x, float z, float w, float h, string layer) {
		GameObject go = Obj (name, null, x, h / 2, z);
		go.layer = LayerMask.NameToLayer (layer);
		// The footprint is square (w by w) and the box is solid, not a trigger.
		Box (go, w, h, w, false);
		Body ("Mesh", go.transform, Mat (name));
	}

	// A base with a spinning radar and a dashed range circle, and a head that turns and fires
	// homing missiles at the player.
	static void Turret (string name, float x, float z) {
		Transform t = Obj (name, null, x, 0, z).transform;
		Body ("Base", t, Mat ("Turret"));
		Obj ("Radar", t, 0, 4, 0).AddComponent<Radar> ().rotateSpeed = 90;
		GameObject head = Obj ("Head", t, 0, 2, 0);
		Gun (head, missile, 2f, 30);
		TurretController tc = head.AddComponent<TurretController> ();
		// Turrets aim only at objects with the player tag, up to 80 units away.
		tc.targetTag = new string[] { StaticConfig.PLAYER_TAG };
		tc.maxDistanceToTarget = 80;
		// The range line is a root object whose parent field points at the turret. Its length is
		// twice maxDistanceToTarget, 160.
		CircleLine line = Obj (name + "_Range", null).AddComponent<CircleLine> ();
		line.matGlowLine = Mat ("GlowLine");
		line.dashSpeed = 1;
		line.lineColor = Color.red;
		line.length = 2 * tc.maxDistanceToTarget;
		line.segments = 48;
		line.width = 0.5f;
		line.parent = t;
	}

	// The in-game canvas, named as InGameGUIManager's callers look it up.
	static void MakeCanvas () {
		// The object's name is StaticConfig.INGAME_GUI_OBJECT.
		InGameGUIManager gui = Obj (StaticConfig.INGAME_GUI_OBJECT, null).AddComponent<InGameGUIManager> ();
		Transform c = gui.transform;

		gui.playingGUI = Obj ("PlayingGUI", c);
		Transform p = gui.playingGUI.transform;
		gui.txtScore = MakeText ("Score", p, "00:00.00");
		gui.txtEnemiesKilled = MakeText ("Kills", p, "0");
		gui.healthBar = Bar ("HealthBar", p);
		gui.ammoBar = Bar ("AmmoBar", p);
		// PauseGame runs first, then the Pause receiver.
		ClickButton (ClickType.Pause, p, gui.PauseGame);
		DPadJoyStick dpad = Obj ("DPad", p).AddComponent<DPadJoyStick> ();
		dpad.arrowLeft = MakeImage ("ArrowLeft", dpad.transform);
		dpad.arrowRight = MakeImage ("ArrowRight", dpad.transform);
		dpad.normal = Color.white;
		dpad.pressed = Color.yellow;

		gui.popupLoading = Obj ("PopupLoading", c);
		MakeText ("LoadingText", gui.popupLoading.transform, "LOADING...");

		gui.popupGameOver = Obj ("PopupGameOver", c);
		Transform g = gui.popupGameOver.transform;
		gui.txtFinalTime = MakeText ("FinalTime", g, "");
		gui.txtFinalKilled = MakeText ("FinalKilled", g, "");
		gui.txtFinalCredits = MakeText ("FinalCredits", g, "");
		gui.imgHighScore = MakeImage ("HighScore", g);
		MakeButton ("btn_Restart", g, gui.RestartCurrentLevel);
		MakeButton ("btn_Menu", g, gui.GoToMenu);
		MakeButton ("btn_Share", g, () => GameServicesManager.instance.ShareScreehshot ());

		gui.popupPausing = Obj ("PopupPausing", c);
		// Leaving the pause popup resumes first (PauseGame toggles), so time runs in the next scene.
		ClickButton (ClickType.Resume, gui.popupPausing.transform, gui.PauseGame);
		// Listeners run in the order added: PauseGame first, then the restart or menu call.
		MakeButton ("btn_PauseRestart", gui.popupPausing.transform, gui.PauseGame).onClick.AddListener (gui.RestartCurrentLevel);
		MakeButton ("btn_PauseMenu", gui.popupPausing.transform, gui.PauseGame).onClick.AddListener (gui.GoToMenu);

		gui.tutorialPopup = Obj ("TutorialPopup", c);
		MakeText ("TutorialText", gui.tutorialPopup.transform, "TAP TO START").gameObject.AddComponent<TweenText> ();
		// The full-screen button under the tutorial starts the level.
		gui.btnHidden = ClickButton (ClickType.StartGame, c, gui.StartGameFromTutorial).gameObject;
	}
}
