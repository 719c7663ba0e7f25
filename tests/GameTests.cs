/*
 * Drives the game through Scene and checks what each player action leaves behind: texts, stored
 * values, time scale, music and which objects show. New resets the PlayerPrefs keys and the time
 * scale that an earlier test may have changed, then builds a fresh scene. MissThree gives three
 * misses in a row. The last test sets up a local listener that answers one HTTP request for the
 * game's connection check.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md, through the scene the example builds. The game keeps its state
/// in PlayerPrefs and statics, so each test starts from New and the tests run one at a time.
/// </summary>
public class GameTests
{
    static Scene New(int sound = 1)
    {
        PlayerPrefs.SetInt("sound", sound);
        PlayerPrefs.SetInt("chance", 1);
        PlayerPrefs.SetInt("Highscore", 0);
        PlayerPrefs.SetFloat("speed", 0);
        // A test that offers the chance leaves timeScale at 0, so it is put back before the next
        // build.
        Time.timeScale = 1;
        return Scene.Build();
    }

    static void MissThree(Scene s)
    {
        s.Enter();
        s.Enter();
        s.Enter();
    }

    [Fact]
    public void RunStartsWithMusicWhileSoundIsOn()
    {
        // Life is cleared first, so the check below shows that Start set it to 1.
        PlayerPrefs.SetInt("life", 0);
        Assert.True(New().music.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("life"));
        Assert.False(New(0).music.isPlaying);
    }

    [Fact]
    public void BallSpinsOnlyWhileTheRunIsLive()
    {
        Scene s = New();
        Engine.Frame(1);
        // One second of frames turns the ball by -120 degrees. After the wrong colour ends the
        // run, another second must leave it there.
        Assert.Equal(-120, s.ball.transform.eulerAngles.z, 3);
        s.Pass("green");
        Engine.Frame(1);
        Assert.Equal(-120, s.ball.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void PassOfTheBallsColourScores()
    {
        Scene s = New();
        s.Enter();
        // The ball starts with the first of ballSprites, red, so passing red scores; the Enter
        // before it is the one miss that count still shows.
        s.Pass("red");
        Assert.Equal("Score : 01", s.game.score.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Score"));
        Assert.NotEqual("red", s.Colour());
        Assert.Equal(1, s.game.count);
        // Setting scoretext to 9 lets one pass reach 10, where the test expects speed 0.5; at 50
        // it must still be 0.5.
        s.game.scoretext = 9;
        s.Pass(s.Colour());
        Assert.Equal("Score : 10", s.game.score.text);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("speed"));
        s.game.scoretext = 49;
        s.Pass(s.Colour());
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("speed"));
        // Left on the side it was entered: nothing changes.
        string colour = s.Colour();
        // The ball is still at y -1 from the last Pass, so this ring is entered and left below its
        // centre and is not a crossing.
        Collider2D ring = s.Ring(colour + "_ring");
        s.holder.SendMessage("OnTriggerEnter2D", ring);
        s.holder.SendMessage("OnTriggerExit2D", ring);
        Assert.Equal("Score : 50", s.game.score.text);
        Assert.Equal(colour, s.Colour());
    }

    [Fact]
    public void WrongColourEndsTheRunAndKeepsTheHighscore()
    {
        Scene s = New();
        // The first red scores and moves the colour off red, so the second red is a wrong colour.
        s.Pass("red");
        s.Pass("red");
        Assert.False(s.ball.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(RigidbodyType2D.Static, s.ball.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(s.Destroyed());
        Assert.Equal(0, PlayerPrefs.GetInt("life"));
        // Two seconds of frames let the delayed restart button show and the highscore be stored.
        Scene.Wait(2);
        Assert.True(s.Shown(0));
        Assert.Equal(1, PlayerPrefs.GetInt("Highscore"));
        // This scene is built without New, so the Highscore of 1 stays. The new run ends at once
        // on blue with a lower score, which must not replace it.
        s = Scene.Build();
        s.Pass("blue");
        Scene.Wait(2);
        Assert.Equal(1, PlayerPrefs.GetInt("Highscore"));
    }

    [Fact]
    public void ThirdMissOffersTheChanceOnlyOnce()
    {
        Scene s = New();
        MissThree(s);
        Assert.True(s.Shown(6));
        Assert.Equal(0, Time.timeScale);
        s = New();
        // Set after New, which puts chance back to 1. With no chance left, the third miss ends the
        // run instead.
        PlayerPrefs.SetInt("chance", 0);
        MissThree(s);
        Assert.Equal("Miss: 03/03", s.game.miss.text);
        Assert.True(s.Destroyed());
    }

    [Fact]
    public void ChanceTakenLetsTheRunGoOn()
    {
        Scene s = New();
        MissThree(s);
        s.holder.SendMessage("yesbtnclickup");
        Assert.Equal(0, PlayerPrefs.GetInt("chance"));
        Assert.False(s.Shown(6));
        Assert.False(s.music.isPlaying);
        Engine.Frame(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(s.music.isPlaying);
        Assert.Equal(3, s.game.count);
        // With the chance used, a good pass and then one more miss must neither end the run nor
        // bring the panel back.
        s.Pass(s.Colour());
        s.Enter();
        Assert.False(s.Destroyed());
        Assert.False(s.Shown(6));
    }

    [Fact]
    public void ChanceRefusedEndsTheRun()
    {
        Scene s = New();
        MissThree(s);
        s.holder.SendMessage("nobtnclickup");
        // Refusing restores normal time and ends the run at once.
        Assert.Equal(1, Time.timeScale);
        Assert.False(s.Shown(6));
        Assert.True(s.Destroyed());
    }

    [Fact]
    public void HasConnectionOnlyWhenAnswered()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint to build
        // the proxy address.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        // Accepts one connection only, reads the request and replies with an empty 200, so only
        // the first check can be answered.
        Task.Run(() =>
        {
            using (Socket client = listener.AcceptSocket())
            {
                client.Receive(new byte[4096]);
                client.Send(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\n\r\n"));
            }
        });
        Scene s = New();
        Assert.True(s.game.HasConnection());
        // With the listener stopped, the connection to the proxy is refused, and the test expects
        // that to read as no connection.
        listener.Stop();
        Assert.False(s.game.HasConnection());
    }
}
