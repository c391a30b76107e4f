/*
 * Feeds scripted input lines to Example.Play and checks the joined reports against regular
 * expressions. The constructor calls Start, so each test begins from a freshly loaded scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Example;

public class GameTests
{
    public GameTests() => Start();

    static void PlayMatches(string pattern, params string[] lines) => Assert.Matches(pattern, string.Join("\n", lines.Select(Play)));

    /// <summary>
    /// Plays up to 1800 one-frame lines, about 30 seconds, and returns the first report containing
    /// status; First throws if none does.
    /// </summary>
    static string PlayUntil(string status) => Enumerable.Range(0, 1800).Select(_ => Play("0.0167")).First(s => s.Contains(status));

    static Transform Enemy() => GameObject.FindGameObjectWithTag("Enemy").transform;

    static string TurnToEnemy()
    {
        // Steps one frame first so the enemy exists before its position is read.
        Play("0.0167");
        // In WalkAndLook, MouseX=3.6 held for 60 frames turns 90 degrees, which is 2.4 units per
        // degree in one frame. Atan2 times 432/π is the enemy's bearing in degrees times 2.4, so
        // this single frame turns the player to face it.
        return $"0.0167 MouseX={float.Atan2(Enemy().position.X, Enemy().position.Z) * 432 / float.Pi}";
    }

    [Fact]
    public void WalkAndLook() => PlayMatches(@"pos=<0.0, 1.0, 25.0> yaw=0 .*=Locked,False .*\n.*yaw=90 pitch=90 .*\n.*pos=<-?0.0, 1.0, 20.0> yaw=90 pitch=-90 ",
        "1 Vertical=1", "1 MouseX=3.6 MouseY=-4", "1 MouseY=8 Horizontal=0.2");

    [Fact]
    public void EnemyWaves() => PlayMatches(@"enemies=1 nearest=<-?([5-9]\.\d|10.0), 1.0, -?([5-9]\.\d|10.0)>.*\n.*enemies=1 .*\n.*enemies=2 ",
        "0.0167", "0.4833", "0.0167");

    [Fact]
    public void EnemyChase()
    {
        Play("0.0333");
        Vector3 toPlayer = Vector3.UnitY - Enemy().position;
        Assert.True(Vector3.Dot(Vector3.Normalize(toPlayer), Enemy().forward) > 0.9999f);
        Play("1");
        // One second at speed 2 should shorten the distance to the player by exactly 2.
        Assert.Equal(toPlayer.Length() - 2, Vector3.Distance(Vector3.UnitY, Enemy().position), 0.001f);
    }

    [Fact]
    public void ShootingAndRecoil() => PlayMatches(@"Ammo: 99/100 enemies=1 .* gun={X:-0\.\d+ .*\n.*\n.*Ammo: 98/100 enemies=0 .* clips=fire .*\n.* gun={X:0 Y:0 Z:0 W:1}",
        "0.0167 click", TurnToEnemy(), "0.0167 click", "1");

    [Fact]
    public void Reload() => PlayMatches(@"clips= .*\n(.*\n){100}.*Ammo: 0/100 .* clips= .*\n.*Ammo: 100/100 .* clips=reload .*\n.*Ammo: 100/100 .* clips= .*\n.*\n.*Ammo: 99/100",
        ["0.0167 R", .. Enumerable.Repeat("0.0167 click", 101), "0.0167 R", "0.0167 click", "1", "0.0167 click"]);

    [Fact]
    public void HealthAndDeath()
    {
        PlayMatches("hp=2 .*$", TurnToEnemy(), "0.5 Vertical=1", "0.0167");
        Assert.Matches(@"(pos=.*) nearest=.* alive=False deathScreen=True cursor=None,True .*\n.*\1 nearest", PlayUntil("hp=0") + "\n" + Play("8 Vertical=1 MouseX=1 MouseY=1 click"));
    }

    [Fact]
    public void DeathScreenButtons()
    {
        PlayUntil("hp=0");
        PlayMatches("hp=3 .* alive=True deathScreen=False", "0 Exit", "0.0167 GoToScene=0");
        Assert.True(Engine.quit);
    }
}
