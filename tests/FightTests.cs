/*
 * Plays the fight levels end to end on the engine that EngineTest resets before each test: a level
 * is loaded, frames are run with Host.Frames, and input goes in as screen clicks and drags through
 * Host. Results are read back from the level's FightGUIScript (money, counters, wonTeam), from
 * live objects found by name, from the GUI controls drawn in the last frame and from the log.
 * Start gives each level the same random seed and clicks past its briefing, so later clicks at
 * fixed screen points reach the fight's buttons. The local Click runs one frame after each click
 * so its effects are drawn before they are checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The Player's fight levels, driven as a player would: clicks on the GUI and on the world.
public class FightTests : EngineTest
{
	/// <summary>
	/// The GUI script of the level loaded by the latest Start; tests that load another level call
	/// Start again so it is fetched afresh.
	/// </summary>
	FightGUIScript gui;

	void Start(string level)
	{
		// A fixed seed makes Random draws repeat from run to run.
		Random.seed = 7;
		Host.Load(level);
		Host.Frames(1);
		gui = GameObject.FindWithTag("GameManager").GetComponent<FightGUIScript>();
		// The point that, in BriefingPauseRestartAndDrag, switches CameraMove on after the
		// briefing; here it starts the fight.
		Click(716, 682);
	}

	// A click, then the frame that draws what it changed.
	static void Click(float x, float y)
	{
		Host.Click(x, y);
		Host.Frames(1);
	}

	/// <summary>
	/// Names are matched exactly, so clones carry their suffixes: an Instantiate of a clone is
	/// named "Coin(Clone)(Clone)".
	/// </summary>
	static GameObject[] Live(string name) { return Host.Objects().Where(g => g.name == name).ToArray(); }
	static GameObject Spawn(Bot template, float x) { return (GameObject)Object.Instantiate(template.gameObject, new Vector3(x, 135, 0), Quaternion.identity); }
	// A bot that stands and does nothing, though it can be hit.
	static BotManager Still(Bot template, float x)
	{
		var manager = Spawn(template, x).GetComponent<BotManager>();
		// One frame runs with the BotManager enabled before it is switched off.
		Host.Frames(1);
		manager.enabled = false;
		return manager;
	}
	/// <summary>
	/// The name of the animation the sprite is running, or null when it is not animating.
	/// </summary>
	static string Playing(GameObject go) { var s = go.GetComponent<PackedSprite>(); return s.IsAnimating() ? s.animations[s.CurAnimIndex].name : null; }

	// A click on a point of the world, through the camera.
	static void ClickWorld(Vector3 p)
	{
		// Maps world to screen for the 1024 by 768 screen set in EngineTest: the camera's x and y
		// fall on the screen centre (512, 384) and screen y grows downward, so with the camera at
		// (512, 384) the world point (600, 400) is clicked at (600, 368).
		Vector3 cam = Camera.main.transform.position;
		Click(p.x - cam.x + 512, 384 + cam.y - p.y);
	}

	/// <summary>
	/// Fails on any exception or error the engine logged during the test.
	/// </summary>
	static void NoExceptions() { Assert.DoesNotContain(Host.log, l => l.Key == LogType.Exception || l.Key == LogType.Error); }

	[Fact]
	public void BriefingPauseRestartAndDrag()
	{
		// Loaded without Start, so after two frames the briefing is still up: its text is drawn
		// and the camera is locked.
		Host.Load("1_1");
		Host.Frames(2);
		Assert.Contains(Host.Controls(), c => c.text == "Destroy the enemy tower");
		var move = Camera.main.GetComponent<CameraMove>();
		Assert.False(move.enabled);
		Click(716, 682);
		Assert.True(move.enabled);
		Assert.Contains(Host.Controls(), c => c.texture == "Knight" && c.kind == "Button");

		// Dragging moves the camera against the pointer: a 500 pixel drag to the left takes it
		// from 512 to 1012, and an 800 pixel drag back stops at 512 instead of going on to 212, so
		// 512 is its lower limit.
		Host.Drag(800, 300, 300, 300);
		Assert.Equal(1012, Camera.main.transform.position.x, 1);
		Host.Drag(100, 300, 900, 300);
		Assert.Equal(512, Camera.main.transform.position.x, 1);

		// (864, 45) pauses: the camera locks and the pause menu is drawn over the briefing
		// background; (308, 682) resumes.
		Click(864, 45);
		Assert.False(move.enabled);
		Assert.True(Drawn("main") != null && Drawn("brifingBG") != null);
		Click(308, 682);
		Assert.True(move.enabled);
		Assert.Null(Drawn("brifingBG"));

		// Pausing and then pressing (716, 682), the point that ends the briefing, leaves for the
		// main menu.
		Click(864, 45);
		Click(716, 682);
		Host.Frames(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Start("1_1");
		var first = gui;
		// (954, 45) restarts: the same level comes back with a new FightGUIScript instance.
		Click(954, 45);
		Host.Frames(2);
		Assert.Equal("1_1", Application.loadedLevelName);
		Assert.NotSame(first, GameObject.FindWithTag("GameManager").GetComponent<FightGUIScript>());
		NoExceptions();
	}

	[Fact]
	public void BuyBotsWalkFightDieAndPay()
	{
		Start("1_1");
		// (60, 700) buys a knight; while it recharges the Knight control is a label beside botNA,
		// and after 100 frames it is a button again.
		Click(60, 700);
		Assert.Equal(280, gui.currentMoney);
		Assert.Contains(Host.Controls(), c => c.texture == "Knight" && c.kind == "Label");
		Assert.NotNull(Drawn("botNA"));
		Host.Frames(100);
		Assert.Contains(Host.Controls(), c => c.texture == "Knight" && c.kind == "Button");
		// With too little money the button is not drawn at all.
		gui.setMoney(10);
		Host.Frames(1);
		Assert.DoesNotContain(Host.Controls(), c => c.texture == "Knight" && c.kind == "Button");
		gui.setMoney(280);

		GameObject knight = Live("Knight(Clone)").Single();
		Assert.True(knight.transform.position.x > 240 + 100);
		Assert.Equal(1, gui.botsBuilded[0]);

		// An enemy in reach is fought; an ally in front stops the next one.
		GameObject goblin = Spawn(gui.enemyBots[0], knight.transform.position.x + 300);
		var enemy = goblin.GetComponent<BotManager>();
		Host.Frames(100);
		Assert.True(enemy.curHealth < 90);
		Assert.True(goblin.GetComponentsInChildren<HealthBar>()[0].middleAnim.width < 120);
		Click(60, 700);
		GameObject second = Live("Knight(Clone)").Last();
		Host.Frames(200);
		// The second knight halts about 100 units behind the first, which is held up by the fight,
		// and stands idle.
		Assert.InRange(knight.transform.position.x - second.transform.position.x, 95, 105);
		Assert.Equal("idle", Playing(second));

		// By 600 frames the goblin is dead, counted in botsDestroyed[4], nine money is added and
		// coins count toward the level's total.
		int money = gui.currentMoney;
		Host.Frames(600);
		Assert.False(goblin);
		Assert.Equal(1, gui.botsDestroyed[4]);
		Assert.Equal(money + 9, gui.currentMoney);
		Assert.True(gui.totalCoinsCount > 0);
		Assert.True(knight.GetComponent<BotManager>().curHealth < 100);

		// A shooter fires arrows at enemies in its range.
		Click(176, 700);
		// The (176, 700) click bought an archer; an enemy 400 ahead is within its reach, since
		// arrows appear within 50 frames.
		GameObject archer = Live("Archer(Clone)").Single();
		Spawn(gui.enemyBots[2], archer.transform.position.x + 400);
		Host.Frames(50);
		Assert.NotEmpty(Live("Arrow(Clone)"));
		NoExceptions();
	}

	[Fact]
	public void CoinsAreCollectedOrVanish()
	{
		Start("1_1");
		// The coin prefab comes from a goblin's BotManager; a second coin is made from the first,
		// hence the doubled suffix, and is left uncollected.
		var coin = (Transform)Object.Instantiate(gui.enemyBots[0].GetComponent<BotManager>().coinPrefab, new Vector3(600, 400, -4), Quaternion.identity);
		Object.Instantiate(coin.gameObject, new Vector3(900, 400, -4), Quaternion.identity);
		Host.Frames(1);
		// The click pays at once and removes the coin's BoxCollider, so it cannot be clicked
		// again; the coin then flies up and to the left and is gone within 120 frames.
		ClickWorld(coin.position);
		Assert.Equal(305, gui.currentMoney);
		Assert.Equal(1, gui.collectedCoinsCount);
		Assert.Null(coin.GetComponent<BoxCollider>());
		Host.Frames(20);
		Assert.True(coin.position.x < 550 && coin.position.y > 400);
		Host.Frames(100);
		Assert.False(coin);
		Assert.Single(Live("Coin(Clone)(Clone)"));
		// The uncollected coin stays for at least 121 frames, is gone by 271 and pays nothing.
		Host.Frames(150);
		Assert.Empty(Live("Coin(Clone)(Clone)"));
		Assert.Equal(305, gui.currentMoney);
		NoExceptions();
	}

	[Fact]
	public void UpgradeButtonsOverOurBots()
	{
		Start("1_1");
		Click(60, 700);
		GameObject knight = Live("Knight(Clone)").Single();
		Host.Frames(3);
		// Three frames after buying, the upgrade buttons over our knight are shown.
		GameObject damage = knight.GetComponentsInChildren<DoUgrade>().First(d => d.upType == UpgradeType.Damage).gameObject;
		Assert.True(damage.active);
		// The z of the Hit vector is the damage: 30 takes the knight to 70, and the damage grade
		// bought next does not restore it.
		knight.SendMessage("Hit", new Vector3(0, 200, 30));
		ClickWorld(damage.transform.position);
		// The first damage grade costs 20: money goes from 280 after the knight to 260.
		Assert.Equal(260, gui.currentMoney);
		Assert.Equal(70, knight.GetComponent<BotManager>().curHealth);
		Assert.Equal(1, gui.botGradeDamage[0]);
		Assert.Equal(1, knight.GetComponent<Bot>().curGradeDamage);
		// An UpgradeEffect made under the knight plays damage and is gone within 40 frames.
		Assert.Equal("damage", Playing(knight.GetComponentsInChildren<PackedSprite>().Single(s => s.name == "UpgradeEffect(Clone)").gameObject));
		Host.Frames(40);
		Assert.Empty(Live("UpgradeEffect(Clone)"));

		// Short of money, no buttons.
		gui.setMoney(10);
		Host.Frames(2);
		Assert.False(damage.active);
		NoExceptions();
	}

	[Fact]
	public void MassSpellsHurtTheOtherSide()
	{
		Start("1_1");
		// Ten bots a side, 250 apart and offset by 100, with their managers off so none walks or
		// fights; only the spell can hurt them.
		var ours = Enumerable.Range(0, 10).Select(i => Spawn(gui.avalableBots[2], 300 + 250 * i).GetComponent<BotManager>()).ToArray();
		var theirs = Enumerable.Range(0, 10).Select(i => Spawn(gui.enemyBots[2], 400 + 250 * i).GetComponent<BotManager>()).ToArray();
		Host.Frames(1);
		foreach (var b in ours.Concat(theirs))
			b.enabled = false;
		// (842, 705) casts our mass spell, whose control stays a label until it recharges within
		// 500 frames.
		Click(842, 705);
		Assert.Equal(240, gui.currentMoney);
		Assert.Contains(Host.Controls(), c => c.texture == "MassSpell" && c.kind == "Label");
		Host.Frames(200);
		Assert.Contains(theirs, b => b.curHealth < 200);
		// Our own bots keep their 220 health.
		Assert.All(ours, b => Assert.Equal(220, b.curHealth));
		Host.Frames(300);
		Assert.Contains(Host.Controls(), c => c.texture == "MassSpell" && c.kind == "Button");

		// The enemy's spell rises from the floor under ours.
		Live("EnemySpawner")[0].GetComponent<SpellCaster>().firstCast = 0;
		Host.Frames(150);
		Assert.Contains(ours, b => b.curHealth < 220);
		NoExceptions();
	}

	[Fact]
	public void TurretsBuiltFiringAndDestroyed()
	{
		Start("1_1");
		// (958, 705) builds a turret, which stands at x = 330 and sets turretBuilded1.
		Click(958, 705);
		Assert.Equal(220, gui.currentMoney);
		GameObject turret = Live("Turret(Clone)").Single();
		Assert.Equal(330, turret.transform.position.x);
		Assert.True(gui.turretBuilded1);
		// Of two still enemies, the one at 900 is within reach and hurt; the one at 1300 is not
		// and keeps its 200.
		var near = Still(gui.enemyBots[2], 900);
		var far = Still(gui.enemyBots[2], 1300);
		Host.Frames(150);
		Assert.True(near.curHealth < 200);
		Assert.Equal(200, far.curHealth);

		// A hit of 1000 destroys the turret; two frames later its flag is cleared and the build
		// button is back.
		turret.SendMessage("Hit", new Vector3(0, 200, 1000));
		Host.Frames(2);
		Assert.False(turret);
		Assert.False(gui.turretBuilded1);
		Assert.Contains(Host.Controls(), c => c.texture == "Turret" && c.kind == "Button");

		// Within 400 more frames the enemy has built a turret of its own.
		Host.Frames(400);
		Assert.Single(Live("EnemyTurret(Clone)"));
		NoExceptions();
	}

	[Fact]
	public void EnemySpawnerGradesAndSpells()
	{
		Start("1_1");
		var fabric = Live("EnemySpawner")[0].GetComponent<BotFabric>();
		// All weight on the third entry makes the spawner produce trolls only.
		fabric.probability = new[] { 0, 0, 100, 0 };
		Host.Frames(360);
		Assert.Single(Live("Troll(Clone)"));
		Assert.Empty(Live("Goblin(Clone)"));

		// A bot standing on the spawn holds it off.
		Live("Troll(Clone)")[0].GetComponent<BotManager>().enabled = false;
		// Put on the spawn point with its manager off, the troll stays there, and the spawner logs
		// that it stops.
		Live("Troll(Clone)")[0].transform.position = fabric.spawn.position;
		Host.Frames(360);
		Assert.Single(Live("Troll(Clone)"));
		Assert.Contains(Host.log, l => l.Value == "Stop produsing!");

		// With the troll as the only bot left, a health grade made at once reaches it: its grade
		// goes to 1, its health to 500, and the troll's counter in gui is slot 6.
		fabric.bot = new[] { fabric.bot[2] };
		GradeMaker health = fabric.gameObject.GetComponents(typeof(GradeMaker)).Cast<GradeMaker>().First(g => g.type == GradeType.health);
		health.firstGrade = 0;
		Host.Frames(2);
		Assert.Equal(1, gui.botGradeHealth[6]);
		Assert.Equal(1, Live("Troll(Clone)")[0].GetComponent<Bot>().curGradeHealth);
		Assert.Equal(500, Live("Troll(Clone)")[0].GetComponent<BotManager>().curHealth);

		// A first cast at 0 drops the enemy's spell within two frames.
		fabric.GetComponent<SpellCaster>().firstCast = 0;
		Host.Frames(2);
		Assert.NotEmpty(Live("EnemySpellDrop(Clone)"));
		NoExceptions();
	}

	[Fact]
	public void WallsAndTowersFall()
	{
		Start("1_1");
		GameObject wall = Live("EnemyWall")[0];
		var manager = wall.GetComponent<WallManager>();
		// A long deltaT keeps the enemy spawner quiet for the test's frames.
		Live("EnemySpawner")[0].GetComponent<BotFabric>().deltaT = 1000;
		for (int i = 0; i < 3; i++)
			Spawn(gui.avalableBots[3], 2200 - 110 * i).GetComponent<BotManager>().stopTime = 1000;
		// A knight at the wall fights it until it falls.
		Spawn(gui.avalableBots[0], 2350).GetComponent<BotManager>().stopTime = 1000;
		Host.Frames(150);
		Assert.True(manager.curHealth < 400);
		Assert.True(wall.GetComponentsInChildren<HealthBarWall>()[0].middleAnim.width < 120);
		Assert.NotEqual("whole", Playing(wall));
		Host.Frames(300);
		Assert.False(wall);
		Host.Frames(100);
		// The wall falling does not end the level; wonTeam stays 0.
		Assert.Equal(0, gui.wonTeam);

		GameObject tower = Live("EnemyTower")[0];
		var bar = tower.GetComponentsInChildren<HealthBarTower>()[0];
		// A hit lowers tower health by exactly its z, and a frame later the bar's middle is 240
		// wide times the share of 800 left.
		int before = bar.towerManager.curHealth;
		tower.SendMessage("Hit", new Vector3(0, 200, 100));
		Assert.Equal(before - 100, bar.towerManager.curHealth);
		Host.Frames(1);
		Assert.Equal(240f * bar.towerManager.curHealth / 800, bar.middleAnim.width, 1);
		// Knocking the enemy tower down ends the level at once with wonTeam 2, our win; when our
		// own tower falls, wonTeam is 1.
		tower.SendMessage("Hit", new Vector3(0, 200, 800));
		Assert.Equal(2, gui.wonTeam);
		NoExceptions();
	}

	[Fact]
	public void ResultStarsScoreAndNext()
	{
		Start("1_1");
		// 8 of 10 coins gives a score of 2, opens the next level and plays the win sound, all
		// within the Hit call; Saver indices start at 0, so 1_1 is (0, 0) and 1_2 is (0, 1).
		gui.totalCoinsCount = 10;
		gui.collectedCoinsCount = 8;
		Live("EnemyTower")[0].SendMessage("Hit", new Vector3(0, 200, 1000));
		Assert.Equal(2, Saver.getScore(0, 0));
		Assert.Equal(LevelState.Avalable, Saver.isAvalableLevel(0, 1));
		Assert.Equal("win", Live("Sound1")[0].GetComponent<AudioSource>().clip.name);
		// Time slows to between 0.2 and 0.9 after 10 frames and stops after 70, when the results
		// panel shows its buttons and one skullIcon per star.
		Host.Frames(10);
		Assert.InRange(Time.timeScale, 0.2f, 0.9f);
		Host.Frames(60);
		Assert.Equal(0, Time.timeScale);
		Assert.True(gui.showLevelCompl && Drawn("compliteBG") != null && Drawn("back") != null && Drawn("restart") != null && Drawn("ok") != null);
		Assert.Equal(2, Host.Controls().Count(c => c.texture == "skullIcon"));
		// (866, 682) is the next-level button.
		Click(866, 682);
		Host.Frames(2);
		Assert.Equal("1_2", Application.loadedLevelName);

		// A timed level ends by its clock: here holding out wins.
		Start("1_7");
		// Two seconds left on the clock of timed level 1_7 run out within 100 frames and count as
		// our win.
		gui.timeinSec = 2;
		Host.Frames(1);
		Assert.Contains(Host.Controls(), c => c.texture == "timeBg");
		Host.Frames(100);
		Assert.Equal(2, gui.wonTeam);

		// Losing: our tower falls, no stars, the lose sound.
		Start("2_1");
		// On level 2_1 losing plays the loose sound, draws failedBG without an ok button and
		// leaves level (1, 1) closed.
		Live("OurTower")[0].SendMessage("Hit", new Vector3(0, 200, 2000));
		Assert.Equal(1, gui.wonTeam);
		Assert.Equal("loose", Live("Sound1")[0].GetComponent<AudioSource>().clip.name);
		Host.Frames(80);
		Assert.NotNull(Drawn("failedBG"));
		Assert.Null(Drawn("ok"));
		Assert.Equal(LevelState.NA, Saver.isAvalableLevel(1, 1));
		NoExceptions();
	}

	[Fact]
	public void MissionsEndTheirLevels()
	{
		// Each mission level paired with the change to gui that meets its goal; the level must
		// still be running five frames in and be won one frame after the change.
		var goals = new (string level, System.Action<FightGUIScript> meet)[]
		{
			("1_2", g => g.collectedCoinsCount = 5),
			("1_3", g => g.botsDestroyed[4] = 3),
			("1_4", g => g.botsBuilded[1] = 5),
			("1_5", g => g.massSpellCasted = 2),
			("1_6", g => { g.botGradeDamage[0] = 1; g.botGradeHealth[0] = 1; }),
			("1_8", g => g.botsDestroyed[6] = 4),
			("1_9", g => g.setMoney(400)),
			("1_10", g => g.collectedDelights[0] = 3),
		};
		foreach (var goal in goals)
		{
			Start(goal.level);
			Host.Frames(5);
			Assert.Equal(0, gui.wonTeam);
			goal.meet(gui);
			Host.Frames(1);
			Assert.Equal(2, gui.wonTeam);
		}

		// The task panel counts down the archers left to build.
		Start("1_4");
		Host.Frames(1);
		// The task count is drawn as a texture named by the number, near the top of the screen (y
		// under 60): 5 archers to go, then 4 after one is bought.
		Assert.Contains(Host.Controls(), c => c.texture == "5" && c.rect.y < 60);
		Click(176, 700);
		Assert.Contains(Host.Controls(), c => c.texture == "4" && c.rect.y < 60);

		// Our bots bring the sweets home.
		Start("1_10");
		// A knight at 700 on 1_10 brings one sweet home within 150 frames, leaving two sweets in
		// place.
		Spawn(gui.avalableBots[0], 700);
		Host.Frames(150);
		Assert.Equal(1, gui.collectedDelights[0]);
		Assert.Equal(2, Live("Sweet2").Length + Live("Sweet3").Length);
		NoExceptions();
	}

	[Fact]
	public void CloudsDriftAndWrap()
	{
		Start("1_1");
		// Cloud1 drifts right more slowly than Cloud3.
		GameObject big = Live("Cloud1")[0], small = Live("Cloud3")[0];
		float bigX = big.transform.position.x, smallX = small.transform.position.x;
		Host.Frames(50);
		float bigMoved = big.transform.position.x - bigX, smallMoved = small.transform.position.x - smallX;
		Assert.True(bigMoved > 0 && smallMoved > bigMoved);
		// Placed at 3071, the small cloud wraps round to between -80 and -70 within five frames.
		small.transform.position = new Vector3(3071, 560, 0);
		Host.Frames(5);
		Assert.InRange(small.transform.position.x, -80, -70);
	}

	[Fact]
	public void StarsFromCollectedCoins()
	{
		// Stars by coins collected out of 10: 9 gives three, 7 two and 6 one; towerDestroyed(2)
		// wins directly and 80 frames bring the panel up.
		foreach (var (collected, stars) in new[] { (9, 3), (7, 2), (6, 1) })
		{
			Start("1_1");
			gui.totalCoinsCount = 10;
			gui.collectedCoinsCount = collected;
			gui.towerDestroyed(2);
			Host.Frames(80);
			Assert.Equal(stars, Host.Controls().Count(c => c.texture == "skullIcon"));
		}
	}

	[Fact]
	public void TenthLevelOpensTheNextSet()
	{
		Start("1_10");
		// Winning 1_10 opens level 0 of set 1 and leaves (0, 10) closed; the next-level button
		// then loads 2_1.
		gui.towerDestroyed(2);
		Assert.Equal(LevelState.Avalable, Saver.isAvalableLevel(1, 0));
		Assert.Equal(LevelState.NA, Saver.isAvalableLevel(0, 10));
		Host.Frames(80);
		Click(866, 682);
		Host.Frames(2);
		Assert.Equal("2_1", Application.loadedLevelName);
	}

	[Fact]
	public void GradesStopAtThree()
	{
		Start("1_1");
		// Four health grades are tapped, and the fourth is refused: the four charges are the
		// knight and grades of 20, 40 and 80.
		gui.setMoney(1000);
		Click(60, 700);
		Host.Frames(3);
		var up = Live("Knight(Clone)")[0].GetComponentsInChildren<DoUgrade>().First(d => d.upType == UpgradeType.Health);
		for (int i = 0; i < 4; i++)
			up.objectTapped(gui);
		Assert.Equal(3, gui.botGradeHealth[0]);
		Assert.Equal(1000 - 20 - 20 - 40 - 80, gui.currentMoney);
		// Three health grades take a knight to 500.
		Assert.Equal(500, Live("Knight(Clone)")[0].GetComponent<BotManager>().curHealth);

		// Sixty enemy grade casts fill enemy slots 4 to 7 to the cap of 3 each, 12 in all.
		var grade = Live("EnemySpawner")[0].GetComponent<GradeMaker>();
		for (int i = 0; i < 60; i++)
			grade.castSpell();
		Assert.All(new[] { 4, 5, 6, 7 }, i => Assert.InRange(gui.botGradeHealth[i], 0, 3));
		Assert.Equal(12, gui.botGradeHealth.Skip(4).Sum());

		// A damage grade leaves the wounded as they are.
		var wounded = gui.enemyBots.Select((b, i) => Still(b, 1500 + 100 * i)).ToArray();
		foreach (var w in wounded)
			w.Hit(new Vector3(0, 200, 30));
		int[] health = wounded.Select(w => w.curHealth).ToArray();
		grade.type = GradeType.damage;
		grade.castSpell();
		Assert.Equal(health, wounded.Select(w => w.curHealth));
		Assert.Contains(wounded, w => w.GetComponent<Bot>().curGradeDamage == 1);
	}

	[Fact]
	public void SpawnerFollowsItsProbabilities()
	{
		Start("1_1");
		var fabric = Live("EnemySpawner")[0].GetComponent<BotFabric>();
		fabric.probability = new[] { 50, 0, 50, 0 };
		// A deltaT of 0.01 lets a bot spawn each frame, and destroying every Bot-tagged object
		// after each frame keeps the spawn clear.
		fabric.deltaT = 0.01f;
		for (int i = 0; i < 200; i++)
		{
			Host.Frames(1);
			foreach (var bot in Host.Objects().Where(g => g.tag == "Bot"))
				Object.DestroyImmediate(bot);
		}
		// Each spawn logs its draw as "Value : n"; with weights of 50 and 50, about half of 200
		// draws should be 50 or less, allowed between 70 and 130.
		var made = Host.log.Select(l => l.Value).Where(v => v.StartsWith("Value : ")).Select(v => int.Parse(v.Substring(8))).ToArray();
		Assert.Equal(200, made.Length);
		Assert.InRange(made.Count(v => v <= 50), 70, 130);
	}

	[Fact]
	public void WallDamageStates()
	{
		Start("1_1");
		GameObject wall = Live("EnemyWall")[0];
		// Hits of 50, 60, 100 and 100 take the wall through whole, cracked, broken and ruined; 310
		// damage in all leaves 90, so it started at 400.
		foreach (var (damage, state) in new[] { (50, "whole"), (60, "cracked"), (100, "broken"), (100, "ruined") })
		{
			wall.SendMessage("Hit", new Vector3(0, 200, damage));
			Assert.Equal(state, Playing(wall));
		}
		Assert.Equal(90, wall.GetComponent<WallManager>().curHealth);
	}

	[Fact]
	public void TurretRange()
	{
		Start("1_1");
		Click(958, 705);
		var manager = Live("Turret(Clone)")[0].GetComponent<TurretManager>();
		// The turret at 330 reaches up to 1100 (330 + 90 + 170 × 4): a goblin 20 beyond is
		// ignored, one 20 within draws fire.
		var goblin = Still(gui.enemyBots[0], 330 + 90 + 170 * 4 + 20).gameObject;
		Host.Frames(5);
		Assert.Equal("idle", Playing(manager.gameObject));
		goblin.transform.position = new Vector3(330 + 90 + 170 * 4 - 20, 135, 0);
		Host.Frames(2);
		Assert.Equal("fire", Playing(manager.gameObject));
	}
}
