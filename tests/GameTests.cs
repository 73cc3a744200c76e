/*
 * Checks the example's scenes end to end by typing lines into Game.Run, then reading Game's static
 * fields, Engine.scene, Time.timeScale and what Engine.Find returns. Every test begins with
 * Game.Start, which rebuilds the world from the menu. Engine and Game are static, so the tests
 * share one world; xUnit runs the tests of one class one after another. The timings below count
 * frames of 0.02 s of scaled time, 50 to a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each job played from typed lines through the example's scenes.</summary>
public class GameTests
{
    static void EnterBattle()
    {
        Game.Run("OnLoadMapClick");
        for (int i = 0; i < 300 && Engine.scene != 3; i++) Engine.Step();
        // A scene built at the end of a Step gets OnEnable and Start only in the next Step, hence
        // this extra one.
        Engine.Step();
    }

    static void Begin()
    {
        Game.Start();
        Engine.Step();
    }

    static void ToBattle()
    {
        Begin();
        EnterBattle();
    }

    static string At(Component c) => c.transform.position.ToString();

    [Fact]
    public void StartFadesOutThenLoadsSceneOne()
    {
        Begin();
        Game.Run("OnStartClick");
        Assert.True(Game.fader.GetBool("FadeOut"));
        Assert.Equal(0, Engine.scene);
        Game.Run("6");
        Assert.Equal(1, Engine.scene);
    }

    [Fact]
    public void LoadingBarClimbsToOneThenTheBattleLoadsWithItsMusic()
    {
        Begin();
        Game.Run("OnLoadMapClick 10");
        Assert.Equal(2, Engine.scene);
        Assert.Equal("Battle", AudioManager.instance.audioSource.clip.name);
        float before = Game.loadingBar.value;
        Game.Run("");
        // The bar climbs by 0.01 each frame. After it reaches 1, the battle still comes only after
        // 8 more frames.
        Assert.Equal(before + 0.01f, Game.loadingBar.value, 4);
        Game.Run("87");
        Assert.Equal(1, Game.loadingBar.value);
        Assert.Equal(2, Engine.scene);
        Game.Run("8");
        Assert.Equal(3, Engine.scene);
    }

    [Fact]
    public void BackToMainRestartsTimeAndMenuMusicWithOneMusicSource()
    {
        ToBattle();
        Game.Run("Escape");
        Assert.Equal(0, Time.timeScale);
        Game.Run("backToMain 10");
        Assert.Equal(0, Engine.scene);
        Assert.Equal(1, Time.timeScale);
        // Single shows that the AudioManager of the rebuilt menu removed itself, while the one
        // kept from the first menu plays on.
        AudioSource music = Assert.Single(Engine.Find<AudioManager>()).audioSource;
        Assert.True(music.isPlaying);
        Assert.Equal("Menu", music.clip.name);
    }

    [Fact]
    public void ExitQuits()
    {
        Begin();
        Game.Run("OnExitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PlayersMoveByTheirOwnKeysAndFallingOffTheEdgeKills()
    {
        ToBattle();
        // At moveSpeed 5, ten frames of 0.02 s move each player 5 × 0.02 × 10 = 1 unit; W and
        // UpArrow both lower z by one.
        Game.Run("W UpArrow 10");
        Assert.Equal("(-3.00, 1.00, -1.00)", At(Game.playerOne));
        Assert.Equal("(3.00, 1.00, -1.00)", At(Game.playerTwo));
        Game.Run("D 60");
        Assert.True(Game.playerOne.transform.position.y < 0);
        Assert.Equal(0, Game.bars[0].value);
    }

    [Fact]
    public void RifleShotIsRateLimitedHurtsTheOtherPlayerAndExpires()
    {
        ToBattle();
        Game.Run("E");
        Game.Run("E");
        Game.Run("Keypad8");
        Assert.Single(Engine.Find<Bullet>());
        // One hit of damage 1 against maxHealth 5 drops the bar to 1 - 1/5 = 0.8.
        Game.Run("30");
        Assert.Equal(1, Game.bars[0].value);
        Assert.Equal(0.8f, Game.bars[1].value, 4);
        Assert.Empty(Engine.Find<Bullet>());
        Game.Run("UpArrow 10");
        Game.Run("E 45");
        Assert.Single(Engine.Find<Bullet>());
        // With player two stepped off the line, the bullet has flown 55 frames in all, past its
        // lastTime of 1 s (50 frames), and is gone.
        Game.Run("10");
        Assert.Empty(Engine.Find<Bullet>());
        Assert.Equal(0.8f, Game.bars[1].value, 4);
    }

    [Fact]
    public void SwitchingShowsTheSwordOrTheGunAndItsImage()
    {
        ToBattle();
        Game.Run("Q");
        Game.Run("Keypad9");
        Game.Run("Keypad9");
        Assert.Same(Game.playerOne.transform, Assert.Single(Engine.Find<Sword>()).transform.parent);
        // Find sees only active objects, so with player one on the sword its rifle is not found.
        Assert.Empty(Engine.Find<Rifle>());
        Assert.Equal("Sword", Game.weapons[0].sprite.name);
        Assert.Equal("Gun", Game.weapons[1].sprite.name);
    }

    [Fact]
    public void SwordHurtsAnotherPlayerItTouchesOnlyInItsWindow()
    {
        ToBattle();
        Game.Run("Q");
        // Neither swinging out of reach nor walking hurts. Only the swing that lands does, once,
        // and the 20 frames after it add nothing.
        Game.Run("E 10");
        Assert.Equal(1, Game.bars[0].value);
        Game.Run("A 45");
        Assert.Equal(1, Game.bars[1].value);
        Game.Run("E 5");
        float hit = Game.bars[1].value;
        Assert.True(hit < 1);
        Game.Run("20");
        Assert.Equal(hit, Game.bars[1].value);
    }

    [Fact]
    public void DeathScoresTheOtherPlayerOnceAndRespawnsThreeSecondsLater()
    {
        ToBattle();
        Game.Run("D 60");
        Animator animator = Game.playerOne.GetComponent<Animator>();
        Assert.True(animator.GetBool("Dead"));
        // After 100 more frames (2 s) player one is still dead. Another 60 frames (1.2 s) later,
        // it is back at its respawn point with full health.
        Game.Run("100");
        Assert.Equal(0, Game.bars[0].value);
        Assert.Equal(2 / 3f, Game.bars[3].value, 4);
        Assert.True(animator.GetBool("Dead"));
        Game.Run("60");
        Assert.False(animator.GetBool("Dead"));
        Assert.Equal("(-3.00, 1.00, 0.00)", At(Game.playerOne));
        Assert.Equal(1, Game.bars[0].value);
    }

    [Theory]
    [InlineData("D", "rabbit")]
    [InlineData("LeftArrow", "penguin")]
    public void ThirdKillShowsTheWinnersSpriteAndStopsTime(string fallKey, string winner)
    {
        ToBattle();
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Game.winMessage.activeSelf);
            // Each round is a 60-frame fall plus 160 frames for the respawn. Three falls by player
            // one show rabbit; three falls by player two show penguin.
            Game.Run(fallKey + " 60");
            Game.Run("160");
        }
        Assert.True(Game.winMessage.activeSelf);
        Assert.Equal(winner, Game.winImage.sprite.name);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void EscapePausesAndEscapeAgainResumes()
    {
        ToBattle();
        Game.Run("Escape");
        Assert.True(Game.pauseMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // With timeScale 0, deltaTime is 0.02 × 0 = 0 and FixedUpdate is not sent, so W moves
        // nothing.
        Game.Run("W 10");
        Assert.Equal("(-3.00, 1.00, 0.00)", At(Game.playerOne));
        Game.Run("Escape");
        Assert.False(Game.pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MonstersAppearAtSpawnPointsRestWalkAndHurtPlayersTheyTouch()
    {
        ToBattle();
        Game.Run("90");
        Assert.Empty(Engine.Find<Monster>());
        Game.Run("20");
        Assert.Equal(2, Engine.Find<Monster>().Count);
        Assert.All(Engine.Find<Monster>(), m => Assert.Contains(At(m), new[] { "(0.00, 1.00, 0.00)", "(0.00, 1.00, 2.00)" }));
        string[] before = Engine.Find<Monster>().Select(At).ToArray();
        Game.Run("60");
        Assert.NotEqual(before, Engine.Find<Monster>().Select(At).ToArray());
        Monster monster = Engine.Find<Monster>()[0];
        monster.transform.position = Game.playerOne.transform.position;
        // Touch must last: 15 frames on the player do no harm, but 25 do one hit of 0.2.
        Game.Run("15");
        Assert.Equal(1, Game.bars[0].value);
        Game.Run("10");
        Assert.Equal(0.8f, Game.bars[0].value, 4);
        Vector3 away = new Vector3(0, 1, -20);
        monster.transform.position = away;
        Game.Run("");
        monster.transform.position = Game.playerOne.transform.position;
        Game.Run("10");
        monster.transform.position = away;
        Game.Run("30");
        Assert.Equal(0.8f, Game.bars[0].value, 4);
    }

    [Fact]
    public void HealStopsAtMaxHealthAndPlayAnimationSetsATrigger()
    {
        ToBattle();
        Game.playerTwo.playerTakingDamage(1);
        Game.playerTwo.healPlayer(10);
        Game.playerTwo.playerTakingDamage(1);
        // Healing is capped: 5 - 1 = 4, healed to 5 rather than 14, then 4 again, so the bar shows
        // 0.8. Without the cap it would show 13/5 = 2.6.
        Assert.Equal(0.8f, Game.bars[1].value, 4);
        Game.playerTwo.playAnimation("Wave");
        Assert.True(Game.playerTwo.GetComponent<Animator>().GetBool("Wave"));
    }

    [Fact]
    public void BulletsPassEachOtherAndHitAMonsterInTheirWay()
    {
        ToBattle();
        Game.Run("E 12");
        Game.Run("Keypad8 30");
        Assert.Equal(0.8f, Game.bars[0].value, 4);
        Assert.Equal(0.8f, Game.bars[1].value, 4);
        Game.Run("70");
        Monster monster = Engine.Find<Monster>()[0];
        monster.transform.position = new Vector3(0, 1, 0);
        Game.Run("E 20");
        Assert.True(monster.GetComponent<Animator>().GetBool("Hurt"));
        Assert.Equal(0.8f, Game.bars[1].value, 4);
    }

    [Fact]
    public void MonsterDiesOnceAndFreesItsSlotOnlyAfterOneSecond()
    {
        ToBattle();
        Game.Run("300");
        Assert.Equal(2, Engine.Find<Monster>().Count);
        Monster monster = Engine.Find<Monster>()[0];
        monster.monsterHurt(2);
        monster.monsterHurt(2);
        Assert.True(monster.GetComponent<Animator>().GetBool("Dead"));
        // At 0.9 s after death the monster still counts; by 1.1 s it is gone, and within 300
        // frames the spawner fills back up to maxNum 2.
        Game.Run("45");
        Assert.Equal(2, Engine.Find<Monster>().Count);
        Game.Run("10");
        Assert.Single(Engine.Find<Monster>());
        Game.Run("300");
        Assert.Equal(2, Engine.Find<Monster>().Count);
    }

    [Fact]
    public void DefendingPlayerStopsBullets()
    {
        ToBattle();
        Game.Run("E 30");
        Assert.Equal(0.8f, Game.bars[1].value, 4);
        // Keypad7 puts player two on defence; the next bullet is removed without doing damage.
        Game.Run("Keypad7");
        Game.Run("E 30");
        Assert.Equal(0.8f, Game.bars[1].value, 4);
        Assert.Empty(Engine.Find<Bullet>());
    }

    [Fact]
    public void SecondBattleSpawnsMonstersAgain()
    {
        ToBattle();
        // Leaving and re-entering the battle must not stop spawning; the first 110 frames let
        // monsters appear in the first battle.
        Game.Run("110");
        Game.Run("Escape");
        Game.Run("backToMain 10");
        EnterBattle();
        Game.Run("300");
        Assert.Equal(2, Engine.Find<Monster>().Count);
    }
}
