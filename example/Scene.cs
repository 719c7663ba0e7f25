using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: builds the objects the scene would hold, sends Start, then plays a run from
/// lines typed one event a line.
/// </summary>
public class Scene
{
    public GameObject holder, ball, canvas;
    public BallPassTthroughRing game;
    public AudioSource music;
    /// <summary>
    /// Listed in the same order as ballSprites, so a sprite's index in that array names its colour.
    /// </summary>
    static readonly string[] colours = { "red", "green", "blue" };

    public static Scene Build()
    {
        Engine.Load();
        Scene s = new Scene();
        s.canvas = new GameObject("gameplaycanvas");
        s.canvas.AddComponent<Canvas>();
        // Canvas children are made in a fixed order because Shown reads them by index: child 0 is
        // the restart button, hidden at first, and child 6 is the panel, also hidden.
        Child<Button>(s.canvas).gameObject.SetActive(false);
        Child<Text>(s.canvas).text = "Score : 00";
        Child<Transform>(s.canvas);
        Child<Transform>(s.canvas);
        Child<Button>(s.canvas);
        Child<Text>(s.canvas).text = "Miss: 00/03";
        Child<Transform>(s.canvas).gameObject.SetActive(false);
        s.ball = new GameObject("ball");
        s.ball.AddComponent<Rigidbody2D>();
        // Destroyed reads this child by index 0, so it must stay the ball's first child.
        Child<Transform>(s.ball);
        s.holder = new GameObject("game");
        s.game = s.holder.AddComponent<BallPassTthroughRing>();
        play p1 = s.holder.AddComponent<play>();
        Showadvertise s1 = s.holder.AddComponent<Showadvertise>();
        s.music = p1.backgroundsound = s.holder.AddComponent<AudioSource>();
        s.game.destroyballaudio = s.holder.AddComponent<AudioSource>();
        s.game.passring = s.holder.AddComponent<AudioSource>();
        s.game.ball = s.ball;
        s.game.ballSprites = new[] { new Sprite(), new Sprite(), new Sprite() };
        s.ball.AddComponent<SpriteRenderer>().sprite = s.game.ballSprites[0];
        s.game.p1 = s1.p1 = p1;
        s.game.s1 = s1;
        s1.b1 = s.game;
        // Every reference is set before Start is sent. SendMessage calls Start on the holder's
        // components in the order they were added, so here play marks the run live and
        // Showadvertise loads its ad.
        s.holder.SendMessage("Start");
        // Unity's first frame follows Start.
        Engine.Frame(0);
        return s;
    }

    static T Child<T>(GameObject parent) where T : Component, new()
    {
        // Transform is found rather than added, since every GameObject already gets one in its
        // constructor; any other type is added new.
        GameObject o = new GameObject("");
        o.transform.SetParent(parent.transform);
        return o.GetComponent<T>() ?? o.AddComponent<T>();
    }

    public Collider2D Ring(string tag)
    {
        // Each call makes a fresh object whose name and tag are both the given text, such as
        // "red_ring", at position 0.
        return new GameObject(tag) { tag = tag }.AddComponent<Collider2D>();
    }

    public void Enter()
    {
        // The tests count a trigger from a ring_group object as a miss.
        holder.SendMessage("OnTriggerEnter2D", Ring("ring_group"));
    }

    /// <summary>
    /// Crosses a ring from above: the ball enters above its centre and leaves below it.
    /// </summary>
    public void Pass(string colour)
    {
        Collider2D ring = Ring(colour + "_ring");
        // The ring is never moved, so its centre is at y 0; y 1 puts the ball above it on entry
        // and y -1 puts it below on exit.
        ball.transform.position.y = 1;
        holder.SendMessage("OnTriggerEnter2D", ring);
        ball.transform.position.y = -1;
        holder.SendMessage("OnTriggerExit2D", ring);
    }

    public static void Wait(float seconds)
    {
        // Runs seconds × 10 frames of 0.1 s each, rounded: wait 2 gives 20 frames, while wait 0.04
        // or any negative value gives none.
        for (int i = 0; i < Math.Round(seconds * 10); i++)
        {
            Engine.Frame(0.1f);
        }
    }

    public string Colour()
    {
        // IndexOf finds the renderer's current sprite in ballSprites, and that index picks the
        // matching colour name.
        return colours[Array.IndexOf(game.ballSprites, ball.GetComponent<SpriteRenderer>().sprite)];
    }

    public string State()
    {
        return game.score.text + " | " + game.miss.text + " | ball " + Colour() + " | spin " + ball.transform.eulerAngles.z
            + " | life " + PlayerPrefs.GetInt("life") + " | Highscore " + PlayerPrefs.GetInt("Highscore")
            + " | destroyed " + Destroyed() + " | restart " + Shown(0) + " | panel " + Shown(6) + " | music " + music.isPlaying;
    }

    /// <summary>
    /// Whether the ball's destroy effect shows, as it does once the ball is destroyed.
    /// </summary>
    public bool Destroyed()
    {
        return ball.transform.GetChild(0).gameObject.activeSelf;
    }

    public bool Shown(int child)
    {
        return canvas.transform.GetChild(child).gameObject.activeSelf;
    }

    public static void Main()
    {
        Scene s = Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The key joins the first word with the word count. So "pass red" becomes pass2, a
            // bare "pass" becomes pass1 and falls to the help text, and a blank line gives the
            // empty key.
            switch (w.Length == 0 ? "" : w[0] + w.Length)
            {
                case "enter1": s.Enter(); break;
                case "pass2": s.Pass(w[1]); break;
                case "yes1": s.holder.SendMessage("yesbtnclickup"); break;
                case "no1": s.holder.SendMessage("nobtnclickup"); break;
                // A seconds value that float.TryParse rejects fails the guard and falls to the
                // default case.
                case "wait2" when float.TryParse(w[1], out float seconds): Wait(seconds); break;
                // continue skips the state line, so only accepted commands print one.
                default: Console.WriteLine("commands: enter | pass red/green/blue | yes | no | wait SECONDS"); continue;
            }
            Console.WriteLine(s.State());
        }
    }
}
