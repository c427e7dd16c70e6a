/*
 * Checks the round's systems in scene 1, namely the timer, the bully spawner, patrolling and
 * chasing bullies, the teacher, the camera and the sneeze cooldown, by running time and reading
 * agent destinations, animator states, audio clips and UI text. Patrol bullies appear only after
 * the spawner activates them, so Patrols() counts how many exist at each step. Timings in the
 * asserts bracket each interval from both sides, e.g. 0.9 s before and 0.2 s after.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>
    /// Returns every Patrol present, so the count rises as the spawner activates copies and falls
    /// when one is destroyed.
    /// </summary>
    static Patrol[] Patrols() => UnityEngine.Object.FindObjectsOfType<Patrol>();

    [Fact]
    public void J7_TimerCountsDownFromSixtyAndEndsTheRoundAsTheWheelEmpties()
    {
        Engine.Load(1);
        Game.Run(0f);
        Timer timer = Find<Timer>();
        Assert.Equal("60", timer.timerText.text);
        Game.Run(30f);
        Assert.Equal("30", timer.timerText.text);
        // Thirty of sixty seconds left gives a wheel fill of 0.5, i.e. remaining time over 60.
        Assert.Equal(0.5f, timer.timerWheel.fillAmount, 2);
        Game.Run(29.9f);
        // With 0.1 s left the text still reads "1" and the round is still running.
        Assert.Equal("1", timer.timerText.text);
        Assert.Equal(1, Engine.SceneIndex);
        Game.Run(0.1f);
        Assert.Equal(2, Engine.SceneIndex);
        // A round that ends on time leaves lost false, so the end screen shows the won text.
        Assert.False(HealthUI.lost);
    }

    [Fact]
    public void J8_SpawnerActivatesOneBullyCopyEveryThreeToFourSeconds()
    {
        Engine.Load(1);
        // None by 2.9 s, one by 4.1 s and two by 8.2 s, matching a spawn every three to four
        // seconds.
        Game.Run(2.9f);
        Assert.Empty(Patrols());
        Game.Run(1.2f);
        Assert.True(Assert.Single(Patrols()).CompareTag("Bully"));
        Game.Run(4.1f);
        Assert.Equal(2, Patrols().Length);
    }

    [Fact]
    public void J9_PatrolBullyWalksPunchesThePlayerAndASneezeDestroysIt()
    {
        Engine.Load(1);
        Game.Run(4.1f);
        Patrol patrol = Find<Patrol>();
        Vector3 start = patrol.transform.position;
        Game.Run(0.5f);
        Assert.NotEqual(start, patrol.transform.position);
        // The agent's destination is always one of the patrol points.
        Assert.Contains(patrol.GetComponent<NavMeshAgent>().destination, patrol.points.Select(p => p.position));

        Transform player = Find<Player>().transform;
        // Standing on the bully makes it punch and play the punch clip.
        player.position = patrol.transform.position;
        Game.Run(0f);
        Assert.Equal("punch", patrol.GetComponent<Animator>().lastPlayed);
        Assert.Same(patrol.bullyPunchSound, patrol.GetComponent<AudioSource>().clip);
        player.position = Vector3.zero;
        // Once the player has been away for 1.1 s the bully runs again.
        Game.Run(1.1f);
        Assert.Equal("cycle_run", patrol.GetComponent<Animator>().lastPlayed);

        // A Sneeze trigger on the bully scores one, plays the reaction clip and removes the
        // patrol.
        Body("Sneeze", patrol.transform.position, true);
        Game.Run(0f);
        Assert.Equal(1, Player._score);
        Assert.Same(patrol.bullyReactionSound, patrol.GetComponent<AudioSource>().clip);
        Assert.DoesNotContain(patrol, Patrols());
    }

    [Fact]
    public void J9_PatrolNeverHeadsForThePointItHasJustReached()
    {
        Engine.Load(1);
        Game.Run(4.1f);
        NavMeshAgent agent = Find<Patrol>().GetComponent<NavMeshAgent>();
        // If the patrol picked the point it had just reached, remaining distance would drop near
        // zero; 750 frames check that it never goes below 0.5.
        for (int frame = 0; frame < 750; frame++)
        {
            Game.Run(0f);
            Assert.True(agent.remainingDistance >= 0.5f);
        }
    }

    [Fact]
    public void J10_ChaserWaitsAtATargetChasesTheSeenPlayerAndResumesItsPatrol()
    {
        Engine.Load(1);
        Bully bully = Find<Bully>();
        NavMeshAgent agent = bully.GetComponent<NavMeshAgent>();
        // At 1.9 s the chaser still waits for its first target; by 2.1 s it has moved on to
        // another one.
        Game.Run(1.9f);
        Assert.Equal(bully.bullyTargets[0].position, agent.destination);
        Game.Run(0.2f);
        Vector3 patrolTarget = agent.destination;
        Assert.NotEqual(bully.bullyTargets[0].position, patrolTarget);

        Transform player = Find<Player>().transform;
        // Two units away on x is within sight: after 0.04 s the destination is the player's
        // position.
        player.position = bully.transform.position + new Vector3(2f, 0f, 0f);
        Game.Run(0.04f);
        Vector3 seen = player.position;
        Assert.Equal(seen, agent.destination);

        // A wall between them: the bully keeps heading for where it last saw the player.
        Body("Wall", bully.transform.position + new Vector3(0f, 0f, 1.5f));
        player.position = bully.transform.position + new Vector3(0f, 0f, 3f);
        Game.Run(0.04f);
        Assert.Equal(seen, agent.destination);

        player.position = Vector3.zero;
        // Once the player is gone the chaser returns to the patrol target it had before the chase.
        Game.Run(0f);
        Assert.Equal(patrolTarget, agent.destination);
    }

    [Fact]
    public void J10_ChaserWaitsAgainAtEachLaterTarget()
    {
        Engine.Load(1);
        Bully bully = Find<Bully>();
        // A one-second wait; the loop runs until the bully arrives or changes destination, capped
        // at 300 frames.
        bully.bullyWaitTime = 1f;
        NavMeshAgent agent = bully.GetComponent<NavMeshAgent>();
        Game.Run(1.1f);
        Vector3 target = agent.destination;
        for (int frame = 0; frame < 300 && agent.remainingDistance > 0f && agent.destination == target; frame++)
            Game.Run(0f);
        Game.Run(0.9f);
        Assert.Equal(target, agent.destination);
        Game.Run(0.2f);
        Assert.NotEqual(target, agent.destination);
    }

    [Fact]
    public void J11_TeacherTurnsAtBothEndsAndSeesThePlayerInItsTrigger()
    {
        Engine.Load(1);
        Teacher teacher = Find<Teacher>();
        // At 3.6 s the teacher looks right facing yaw 180; by 9.2 s it looks left facing yaw 0
        // with x between 1.5 and 2.01.
        Game.Run(3.6f);
        Assert.Equal("cycle_walk_looking_RIGHT", teacher.GetComponent<Animator>().lastPlayed);
        Assert.Equal(180f, teacher.transform.eulerAngles.y, 3);
        Game.Run(5.6f);
        Assert.Equal("cycle_walk_looking_LEFT", teacher.GetComponent<Animator>().lastPlayed);
        Assert.Equal(0f, teacher.transform.eulerAngles.y, 3);
        Assert.InRange(teacher.transform.position.x, 1.5f, 2.01f);

        StringWriter log = new StringWriter();
        // The base class sends errors to a null writer; this captures them so the teacher's log
        // line can be read.
        System.Console.SetError(log);
        Find<Player>().transform.position = teacher.transform.position + new Vector3(0f, 0f, 2f);
        Game.Run(0.04f);
        Assert.Contains("Teacher Looking at Player", log.ToString());
    }

    [Fact]
    public void J12_CameraKeepsItsOffsetFromTheMovingPlayerAndPlaysEveryTenSeconds()
    {
        Engine.Load(1);
        Transform camera = Find<CameraController>().transform, player = Find<Player>().transform;
        Vector3 offset = camera.position - player.position;
        Game.Hold(KeyCode.UpArrow, 1f);
        Assert.Equal(4f, player.position.z, 3);
        // One second of Up gives z = 4 and the camera's offset stays within 0.001.
        Assert.True(Vector3.Distance(offset, camera.position - player.position) < 0.001f);
        AudioSource audio = camera.GetComponent<AudioSource>();
        Game.Run(8.9f);
        Assert.Equal(0, audio.timesPlayed);
        // 9.9 s in there is no sound yet; 10.1 s in it has played once.
        Game.Run(0.2f);
        Assert.Equal(1, audio.timesPlayed);
    }

    [Fact]
    public void J16_CooldownEmptiesOnAPressRefillsOverWaitTimeAndIgnoresPressesMeanwhile()
    {
        Engine.Load(1);
        Game.Run(0f);
        SneezeCooldown cooldown = Find<SneezeCooldown>();
        Assert.Equal("Sneeze Ready", cooldown.status.text);
        // A press empties the fill to nearly zero and shows "Wait!".
        Game.Hold(KeyCode.Space, 0f);
        Assert.Equal("Wait!", cooldown.status.text);
        Assert.InRange(cooldown.cooldown.fillAmount, 0f, 0.02f);
        Game.Run(1f);
        float fill = cooldown.cooldown.fillAmount;
        // A press while waiting does not empty it again: the fill keeps rising.
        Game.Hold(KeyCode.Space, 0f);
        Assert.True(cooldown.cooldown.fillAmount > fill);
        // 3.1 s after the first press it is ready again with a full fill.
        Game.Run(2.1f);
        Assert.Equal("Sneeze Ready", cooldown.status.text);
        Assert.Equal(1f, cooldown.cooldown.fillAmount);
    }
}
