/*
 * Checks single rules in a bare Title scene. The player helper builds the host's Player prefab
 * through Instantiate and sets its velocity and gravity, then each test adds boxes with Host.Box
 * and advances time with JobTests.run. The asserts read the position and velocity the controller
 * reached or the parent it was given. The last test reads Category records from the dialogues2
 * resource through XMLParser.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules the jobs rest on: the hit checks, the box controller and its platform, the XML reader.
/// </summary>
public class RuleTests
{
	/// <summary>An empty scene with the host's player prefab at a_At, moving at a_Velocity.</summary>
	static FinalPlayerController player(Vector3 a_At, Vector2 a_Velocity, bool a_Gravity = true)
	{
		Host.Start("Title");
		// Instantiate calls Awake before it returns, and Start waits for the first frame, so the
		// values set next overwrite whatever Awake set.
		FinalPlayerController player = ((GameObject)Object.Instantiate(Resources.Load("Player"), a_At, Quaternion.identity)).GetComponent<FinalPlayerController>();
		player.m_Velocity = a_Velocity;
		player.m_AffectedByGravity = a_Gravity;
		return player;
	}

	static Vector2 at(MovableController a_Player) { return a_Player.transform.position; }

	[Fact]
	public void HitNeedsAnActiveWeaponOfAnAffectingTypeUnlessBypassed()
	{
		FinalPlayerController weapon = player(Vector3.zero, Vector2.zero);
		Hitable wall = new GameObject("Wall").AddComponent<Hitable>();
		wall.m_AffectedBy = new[] { WeaponType.BOMB };

		// The weapon's default type is not BOMB, so the plain hit fails; a true second argument
		// lets it pass anyway.
		Assert.False(wall.Hit(weapon));
		Assert.True(wall.Hit(weapon, true));
		weapon.m_WeaponType = WeaponType.BOMB;
		Assert.True(wall.Hit(weapon));
		// An inactive weapon fails even with the right type, unless the third argument is true.
		weapon.m_WeaponActive = false;
		Assert.False(wall.Hit(weapon));
		Assert.True(wall.Hit(weapon, false, true));
	}

	[Fact]
	public void StopsAtAWall()
	{
		FinalPlayerController box = player(new Vector3(0, 8, 0), new Vector2(100, 0));
		Host.Box("Floor", null, new Vector3(0, -8, 0), new Vector2(480, 16));
		Host.Box("Wall", null, new Vector3(40, 24, 0), new Vector2(16, 64));
		JobTests.run("wait 1");
		// The wall's left face is at 40 - 16/2 = 32 and the box stops with its centre at 26; the
		// floor top at -8 + 8 = 0 holds y at 8.
		Assert.Equal(new Vector2(26, 8), at(box));
		Assert.Equal(0, box.m_Velocity.x);
	}

	[Theory]
	[InlineData(Host.GROUND, 24)]
	[InlineData(Host.GROUND + 1, 51.3)]
	public void StopsAtACeilingButPassesAOneWayFloorFromBelow(int a_Layer, float a_Y)
	{
		FinalPlayerController box = player(new Vector3(0, 8, 0), new Vector2(0, 200), false);
		Host.Box("Above", null, new Vector3(0, 40, 0), new Vector2(64, 16), a_Layer);
		JobTests.run("wait 0.22");
		// The ceiling's underside at 40 - 8 = 32 stops the box centre at 24; on the one-way layer
		// it keeps rising to about 8 + 200 × 0.22.
		Assert.Equal(a_Y, at(box).y, 1);
	}

	[Fact]
	public void StandsOnAOneWayFloorFromAbove()
	{
		FinalPlayerController box = player(new Vector3(0, 40, 0), Vector2.zero);
		Host.Box("Platform", null, new Vector3(0, -8, 0), new Vector2(64, 16), Host.GROUND + 1);
		JobTests.run("wait 1");
		// The platform top is at -8 + 8 = 0, so the box comes to rest at y 8.
		Assert.Equal(new Vector2(0, 8), at(box));
	}

	[Fact]
	public void IsPushedOutOfASolidItOverlaps()
	{
		FinalPlayerController box = player(new Vector3(0, 7, 0), Vector2.zero, false);
		Host.Box("Floor", null, new Vector3(0, -8, 0), new Vector2(480, 16));
		JobTests.run("wait 0.02");
		// Starting at y 7 the box overlaps the floor by 1 and is pushed up to 8 within 0.02
		// seconds, without gravity.
		Assert.Equal(new Vector2(0, 8), at(box));
	}

	[Fact]
	public void IsTurnedAlongASlope()
	{
		FinalPlayerController box = player(new Vector3(0, 8, 0), new Vector2(100, 0), false);
		GameObject ramp = Host.Box("Ramp", null, new Vector3(40, -8, 0), new Vector2(64, 32));
		ramp.transform.rotation = Quaternion.AngleAxis(30, Vector3.forward);
		JobTests.run("wait 0.5");
		// Along the 30° ramp the horizontal speed drops to 100 × cos 30° ≈ 86.6.
		Assert.Equal(86.6, box.m_Velocity.x, 1);
		Assert.InRange(at(box).y, 20, 30);
	}

	[Fact]
	public void WalksOffALedgeOntoADownhillSlopeBelowIt()
	{
		FinalPlayerController box = player(new Vector3(-20, 8, 0), new Vector2(160, 0));
		Host.Box("Floor", null, new Vector3(-120, -8, 0), new Vector2(240, 16));
		GameObject ramp = Host.Box("Ramp", null, new Vector3(47, -50, 0), new Vector2(128, 32));
		ramp.transform.rotation = Quaternion.AngleAxis(-30, Vector3.forward);
		JobTests.run("wait 0.25");
		Assert.InRange(at(box).x, 5, 20);
		Assert.InRange(at(box).y, 0, 4);
	}

	[Fact]
	public void APlatformCarriesItsRiderAndResetVelocityStopsBoth()
	{
		FinalPlayerController rider = player(new Vector3(0, 8, 0), Vector2.zero);
		GameObject platformObject = Host.Box("Platform", null, new Vector3(0, -8, 0), new Vector2(64, 16));
		MovablePlatform platform = platformObject.AddComponent<MovablePlatform>();
		platform.m_Velocity = new Vector2(30, 0);
		JobTests.run("wait 1");
		// At 30 per second for one second the rider ends near x 30, now a child of the platform.
		Assert.Equal(platform.transform, rider.transform.parent);
		Assert.InRange(at(rider).x, 29, 30);
		rider.m_Velocity = new Vector2(10, 0);
		platform.ResetVelocity();
		Assert.Equal(Vector2.zero, rider.m_Velocity);
		Assert.Equal(Vector2.zero, platform.m_Velocity);
	}

	[Fact]
	public void XMLParserFillsFieldsAndLists()
	{
		Host.Start("Title");
		Category[] categories = new XMLParser(false).XML_parseFile<Category>("dialogues2", "m_").ToArray();
		Assert.Equal(new[] { 0, 1, 2, 3 }, categories.Select(c => c.m_score));
		Assert.Equal(new[] { "We love it! Both of us!", "Our dream home, at last!" }, categories[3].m_dialogues.Select(d => d.m_text));
	}
}
