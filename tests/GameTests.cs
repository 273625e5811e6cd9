/*
 * Plays the game through the host with scripted command lines and checks the game's rules: track
 * building, jumps and lanes, arrows, gems and the magnet, power-ups, zombies, death and revival,
 * score, pause and menus, and the sound setting. Each test starts a run with Game or Play, drives
 * time and input with Host.Do, and inspects live objects through the helper properties. Drop
 * places prefab copies beside the runner so that a touch command has a close target. All tests
 * share the engine's static state, so each one begins by starting a new run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static StartTests;

public class GameTests
{
	static player Runner => Find<player>("spinScene");
	static HorseScript Horse => GameObject.FindGameObjectWithTag("Horse").GetComponent<HorseScript>();
	static ScoreGame Score => Find<ScoreGame>("General Script");
	static PathGeneration Path => Find<PathGeneration>("General Script");
	static AudioSource Sound(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<AudioSource>();
	static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
	static float Z => Runner.transform.position.z;

	/// <summary>
	/// Seeding Random makes the track and its random choices repeat from run to run; tests search
	/// the returned writer for printed lines.
	/// </summary>
	static StringWriter Game(params string[] lines)
	{
		Random.seed = 3;
		return Play(new[] { "tap Play" }.Concat(lines).ToArray());
	}

	// Places a copy of a prefab as the track would, relative to the runner.
	static GameObject Drop(GameObject prefab, float z = 0, float x = 0) =>
		(GameObject)Object.Instantiate(prefab, Runner.transform.position + new Vector3(x, 0, z), Quaternion.Euler(0, 180, 0));

	[Fact]
	public void TrackIsLaidAheadPowerUpsComeOnTheirTimersTilesGoBehindAndSpeedStopsAt40()
	{
		Game();
		// Seven straight tiles are on the track right after Play.
		Assert.Equal(7, Count("StraightTile"));
		Host.Do("wait 19");
		Assert.Equal(0, Count("Magnet"));
		// There is no magnet by 19 s, but by 45 s every kind of track piece and pickup has
		// appeared.
		Host.Do("wait 26");
		foreach (var tag in new[] { "CorridorPiece", "CrossRoad", "Hurdle", "Zombie", "BlueGem", "Magnet", "Speedup", "Multiplier" })
			Assert.True(Count(tag) > 0, tag);
		var tiles = new[] { "StraightTile", "CorridorPiece", "CrossRoad" }.SelectMany(GameObject.FindGameObjectsWithTag).ToList();
		// Tiles reach more than 100 ahead of the runner and none lie more than 120 behind; the
		// root StraightTile laid out with the level is gone.
		Assert.True(tiles.Max(t => t.transform.position.z) > Z + 100);
		Assert.True(tiles.Min(t => t.transform.position.z) > Z - 120);
		Assert.Null(GameObject.Find("StraightTile"));
		// After 200 s more, no SaveMe has appeared and speed has stopped at 40.
		Host.Do("wait 200");
		Assert.Equal(0, Count("SaveMe"));
		Assert.Equal(40, Runner.speed);
		// At speed 40 the raised horse collider is back at 1.6 after 0.9 s, while at starting
		// speed the jump test still finds it at 3.8 at that point.
		Host.Do("swipe up");
		Host.Do("wait 0.9");
		Assert.Equal(1.6f, ((BoxCollider)Horse.gameObject.collider).center.y);
		// A SaveMe first shows within 110 s more, and speed stays capped.
		Host.Do("wait 110");
		Assert.True(Count("SaveMe") > 0);
		Assert.Equal(40, Runner.speed);
	}

	[Fact]
	public void SwipesJumpOnlyWhenGroundedChangeLanesAndTilesLand()
	{
		// Touching a straight tile lands the horse, which starts the running sound.
		Game("wait 1", "touch Horse StraightTile");
		var box = (BoxCollider)Horse.gameObject.collider;
		Assert.True(Sound("AudioHorseRunning").isPlaying);
		Host.Do("swipe up");
		Assert.False(Runner.grounded);
		Assert.Equal(6, Horse.gameObject.rigidbody.velocity.y);
		Assert.Equal(3.8f, box.center.y);
		Assert.False(Sound("AudioHorseRunning").isPlaying);
		// Velocity is zeroed so that a second jump would show; a swipe while airborne leaves it at
		// 0.
		Horse.gameObject.rigidbody.velocity = new Vector3();
		Host.Do("swipe up");
		Assert.Equal(0, Horse.gameObject.rigidbody.velocity.y);
		// The collider stays raised through 0.9 s and drops back by 1.3 s.
		Host.Do("wait 0.9");
		Assert.Equal(3.8f, box.center.y);
		Host.Do("wait 0.4");
		Assert.Equal(1.6f, box.center.y);
		Host.Do("touch Horse StraightTile");
		Assert.True(Runner.grounded);
		Assert.True(Sound("AudioHorseRunning").isPlaying);
		// Lanes are 3.2 apart, and a move finishes within 0.5 s.
		Host.Do("swipe left");
		Host.Do("wait 0.5");
		Assert.Equal(-3.2f, Runner.transform.position.x);
		Host.Do("swipe right");
		Host.Do("wait 0.5");
		Assert.Equal(0, Runner.transform.position.x);
		Host.Do("swipe right");
		Host.Do("wait 0.5");
		Assert.Equal(3.2f, Runner.transform.position.x);
		// Speed rises by one within 4 s.
		int speed = Runner.speed;
		Host.Do("wait 4");
		Assert.Equal(speed + 1, Runner.speed);
	}

	[Fact]
	public void ArrowPlaysTheBowAndComesFromTheRightHandAtMostOncePer08Seconds()
	{
		// A tap starts the bow animation and its sound at once, but the arrow itself comes later.
		Game("wait 1", "tap Arrow");
		Assert.Equal("idleHorseBowShoot", GameObject.Find("archer").animation.playing);
		Assert.True(Runner.audio.isPlaying);
		Assert.Equal(0, Count("Arrow"));
		// The second tap, 0.3 s after the first, is ignored, leaving one arrow; the third tap, 0.5
		// s later, fires, and the new arrow starts within 8 of the right hand.
		Host.Do("wait 0.3");
		Host.Do("tap Arrow");
		Host.Do("wait 0.5");
		Assert.Single(GameObject.FindGameObjectsWithTag("Arrow"));
		Host.Do("tap Arrow");
		Host.Do("wait 0.3");
		var arrows = GameObject.FindGameObjectsWithTag("Arrow");
		Assert.Equal(2, arrows.Length);
		Assert.True(Vector3.Distance(arrows[1].transform.position, GameObject.Find("RightHand").transform.position) < 8);
		// During a speedup the button fires no arrow.
		Drop(Path.Speedup);
		Host.Do("touch Horse Speedup");
		Host.Do("wait 1");
		Host.Do("tap Arrow");
		Host.Do("wait 0.5");
		Assert.Equal(2, Count("Arrow"));
	}

	[Fact]
	public void GemsSpinFlyToTheMagnetAndCountWhenTheyReachMagnetpoint()
	{
		Game("wait 1");
		// A gem group is placed 35 ahead in the right lane; after 0.2 s its gems have turned but
		// have not moved sideways.
		var group = Drop(Path.GemsStraightTile, 35, 3.3f);
		var gem = group.transform.Find("BlueGem").gameObject;
		Host.Do("wait 0.2");
		Assert.NotEqual(Quaternion.Euler(0, 180, 0).y, gem.transform.rotation.y);
		Assert.Equal(3.3f, gem.transform.position.x, 3);
		// Taking a magnet pulls the gem toward the runner's lane within 0.1 s.
		Drop(Path.Magnet);
		Host.Do("touch Horse Magnet");
		Host.Do("wait 0.1");
		Assert.True(gem.transform.position.x < 3.2f);
		// When Magnetpoint meets a gem, the gem is counted, the coin sound plays and the gem label
		// updates.
		Host.Do("touch Magnetpoint BlueGem");
		Assert.Equal(1, Score.gems);
		Assert.True(Sound("audiocoin").isPlaying);
		Assert.Equal("1", Find<UILabel>("Gemslable").text);
		// Exactly one remaining gem is still flagged as moving.
		Assert.Single(GameObject.FindGameObjectsWithTag("BlueGem"), g => g.GetComponent<BlueGems>().Startmoving);
		// Within 4 s the group and the gem are destroyed, so both test false.
		Host.Do("wait 4");
		Assert.False(group || gem);
	}

	[Fact]
	public void PowerUpsGiveMagnetKeysAndMultiplierForAWhile()
	{
		Game("wait 1");
		Drop(Path.Magnet);
		Host.Do("touch Horse Magnet");
		Assert.True(Horse.magnet);
		Assert.Equal(0, Count("Magnet"));
		Drop(Path.SaveMe);
		Host.Do("touch Horse SaveMe");
		// A SaveMe pickup adds a key, giving 3, and the pickup is removed.
		Assert.Equal(3, PlayerPrefs.GetInt("keys"));
		Assert.Equal(0, Count("SaveMe"));
		Drop(Path.Multiplier);
		Host.Do("touch Horse Multiplier");
		Assert.Equal(2, Score.X2);
		Assert.True(Shown("GX2") && !Shown("GX1"));
		// The magnet lasts past 9.5 s but is gone by 11.5 s, and the multiplier ends too, swapping
		// the GX2 marker back to GX1.
		Host.Do("wait 9.5");
		Assert.True(Horse.magnet);
		Host.Do("wait 2");
		Assert.False(Horse.magnet);
		Assert.Equal(1, Score.X2);
		Assert.True(Shown("GX1") && !Shown("GX2"));
	}

	[Fact]
	public void SpeedupRunsAt70WithoutJumpsOrDeathsThenGoesBack()
	{
		Game("wait 1");
		int speed = Runner.speed;
		// The zombie ahead is there to show that a speedup ignores it.
		Drop(Path.Zombie[0], 10);
		Drop(Path.Speedup);
		Host.Do("touch Horse Speedup");
		Assert.Equal(70, Runner.speed);
		Assert.Equal(0, Count("Speedup"));
		// Jumps are refused during a speedup.
		Host.Do("swipe up");
		Assert.True(Runner.grounded);
		Host.Do("wait 6");
		// After 6 s, hurdles and zombies still do not kill, and 1.5 s later speed is back within 2
		// of where it was.
		Host.Do("touch Horse Hurdle");
		Host.Do("touch Horse Zombie");
		Assert.False(Horse.Die || Runner.ArcherDie);
		Host.Do("wait 1.5");
		Assert.InRange(Runner.speed, speed, speed + 2);
		// A hurdle just after the speedup ends still does no harm.
		Host.Do("touch Horse Hurdle");
		Assert.False(Horse.Die);
		// A second speedup also works, and 11 s later a hurdle kills again.
		Drop(Path.Speedup);
		Host.Do("touch Horse Speedup");
		Host.Do("wait 1");
		Assert.Equal(70, Runner.speed);
		Host.Do("wait 10");
		Host.Do("touch Horse Hurdle");
		Assert.True(Horse.Die);
	}

	[Fact]
	public void ZombiesWalkAttackKillTheRiderAndDieFromArrows()
	{
		Game("wait 1");
		// An arrow reaching a walking zombie removes its collider, plays die and removes the
		// arrow; the zombie is destroyed within 1.7 s.
		var shot = Drop(Path.Zombie[0], 30);
		Host.Do("wait 0.1");
		Assert.Equal("walk1", shot.animation.playing);
		Drop(Runner.Arrow, 30);
		Host.Do("touch Zombie Arrow");
		Assert.Null(shot.collider);
		Assert.Equal("die", shot.animation.playing);
		Assert.Equal(0, Count("Arrow"));
		Host.Do("wait 1.7");
		Assert.False(shot);

		// A zombie 25 ahead is attacking within 1 s as the runner closes in; touching it kills
		// horse and rider, and 1.6 s later the zombie idles.
		var zombie = Drop(Path.Zombie[0], 25);
		Host.Do("wait 1");
		Assert.Equal("attack2", zombie.animation.playing);
		Assert.True(zombie.transform.position.z < Z + 5);
		Host.Do("touch Horse Zombie");
		Assert.True(Runner.ArcherDie && Horse.Die);
		Assert.True(Sound("AudioPlayerDeath").isPlaying);
		Assert.Equal("die2", GameObject.Find("archer").animation.playing);
		Host.Do("wait 1.6");
		Assert.Equal("idlebreak", zombie.animation.playing);
	}

	[Fact]
	public void SaveMeWithAKeyRevivesAtTheSpotAndClearsHurdlesNearby()
	{
		Game("wait 1");
		// Straight variant 1 carries a hurdle, which Find reaches by name under the copy.
		var hurdle = Drop(Path.Straight[1], 10).transform.Find("hurdle").gameObject;
		var zombie = Drop(Path.Zombie[0], 30);
		Host.Do("touch Horse Hurdle");
		float died = Z;
		Assert.True(Horse.Die);
		Assert.True(Sound("AudioPlayerDeath").isPlaying);
		Assert.Equal("die2", GameObject.Find("archer").animation.playing);
		// 1.1 s after death the SaveMe button is up; tapping it spends a key, leaving 1, and
		// revives the runner within a unit of the death spot, with the hurdle and zombie ahead
		// switched off.
		Host.Do("wait 1.1");
		Host.Do("tap SaveMebtn");
		Assert.Equal(1, PlayerPrefs.GetInt("keys"));
		Assert.False(Horse.Die);
		Assert.InRange(Z, died - 1, died + 1);
		Assert.False(hurdle.activeSelf || zombie.activeSelf);
		// Within 5 s play has resumed and the runner is more than 90 past the spot.
		Host.Do("wait 5");
		Assert.True(Shown("GameControl") && !Shown("DeadControl"));
		Assert.True(Z > died + 90);

		// In a new run the score grows again after a revive, and a second death still offers
		// SaveMe 4 s later instead of the dead screen.
		Game("wait 1");
		Drop(Path.Straight[1]);
		Host.Do("touch Horse Hurdle");
		Host.Do("wait 3");
		int score = Score.Score;
		Host.Do("tap SaveMebtn");
		Host.Do("wait 2");
		Assert.True(Score.Score > score);
		Drop(Path.Straight[1]);
		Host.Do("touch Horse Hurdle");
		Host.Do("wait 4");
		Assert.True(Shown("SaveMebtn") && !Shown("DeadControl"));
	}

	[Fact]
	public void DeathWithoutSaveMeShowsTheDeadScreenAndFreezes()
	{
		// Without a tap, the SaveMe offer gives way to the dead screen, and timeScale 0 stops the
		// runner.
		Game("wait 6", "touch Horse Hurdle", "wait 1.1");
		Assert.True(Shown("SaveMebtn"));
		Host.Do("wait 4");
		Assert.True(Shown("DeadControl") && !Shown("GameControl") && !Shown("SaveMebtn"));
		Assert.Equal(0, Time.timeScale);
		float z = Z;
		Host.Do("wait 1");
		Assert.Equal(z, Z);

		// With no keys, SaveMe does not revive.
		Game("wait 6");
		PlayerPrefs.SetInt("keys", 0);
		Host.Do("touch Horse Hurdle");
		Host.Do("wait 1.1");
		Host.Do("tap SaveMebtn");
		Assert.True(Shown("DeadControl") && Horse.Die);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void ScoreGrowsWithDistanceTimesMultiplierWhileAliveAndLabelsShowIt()
	{
		Game("wait 2");
		int score = Score.Score;
		float z = Z;
		Host.Do("wait 2");
		int alive = Score.Score - score;
		// While alive, the score grows by 6 to 10 per unit of distance, and by 13 to 20 with the
		// multiplier.
		Assert.InRange(alive, 6 * (Z - z), 10 * (Z - z));
		Drop(Path.Multiplier);
		Host.Do("touch Horse Multiplier");
		Host.Do("wait 1");
		(score, z) = (Score.Score, Z);
		Host.Do("wait 2");
		Assert.InRange(Score.Score - score, 13 * (Z - z), 20 * (Z - z));
		// The labels show the live score and 2 keys.
		Assert.Equal(Score.Score.ToString(), Find<UILabel>("Scorelable").text);
		Assert.Equal("2", Find<UILabel>("keylabel").text);
		// After death the score stops, and 6 s later the dead screen shows it with 0 gems.
		Host.Do("touch Horse Hurdle");
		score = Score.Score;
		Host.Do("wait 3");
		Assert.Equal(score, Score.Score);
		Host.Do("wait 3");
		Assert.Equal(score.ToString(), Find<UILabel>("Scorelbl").text);
		Assert.Equal("0", Find<UILabel>("Gemslbl").text);
	}

	[Fact]
	public void PauseResumeReplayAndTheWaysBackToTheMenu()
	{
		// Pause hides the controls and SaveMe and freezes the runner; after Resume the runner
		// moves more than 15 in a second.
		var output = Game("wait 1", "tap pause");
		Assert.True(Shown("PauseButton") && !Shown("GameControl") && !Shown("SaveMebtn"));
		float z = Z;
		Host.Do("wait 1");
		Assert.Equal(z, Z);
		Host.Do("tap Resume");
		Host.Do("wait 1");
		Assert.True(Z > z + 15);
		output.GetStringBuilder().Clear();
		Host.Do("tap pause");
		// Replay from the pause panel shows an interstitial and restarts at z below 1 with time
		// running.
		Host.Do("tap Replay");
		Assert.Contains("interstitial shown", output.ToString());
		Assert.True(Z < 1 && Time.timeScale == 1);
		Host.Do("wait 1");
		Assert.True(Z > 15);
		// Sending PauseFunction straight to the General Script object also pauses; MainMenu then
		// shows an interstitial, loads level 0 and restores timeScale 1.
		GameObject.Find("General Script").SendMessage("PauseFunction");
		Assert.True(Time.timeScale == 0 && Shown("PauseButton") && !Shown("GameControl"));
		output.GetStringBuilder().Clear();
		Host.Do("tap MainMenu");
		Assert.Contains("interstitial shown", output.ToString());
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);

		// From the dead screen, Menu also shows an interstitial and returns to the menu; escape
		// during the game returns there too.
		output = Game("wait 6", "touch Horse Hurdle", "wait 6");
		output.GetStringBuilder().Clear();
		Host.Do("tap Menu");
		Assert.Contains("interstitial shown", output.ToString());
		Assert.Equal(0, Application.loadedLevel);
		Game("escape");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void GameSoundsFollowTheMenuSetting()
	{
		// Tapping SoundOn in the menu leaves every game sound source disabled, so the death sound
		// never plays; without that tap it does.
		Play("tap SoundOn", "tap Play", "wait 6", "touch Horse Hurdle");
		Assert.False(Sound("AudioPlayerDeath").isPlaying);
		Assert.All(new[] { "Spinscene", "Horse", "audiocoin", "AudioHorseRunning", "AudioPlayerDeath" }, t => Assert.False(Sound(t).enabled));
		Play("tap Play", "wait 6", "touch Horse Hurdle");
		Assert.True(Sound("AudioPlayerDeath").isPlaying);
	}
}
