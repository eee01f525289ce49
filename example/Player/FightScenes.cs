// The fight levels 1_1 … 1_10 and 2_1, built by one builder from the tables below. World units are
// screen pixels at 1024x768: the level is 3072 wide, the floor's top is at 135, sprites stand on their
// bottom left corner. Templates (bots, shots, coins, effects, spells, turrets) are made once per
// level and cloned by the scripts.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Every standing object (spawns, towers, wall, bots, turrets, sweets) is placed at y = Ground,
	/// and the floor's box is exactly Ground high from y 0, so changing this moves the floor top
	/// and everything standing on it together.
	/// </summary>
	const float Ground = 135;
	/// <summary>
	/// Handed to the GUI as its level width; the floor box is LevelWidth + 1024 = 4096 wide from x
	/// −512, so it reaches 512 past each end (−512 to 3584).
	/// </summary>
	const int LevelWidth = 3072;

	// Bots by id: ours 1 to 4, the enemy's 5 to 8. Range above 1 shoots.
	static readonly (string name, int price, int hp, int low, int high, int range, Speed walk, Speed attack, float build)[] kinds =
	{
		("Knight", 20, 100, 10, 20, 1, Speed.average, Speed.average, 2),
		("Archer", 30, 70, 8, 14, 3, Speed.slow, Speed.average, 3),
		("Ogre", 50, 220, 20, 30, 1, Speed.slow, Speed.slow, 4),
		("Mage", 70, 120, 15, 25, 4, Speed.average, Speed.fast, 5),
		("Goblin", 20, 90, 8, 16, 1, Speed.fast, Speed.average, 2),
		("Slinger", 30, 60, 6, 12, 3, Speed.average, Speed.average, 3),
		("Troll", 50, 200, 18, 28, 1, Speed.slow, Speed.slow, 4),
		("Shaman", 70, 110, 12, 22, 4, Speed.slow, Speed.fast, 5),
	};

	// Per level: our starting money, the enemy's spawn pause and its bots' chances (ids 5 to 8),
	// the briefing and the task.
	static readonly (string name, int money, float spawnEvery, int[] chances, string brief, string task)[] levels =
	{
		("1_1", 300, 7, new[] { 80, 20, 0, 0 }, "Goblins have raised a tower on our border. Send the knights.", "Destroy the enemy tower"),
		("1_2", 300, 6.5f, new[] { 60, 40, 0, 0 }, "The goblins carry gold. Take it from them.", "Collect 5 coins"),
		("1_3", 300, 6.5f, new[] { 50, 30, 20, 0 }, "Their scouts watch our camp.", "Kill 3 goblins"),
		("1_4", 350, 6, new[] { 50, 30, 20, 0 }, "Our archers gather at the gate.", "Build 5 archers"),
		("1_5", 350, 6, new[] { 40, 30, 20, 10 }, "A storm of fire is ours to call.", "Cast the mass spell twice"),
		("1_6", 350, 6, new[] { 40, 30, 20, 10 }, "Train the knights before the trolls come.", "Upgrade the knights' health and damage"),
		("1_7", 350, 5.5f, new[] { 40, 30, 20, 10 }, "The horde is coming. Hold the line.", "Hold out until the clock runs out"),
		("1_8", 350, 5.5f, new[] { 30, 30, 25, 15 }, "Thin their ranks.", "Kill 4 enemies"),
		("1_9", 200, 5.5f, new[] { 30, 30, 25, 15 }, "The war chest is empty.", "Save up 400 coins"),
		("1_10", 400, 5, new[] { 25, 25, 25, 25 }, "The goblins stole the sweets of the feast.", "Bring home 3 sweets"),
		("2_1", 400, 5, new[] { 25, 25, 25, 25 }, "The second front: the trolls' fortress.", "Destroy the enemy tower"),
	};

	/// <summary>
	/// The lookup runs only when the scene is loaded, not at registration; a name missing from
	/// levels makes First throw InvalidOperationException then.
	/// </summary>
	static Action Fight(string name) { return () => BuildFight(levels.First(l => l.name == name)); }

	/// <summary>
	/// The build order matters: the coin, explosion, effect and bullet templates must exist before
	/// the bot templates that take them, and gui.enemyBots and gui.spawn2 must be set before the
	/// enemy spawner copies them.
	/// </summary>
	static void BuildFight((string name, int money, float spawnEvery, int[] chances, string brief, string task) level)
	{
		Camera camera = MainCamera();
		// The camera mover starts disabled and is only handed to the GUI below; nothing here
		// enables it.
		var cameraMove = camera.gameObject.AddComponent<CameraMove>();
		cameraMove.enabled = false;
		// Three sources named Sound1 to Sound3, tagged "Sound", with no clip and no looping, plus
		// one "GUISound" source.
		for (int i = 1; i <= 3; i++)
			Sound("Sound" + i, "Sound", null, false);
		Sound("GUISound", "GUISound", null, false);

		// Placed at x −512 so the 4096-wide, corner-anchored floor box is centred on the 3072-wide
		// level.
		var floor = Obj("Floor", null, -512, 0);
		floor.layer = LayerMask.NameToLayer("Flor");
		Box(floor, LevelWidth + 1024, Ground, false, false);
		var clouds = Obj("Clouds", null, 0, 0);
		// Rows are width, height. Cloud i stands at x = 300 + 750·i and y = 560 for even i or 610
		// for odd i; for example, Cloud2 (i = 1) is at (1050, 610) with a 150×80 quad.
		float[,] cloudSizes = { { 300, 120 }, { 150, 80 }, { 80, 40 }, { 200, 100 } };
		for (int i = 0; i < 4; i++)
		{
			var cloud = Obj("Cloud" + (i + 1), clouds.transform, 300 + 750 * i, 560 + 50 * (i % 2), typeof(MeshFilter), typeof(CloudRunner));
			// The four vertices span a width×height rectangle from the cloud's own origin,
			// matching the bottom-left anchoring used for sprites.
			cloud.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(0, cloudSizes[i, 1]), new Vector3(cloudSizes[i, 0], 0), new Vector3(cloudSizes[i, 0], cloudSizes[i, 1]) } };
		}

		var gui = Make<FightGUIScript>("GameManager");
		gui.tag = "GameManager";
		gui.guiSkin = Skin("back", "restart", "ok", "main", "brifingFont", "brifingIcon");
		// Each entry is "field width height"; the name is both the texture's name and the public
		// FightGUIScript field it is written to by reflection. A name with no such public field
		// makes GetField return null, and SetValue then throws.
		foreach (string entry in "buttomLeft 480 170|buttomRight 250 170|timeBg 200 60|moneyIcon 150 60|pause 80 80|restart 80 80|semicolon 10 30|brifingBG 800 520|setNameBack 600 120|mission 300 60|failedBG 700 450|compliteBG 700 450|excellentBG 700 450|failed 300 60|complite 300 60|excellent 300 60|skullIcon 60 60|noSkullIcon 60 60|botNA 114 110|botHover 50 50|blinfingFrame 114 114|smBorder 44 44".Split('|'))
		{
			string[] t = entry.Split(' ');
			typeof(FightGUIScript).GetField(t[0]).SetValue(gui, Tex(t[0], int.Parse(t[1]), int.Parse(t[2])));
		}
		// Ten 20×30 textures named "0" to "9", shared by every number display made below.
		Texture2D[] digits = Enumerable.Range(0, 10).Select(i => Tex(i.ToString(), 20, 30)).ToArray();
		// Each call adds one more BMPNumberDisplay to the GUI's own object, so the nine calls
		// below leave nine displays on GameManager.
		Func<int, BMPNumberDisplay> number = letters =>
		{
			var display = gui.gameObject.AddComponent<BMPNumberDisplay>();
			display.numbersTex = digits;
			display.letters = letters;
			return display;
		};
		gui.levelPrice = new[] { number(0), number(0), number(0), number(0) };
		gui.comboPrice = new[] { number(0), number(0) };
		gui.money = number(0);
		gui.timeNum = new[] { number(0), number(2) };
		// Starting money comes from the level row; for example, 1_9 starts at 200 against its
		// 400-coin task.
		gui.currentMoney = level.money;
		gui.cameraMove = cameraMove;
		gui.levelWidth = LevelWidth;
		// Our spawn is at x 240; the enemy's at 2650 is the same x as the enemy spawner, which
		// copies this transform.
		gui.spawn1 = Obj("Spawn1", null, 240, Ground).transform;
		gui.spawn2 = Obj("Spawn2", null, 2650, Ground).transform;
		// Our turret spot is at x 330; the enemy's is set up further down at 2550.
		gui.turretRedPosition = Obj("TurretPlace", null, 330, Ground).transform;
		// All four of our bot kinds are buildable on every level.
		gui.bots2Build = new[] { true, true, true, true };
		gui.brifingStr = level.brief;
		gui.taskStr = new[] { new Task { msg = level.task } };
		// The lose and win clips are 2 seconds long; every clip made through Clip is 0.5 seconds.
		gui.loose = new AudioClip("loose", 2);
		gui.win = new AudioClip("win", 2);
		gui.gradeSound = Clip("grade");
		gui.touretSound = Clip("touret");
		gui.clickSound = Clip("click");

		// Templates.
		Transform explosion = Prefab(Sprite(Obj("Explosion", null, 0, 0), 60, 60, A("explode", 0.4f, false, true))).transform;
		var effect = Sprite(Obj("UpgradeEffect", null, 0, 0), 80, 120, A("health", 0.6f, false, true), A("damage", 0.6f, false, true));
		// This overrides the 0 that Sprite set, so neither the "health" nor the "damage" animation
		// is the default.
		effect.defaultAnim = -1;
		Prefab(effect);
		// A coin is worth 5 per click, with time 5 and move velocity 600. Its 40×40 box is centred
		// and solid, unlike the corner-anchored bot boxes.
		var coin = Obj("Coin", null, 0, 0, typeof(AutoDestroyCoin), typeof(RandomSpeed), typeof(Rigidbody)).GetComponent<AutoDestroyCoin>();
		Sprite(coin.gameObject, 40, 40, A("spin", 0.5f, true));
		Box(coin.gameObject, 40, 40, false, true);
		coin.moneyPerClick = 5;
		coin.time = 5;
		coin.moveVelocity = 600;
		coin.dzin = Clip("dzin");
		coin.GetComponent<RandomSpeed>().speedMagn = 30;
		Prefab(coin);
		// The shared shot, named "Arrow", has a centred 20×8 trigger box and speed 400.
		// BotTemplate gives it only to kinds with range above 1: Archer, Mage, Slinger and Shaman.
		var bullet = Obj("Arrow", null, 0, 0, typeof(Bullet), typeof(Rigidbody)).GetComponent<Bullet>();
		Sprite(bullet.gameObject, 20, 8, A("fly", 0.3f, true));
		Box(bullet.gameObject, 20, 8, true, true);
		bullet.speed = 400;
		Prefab(bullet);
		// Range(1, 4) gives ids 1–4 for our side, and Range(5, 4) gives 5–8 for the enemy. Array
		// index i therefore holds id i + 1 (ours) or i + 5 (enemy).
		gui.avalableBots = Enumerable.Range(1, 4).Select(id => BotTemplate(id, coin.transform, explosion, effect.transform, bullet.transform)).ToArray();
		gui.enemyBots = Enumerable.Range(5, 4).Select(id => BotTemplate(id, coin.transform, explosion, effect.transform, bullet.transform)).ToArray();
		// Our spell is the falling kind; the enemy's, made below, is the rising one.
		gui.spell = SpellTemplate("MassSpell", false);
		// Our turret template is team 1 with parabolic shots; the enemy's is team 2 with sky
		// shots.
		gui.turret = TurretTemplate("Turret", 1, BulletType.Parabolic, explosion);

		// Both towers, the enemy's wall, and the enemy's spawner with its grades, spell and turret.
		Tower("OurTower", 1, 20, 1000, explosion);
		Tower("EnemyTower", 2, 2850, 800, explosion);
		// The wall at x 2450 is a team-2 Bot with 400 hp. Wall returns its WallManager, which
		// becomes the 120-long health bar's botManager.
		var wall = Obj("EnemyWall", null, 2450, Ground, typeof(Bot), typeof(WallManager));
		var wallSprite = Sprite(wall, 80, 220, A("whole", 1, true), A("cracked", 1, true), A("broken", 1, true), A("ruined", 1, true));
		Box(wall, 80, 220, false, false);
		Bar<HealthBarWall>(wall, wallSprite, 120).botManager = Wall(Standing(wall, 2, 400), wallSprite, explosion, "stone");

		// Two GradeMaker components sit on the spawner: the first gets health and the second
		// damage.
		var spawner = Obj("EnemySpawner", null, 2650, Ground, typeof(BotFabric), typeof(GradeMaker), typeof(GradeMaker), typeof(SpellCaster), typeof(TuretSpawn));
		var fabric = spawner.GetComponent<BotFabric>();
		// probability lines up with fabric.bot by index, ids 5–8 in order. Every row in levels
		// sums to 100; for example, 1_1's {80, 20, 0, 0} gives only goblins and slingers a chance.
		fabric.bot = gui.enemyBots.Select(b => b.gameObject).ToArray();
		fabric.spawn = gui.spawn2;
		fabric.deltaT = level.spawnEvery;
		fabric.probability = level.chances;
		GradeMaker[] grades = spawner.GetComponents(typeof(GradeMaker)).Cast<GradeMaker>().ToArray();
		for (int i = 0; i < 2; i++)
		{
			grades[i].type = i == 0 ? GradeType.health : GradeType.damage;
			// First grades come at 30 (health) and 40 (damage), then each every 40.
			grades[i].firstGrade = 30 + 10 * i;
			grades[i].gradeEvery = 40;
			grades[i].upgradeEffect = effect.transform;
		}
		// The enemy caster is team 2, first casts at 15, then every 30, and keeps a reference to
		// the GUI.
		var caster = spawner.GetComponent<SpellCaster>();
		caster.spell = SpellTemplate("EnemySpell", true).gameObject;
		caster.fightGui = gui;
		caster.team = 2;
		caster.firstCast = 15;
		caster.castEvery = 30;
		var turretSpawn = spawner.GetComponent<TuretSpawn>();
		turretSpawn.turet = TurretTemplate("EnemyTurret", 2, BulletType.Sky, explosion).gameObject;
		turretSpawn.spawn = Obj("EnemyTurretPlace", null, 2550, Ground).transform;
		// The enemy turret is placed at x 2550 with timeSec 10.
		turretSpawn.timeSec = 10;

		// The mission: met, it ends the level as won.
		var mission = Obj("Mission", null, 0, 0);
		// 2_1 matches no case and 1_1 only sets highglight, so these two levels get no mission
		// component.
		switch (level.name)
		{
			case "1_1":
				gui.highglight = true;
				break;
			case "1_2":
				mission.AddComponent<WonLevel3>().fightFace = gui;
				break;
			case "1_3":
				var kill = mission.AddComponent<KillBotWonLevel>();
				kill.fightFace = gui;
				// Bot id 5 is the Goblin, and 3 matches the "Kill 3 goblins" task.
				kill.bot = 5;
				kill.number = 3;
				break;
			case "1_4":
				var build = mission.AddComponent<BuildBotsWinLevel>();
				build.fightFace = gui;
				// Bot id 2 is the Archer, and the count of 5 matches "Build 5 archers".
				build.bot = 2;
				build.count = 5;
				break;
			case "1_5":
				var spells = mission.AddComponent<MassSpellWonLevel>();
				spells.fightFace = gui;
				spells.spellCount = 2;
				break;
			case "1_6":
				var upgrade = mission.AddComponent<WonLevel6>();
				upgrade.fightFace = gui;
				// Bot id 1 is the Knight, whose health and damage the task asks to upgrade.
				upgrade.botId = 1;
				upgrade.dmg = 1;
				upgrade.hl = 1;
				break;
			case "1_7":
				gui.levelHasTime = true;
				gui.timeAndTower = true;
				// 1_7 runs on a 60-second clock.
				gui.timeinSec = 60;
				break;
			case "1_8":
				mission.AddComponent<WonLevel8>().fightFace = gui;
				break;
			case "1_9":
				var save = mission.AddComponent<WonLevel9>();
				save.fightFace = gui;
				save.money = 400;
				break;
			case "1_10":
				var sweets = mission.AddComponent<DelightsWinCheck>();
				sweets.fightFace = gui;
				sweets.team = 1;
				sweets.number = 3;
				// Three sweets at x 900, 1400 and 1900, each at y = Ground + 30 = 165, on the
				// "IceCream" layer. The mission counts 3 of them for team 1.
				for (int i = 0; i < 3; i++)
				{
					var sweet = Obj("Sweet" + (i + 1), null, 900 + 500 * i, Ground + 30, typeof(IceCreamManager));
					sweet.layer = LayerMask.NameToLayer("IceCream");
					sweet.GetComponent<IceCreamManager>().speed = 3;
					Sprite(sweet, 40, 50, A("shine", 1, true));
					Box(sweet, 40, 50, false, false);
				}
				break;
		}
	}

	static GameObject Obj(string name, Transform parent, float x, float y, params Type[] components)
	{
		var go = new GameObject(name, components);
		// Unity's Object bool conversion makes a null parent skip this, leaving the object at the
		// root.
		if (parent)
			go.transform.parent = parent;
		// Set after parenting, so x and y are relative to the parent when there is one, and world
		// values otherwise. z is always 0.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Prefab<T>(T component) where T : Component
	{
		// Hands the object to the host as a template and returns the same component, so a call can
		// be wrapped around a builder and chained.
		Host.Prefab(component.gameObject);
		return component;
	}

	static AudioClip Clip(string name) { return new AudioClip(name, 0.5f); }

	static SpriteAnimation A(string name, float length, bool loop = false, bool destroy = false)
	{
		// destroy picks AnimEndAction.Destroy; otherwise the animation does nothing when it ends.
		return new SpriteAnimation { name = name, length = length, loop = loop, onAnimEnd = destroy ? AnimEndAction.Destroy : AnimEndAction.Do_Nothing };
	}

	static PackedSprite Sprite(GameObject go, float width, float height, params SpriteAnimation[] animations)
	{
		var sprite = go.AddComponent<PackedSprite>();
		sprite.SetSize(width, height);
		sprite.animations = animations;
		// Index 0 becomes the default when there is any animation, and −1 when there is none, as
		// for bar parts and upgrade buttons.
		sprite.defaultAnim = animations.Length > 0 ? 0 : -1;
		return sprite;
	}

	// A box over the sprite standing on its corner, or centred on the object.
	static BoxCollider Box(GameObject go, float width, float height, bool trigger, bool centred)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 10);
		// Every box is 10 deep. For a corner-anchored 200×320 tower, the centre is (100, 160), so
		// the box covers x 0–200 and y 0–320 from the object's position.
		box.center = centred ? Vector3.zero : new Vector3(width / 2, height / 2, 0);
		box.isTrigger = trigger;
		return box;
	}

	// A health bar's left, middle and right parts over its owner's sprite.
	static T Bar<T>(GameObject owner, PackedSprite ownerSprite, float length) where T : MonoBehaviour
	{
		var bar = Obj("HealthBar", owner.transform, 0, 0).AddComponent<T>();
		// Left and right parts are 5 wide, and the middle is the given length (120 for bots and
		// the wall, 240 for towers); all are 10 high. T must have public fields left, middle,
		// right, leftAnim, middleAnim, rightAnim, parentAnim and parentTrans, or reflection fails.
		foreach (string part in new[] { "left", "middle", "right" })
		{
			var sprite = Sprite(Obj(part, bar.transform, 0, 0), part == "middle" ? length : 5, 10);
			typeof(T).GetField(part).SetValue(bar, sprite.transform);
			typeof(T).GetField(part + "Anim").SetValue(bar, sprite);
		}
		typeof(T).GetField("parentAnim").SetValue(bar, ownerSprite);
		typeof(T).GetField("parentTrans").SetValue(bar, owner.transform);
		return bar;
	}

	static Bot BotTemplate(int id, Transform coin, Transform explosion, Transform effect, Transform bullet)
	{
		// Ids are 1-based into kinds. Ids up to 4 give team 1 and layer "Team1"; 5 and above give
		// team 2.
		var kind = kinds[id - 1];
		int team = id <= 4 ? 1 : 2;
		var go = Obj(kind.name, null, 0, Ground, typeof(Bot), typeof(BotManager), typeof(Rigidbody));
		go.tag = "Bot";
		go.layer = LayerMask.NameToLayer("Team" + team);
		var bot = go.GetComponent<Bot>();
		bot.team = team;
		bot.id = id;
		bot.price = kind.price;
		bot.hp = kind.hp;
		bot.damageLow = kind.low;
		bot.damageHigh = kind.high;
		// Upgrade costs double per step from the bot's price; for a Knight at 20, that is 20, 40,
		// 80 for both health and damage.
		bot.upHealth = new[] { kind.price, 2 * kind.price, 4 * kind.price };
		bot.upDamage = new[] { kind.price, 2 * kind.price, 4 * kind.price };
		bot.attackRange = kind.range;
		bot.walkSpeed = kind.walk;
		bot.attackSpeed = kind.attack;
		bot.time2Build = kind.build;
		bot.icon = Tex(kind.name, 100, 100);
		if (kind.range > 1)
			bot.bullet = bullet;
		// Seven animations, with "walk" at index 0 as the default.
		var sprite = Sprite(go, 100, 120, A("walk", 0.8f, true), A("fight", 0.5f), A("fire", 0.5f), A("hit", 0.3f), A("death", 0.6f), A("soul", 1, true), A("idle", 1, true));
		// A trigger box, not solid, anchored at the bottom-left corner like the sprite.
		Box(go, 100, 120, true, false);
		var manager = go.GetComponent<BotManager>();
		manager.botDesc = bot;
		manager.anim = sprite;
		manager.coinPrefab = coin;
		manager.hitExplosion = explosion;
		manager.beingHit = Clip("ouch");
		manager.death = Clip("death");
		manager.fire = Clip("shot");
		var health = Bar<HealthBar>(go, sprite, 120);
		health.botManager = manager;
		var upgrades = Obj("UpgradeBar", go.transform, 0, 0).AddComponent<UpgradeBar>();
		upgrades.bot = bot;
		upgrades.hb = health;
		upgrades.parentTransform = go.transform;
		upgrades.parentAnim = sprite;
		upgrades.damageAnim = UpgradeButton(upgrades.transform, UpgradeType.Damage, bot, sprite, effect);
		upgrades.healthAnim = UpgradeButton(upgrades.transform, UpgradeType.Health, bot, sprite, effect);
		upgrades.damageObj = upgrades.damageAnim.gameObject;
		upgrades.healthObj = upgrades.healthAnim.gameObject;
		return Prefab(bot);
	}

	// A button over the bot, hidden until the upgrade bar shows it; a tap buys the upgrade.
	static PackedSprite UpgradeButton(Transform parent, UpgradeType type, Bot bot, PackedSprite botSprite, Transform effect)
	{
		var go = Obj("Up" + type, parent, 0, 0, typeof(DoUgrade));
		// This replaces the z of 0 set by Obj, putting the button at −2.
		go.transform.localPosition = new Vector3(0, 0, -2);
		var up = go.GetComponent<DoUgrade>();
		up.upType = type;
		up.bot = bot;
		up.botTransform = bot.transform;
		up.botAnim = botSprite;
		up.upgradeEffect = effect;
		var sprite = Sprite(go, 50, 50);
		Box(go, 50, 50, false, true);
		// Built inactive; the object stays hidden until something activates it.
		go.active = false;
		return sprite;
	}

	static void Tower(string name, int team, float x, int hp, Transform explosion)
	{
		var go = Obj(name, null, x, Ground, typeof(Bot), typeof(TowerManager));
		// Standing sets the layer, team and hp on the Bot added just above.
		Bot bot = Standing(go, team, hp);
		var sprite = Sprite(go, 200, 320, A("stand", 1, true));
		Box(go, 200, 320, false, false);
		var manager = go.GetComponent<TowerManager>();
		manager.explosion = explosion;
		manager.tower = bot;
		manager.anim = sprite;
		manager.beingHit = Clip("stone");
		Bar<HealthBarTower>(go, sprite, 240).towerManager = manager;
	}

	// Our mass spell falls from the sky; the enemy's rises from the floor.
	static MassSpell SpellTemplate(string name, bool rising)
	{
		// rising picks DownSpellManager with an 80×150 sprite, or SpellManager with a 60×80 one
		// falling at angle 20 and velocity 500.
		var element = Obj(name + "Drop", null, 0, 0, typeof(Spell), rising ? typeof(DownSpellManager) : typeof(SpellManager), typeof(Rigidbody));
		PackedSprite sprite;
		if (rising)
		{
			sprite = Sprite(element, 80, 150, A("rise", 1, false, true));
			var down = element.GetComponent<DownSpellManager>();
			down.spell = element.GetComponent<Spell>();
			down.anim = sprite;
			down.sound = Clip("rise");
		}
		else
		{
			sprite = Sprite(element, 60, 80, A("fall", 0.5f, true), A("explode", 0.4f, false, true));
			var fall = element.GetComponent<SpellManager>();
			fall.spell = element.GetComponent<Spell>();
			fall.anim = sprite;
			fall.angle = 20;
			fall.velocity = 500;
			fall.sound = Clip("boom");
		}
		// Sized from the sprite, so the box follows whichever branch ran.
		Box(element, sprite.width, sprite.height, true, false);
		// The drop element becomes a template before the MassSpell that refers to it is built.
		Prefab(element.transform);
		var go = Obj(name, null, 0, 0, typeof(MassSpell), typeof(MassSpellManager));
		var spell = go.GetComponent<MassSpell>();
		spell.damageLow = 30;
		spell.damageHight = 50;
		// The enemy's rising spell covers 30 percent of the territory and ours 60; every other
		// value is shared.
		spell.territoryPercent = rising ? 30 : 60;
		spell.restorTime = 10;
		spell.price = 60;
		spell.castTime = 2;
		spell.waveCount = 4;
		spell.multiplier = 1;
		spell.icon = Tex(name, 100, 100);
		var manager = go.GetComponent<MassSpellManager>();
		manager.spellPrefab = element.transform;
		manager.spellAnimation = sprite;
		manager.spell = spell;
		manager.spawnDown = rising;
		manager.soundFon = Clip("storm");
		return Prefab(spell);
	}

	// A turret shoots at enemies in range; as a wall with a bot it can be hit and destroyed.
	static Turret TurretTemplate(string name, int team, BulletType shots, Transform explosion)
	{
		var shot = Obj(name + "Shot", null, 0, 0, typeof(ParabolicBullet), typeof(Rigidbody)).GetComponent<ParabolicBullet>();
		Sprite(shot.gameObject, 20, 20, A("fly", 0.3f, true));
		Box(shot.gameObject, 20, 20, true, true);
		shot.hitExplosion = explosion;
		shot.bulletType = shots;
		// Sky shots fly at 800, all others at 600.
		shot.speed = shots == BulletType.Sky ? 800 : 600;
		Prefab(shot);
		// A turret is also a Bot with a WallManager, so Standing gives it 300 hp and Wall links
		// its hit handling.
		var go = Obj(name, null, 0, Ground, typeof(Turret), typeof(TurretManager), typeof(Bot), typeof(WallManager));
		var turret = go.GetComponent<Turret>();
		turret.team = team;
		turret.price = 80;
		turret.damageLow = 20;
		turret.damageHigh = 40;
		turret.attackSpeed = Speed.average;
		turret.attackRange = 4;
		turret.icon = Tex(name, 100, 100);
		turret.bullet = shot.transform;
		var sprite = Sprite(go, 90, 110, A("idle", 1, true), A("fire", 0.4f));
		Box(go, 90, 110, false, false);
		var manager = go.GetComponent<TurretManager>();
		manager.turret = turret;
		manager.anim = sprite;
		manager.fire = Clip("cannon");
		Wall(Standing(go, team, 300), sprite, explosion, "metal");
		return Prefab(turret);
	}

	// A team's bot that stands where it is built: a tower, a wall or a turret.
	static Bot Standing(GameObject go, int team, int hp)
	{
		// The layer name comes from the team: "Team1" or "Team2". The object must already carry a
		// Bot.
		go.layer = LayerMask.NameToLayer("Team" + team);
		var bot = go.GetComponent<Bot>();
		bot.team = team;
		bot.hp = hp;
		return bot;
	}

	static WallManager Wall(Bot bot, PackedSprite sprite, Transform explosion, string sound)
	{
		// The Bot's object must already carry a WallManager.
		var wall = bot.GetComponent<WallManager>();
		wall.explosion = explosion;
		wall.tower = bot;
		wall.anim = sprite;
		wall.beingHit = Clip(sound);
		return wall;
	}
}
