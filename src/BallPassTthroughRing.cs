/*
 * Runs one round of a colour-matching ball game: while the stored life value is 1 the ball spins,
 * and 2D trigger callbacks decide whether it crossed a coloured ring. On entering a ring the
 * script records which side of the ring's centre the ball is on, and leaving on the other side
 * counts as a pass, which scores when the ring's tag colour matches the ball sprite's colour and
 * ends the round otherwise. Hitting a ring_group trigger adds a miss; the third miss either pauses
 * behind a reward-video offer or ends the round. Each ending path starts the wait coroutine, and
 * life, score, highscore, speed, chance and sound settings are shared through PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System.Net;
using System.Collections;
using System.Collections.Generic;
public class BallPassTthroughRing : MonoBehaviour
{

    /// <summary>
    /// Starts at 1, so the shown miss total is count - 1; after two ring_group hits count is 3 and
    /// the text reads "Miss: 02/03".
    /// </summary>
    public int count = 1;
    /// <summary>
    /// OnTriggerExit2D maps index 0 to red, 1 to green and 2 to blue, so the order of sprites
    /// assigned here must follow that.
    /// </summary>
    public Sprite[] ballSprites = new Sprite[3];
    GameObject destroy;
    GameObject destroyball;
    public int highscore;
    public GameObject ball;
    public GameObject mainring;
    Color newcolor;
    Color nextcolor, nextcolor1;
    Sprite newimage, nextimage, nextimage1;
    public Canvas gameplaycanvas;
    /// <summary>
    /// After a pass flagresetx is set to the ring's x plus 5, and Update sets flag back to true
    /// once this object's x reaches that value.
    /// </summary>
    float flagresetx,manage1;
    public Canvas button;
    public Button restart;
    public Text score;
    int life;
    float oldpos, newpos;
    public int scoretext;
    public Text miss;
    /// <summary>
    /// up and down hold the side of the ring's centre at entry; colorchange becomes true on exit
    /// only if the ball ended on the opposite side.
    /// </summary>
    bool up, down, colorchange = false;
    public AudioSource destroyballaudio;
    public AudioSource passring;
    public play p1;
    public Button pausebutton;
    bool flag=true;
    public Showadvertise s1;
    void Start()
    {
        // gameplaycanvas and button refer to the same canvas found by name, and all UI lookups
        // here use fixed child indexes (0 restart, 1 score, 4 pause, 5 miss text), so reordering
        // that canvas's children breaks them.
        gameplaycanvas = GameObject.Find("gameplaycanvas").GetComponent<Canvas>();
        destroyball = ball.transform.GetChild(0).gameObject;
        button = GameObject.Find("gameplaycanvas").GetComponent<Canvas>();
        restart = button.gameObject.transform.GetChild(0).GetComponent<Button>();
        score = button.gameObject.transform.GetChild(1).GetComponent<Text>();
        // The first child of the ball is the destroyed-ball visual, kept hidden until the round
        // ends.
        destroyball.SetActive(false);
        miss = gameplaycanvas.gameObject.transform.GetChild(5).GetComponent<Text>();
        pausebutton = gameplaycanvas.gameObject.transform.GetChild(4).GetComponent<Button>();

    }
    // Update is called once per frame
    void Update()
    {
        // Re-read every frame, so when any ending path writes 0 to life, rotation stops on the
        // next frame.
        life = PlayerPrefs.GetInt("life");
        if (life == 1)
        {
            // Turns -120 degrees per second about z, scaled by deltaTime so speed does not depend
            // on frame rate.
            ball.transform.Rotate(0, 0, -120 * Time.deltaTime);
        }
        if (transform.position.x>=flagresetx && life==1)
        {
            flag = true;
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // When the ball is exactly level with the centre neither branch runs and up/down keep
        // their previous values.
        if (ball.transform.position.y > other.bounds.center.y)
        {
            up = true;
            down = false;
        }
        else if (ball.transform.position.y < other.bounds.center.y)
        {
            up = false;
            down = true;
        }
        if (other.tag == "ring_group")
        {
            count++;
            miss.text = "Miss: 0" + (count - 1) + "/03";
            if (count >= 4)
            {

                // chance defaults to 1, so the first third miss with a loaded reward video shows
                // the offer; choosing yes writes 0, and later third misses go straight to the
                // ending branch.
                if (PlayerPrefs.GetInt("chance",1) == 1 &&s1.rewardBasedVideo.IsLoaded())
                {
                    gameplaycanvas.transform.GetChild(6).gameObject.SetActive(true);
                    // A time scale of 0 freezes physics and scaled time until one of the offer
                    // buttons resets it.
                    Time.timeScale = 0;
                }
                else
                {
                    miss.text = "Miss: 03/03";
                    print("destroy.........");
                    ball.GetComponent<SpriteRenderer>().enabled = false;
                    ball.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                    destroyball.SetActive(true);
                    if (PlayerPrefs.GetInt("sound", 1) == 1)
                    {
                        destroyballaudio.Play();
                    }
                    PlayerPrefs.SetInt("life", 0);
                    StartCoroutine(wait());
                }

            }
        }
    }
    public void yesbtnclickdown()
    {
       
        
    }
    public void yesbtnclickup()
    {
        // Clearing chance before showing the video keeps the offer from appearing again in later
        // rounds.
        PlayerPrefs.SetInt("chance", 0);
        s1.ShowRewardBasedVideo();
        p1.backgroundsound.Stop();
        gameplaycanvas.transform.GetChild(6).gameObject.SetActive(false);
    }
    public void nobtnclickdown()
    {
      
    }
    public void nobtnclickup()
    {
        // Restored first because WaitForSeconds in wait runs on scaled time and would never finish
        // at a time scale of 0.
        Time.timeScale = 1;
        gameplaycanvas.transform.GetChild(6).gameObject.SetActive(false);
        ball.GetComponent<SpriteRenderer>().enabled = false;
        ball.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        destroyball.SetActive(true);
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            destroyballaudio.Play();
        }
        PlayerPrefs.SetInt("life", 0);
        StartCoroutine(wait());
    }
    void OnTriggerExit2D(Collider2D other)
    {

        // ring_group triggers only count misses; the pass test runs only for other triggers.
        if (other.tag != "ring_group")
        {
            if (up)
            {
                // Example: the ball entered above the centre (up) and leaves below it, so it went
                // through the ring and the colour check follows.
                if (ball.transform.position.y < other.bounds.center.y)
                {
                    colorchange = true;
                }
                else
                {
                    colorchange = false;
                }
            }
            if (down)
            {
                if (ball.transform.position.y > other.bounds.center.y)
                {
                    colorchange = true;
                }
                else
                {
                    colorchange = false;
                }

            }
            if (colorchange)
            {
                colorchange = false;
                // ringcolor takes the colour from the ring's tag and ballcolor the colour of the
                // ball's current sprite. Both stay clear when nothing matches.
                Color ballcolor = Color.clear;
                Color ringcolor = Color.clear;

                if (other.tag == "blue_ring")
                {
                    ringcolor = Color.blue;
                }
                else if (other.tag == "red_ring")
                {
                    ringcolor = Color.red;
                }
                else if (other.tag == "green_ring")
                {
                    ringcolor = Color.green;
                }
                if (ball.GetComponent<SpriteRenderer>().sprite == ballSprites[0])
                {
                    ballcolor = Color.red;
                }
                else if (ball.GetComponent<SpriteRenderer>().sprite == ballSprites[1])
                {
                    ballcolor = Color.green;
                }
                else if (ball.GetComponent<SpriteRenderer>().sprite == ballSprites[2])
                {
                    ballcolor = Color.blue;
                }
                // Uses life as read in the last Update, so no pass or loss is handled once the
                // round has ended.
                if (life == 1)
                {
                    // A ring whose tag matches none of the three colours stays clear and is
                    // treated as a mismatch unless the sprite is also unmatched.
                    if (ringcolor == ballcolor)
                    {
                        newimage = ballSprites[Random.Range(0, ballSprites.Length)];
                        if (newimage == ballSprites[0])
                        {
                            newcolor = Color.red;
                        }
                        else if (newimage == ballSprites[1])
                        {
                            newcolor = Color.green;
                        }
                        else if (newimage == ballSprites[2])
                        {
                            newcolor = Color.blue;
                        }
                        // Re-rolls until the new sprite's colour differs from the ring just
                        // passed; with three sprites each try has a two-in-three chance of ending
                        // the loop.
                        while (newcolor == ringcolor)
                        {
                            newimage = ballSprites[Random.Range(0, ballSprites.Length)];
                            if (newimage == ballSprites[0])
                            {
                                newcolor = Color.red;
                            }
                            else if (newimage == ballSprites[1])
                            {
                                newcolor = Color.green;
                            }
                            else if (newimage == ballSprites[2])
                            {
                                newcolor = Color.blue;
                            }
                        }
                        // A successful pass lowers count by one, so an earlier miss is cancelled,
                        // but count never goes below 0.
                        if (count>0)
                        {
                            count--;
                        }

                        if (PlayerPrefs.GetInt("sound", 1) == 1)
                        {
                            passring.Play();
                        }
                        ball.GetComponent<SpriteRenderer>().sprite = newimage;
                        flagresetx =other.transform.position.x + 5;
                        flag = false;
                        scoretext = scoretext + 1;
                        // Pads single digits, so 7 shows as "Score : 07" and 12 as "Score : 12".
                        if (scoretext<10)
                        {
                            score.text = "Score : 0" + (scoretext);
                        }
                        else
                        {
                            score.text = "Score : " + (scoretext);
                        }
                        PlayerPrefs.SetInt("Score",scoretext);
                        // Raises the stored speed by 0.5 at scores 10, 20, 30 and 40 only, for at
                        // most 2.0 in total per round.
                        if (scoretext % 10 == 0 && scoretext < 50)
                        {
                            PlayerPrefs.SetFloat("speed", PlayerPrefs.GetFloat("speed") + 0.5f);
                        }

                    }
                    else
                    {
                        ball.GetComponent<SpriteRenderer>().enabled = false;
                        ball.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                        destroyball.SetActive(true);
                        if (PlayerPrefs.GetInt("sound", 1) == 1)
                        {
                            destroyballaudio.Play();
                        }
                        PlayerPrefs.SetInt("life", 0);
                        StartCoroutine(wait());
                    }
                }
            }

        }
    }
    /// <summary>
    /// Writes life as 0 again, hides pause, then after two seconds of scaled time shows the miss
    /// text, stores the score as highscore if it is higher, and removes this object.
    /// </summary>
    public IEnumerator wait()
    {
        
        PlayerPrefs.SetInt("life", 0);
        pausebutton.gameObject.SetActive(false);
        yield return new WaitForSeconds(2f);
        gameplaycanvas.gameObject.transform.GetChild(5).gameObject.SetActive(true);
        highscore = PlayerPrefs.GetInt("Highscore",0);
        if (scoretext > highscore)
        {
            PlayerPrefs.SetInt("Highscore", scoretext);
        }
        // Destroy takes effect after the current frame's update, so the restart button line below
        // still runs.
        Destroy(this.gameObject);
        restart.gameObject.SetActive(true);
    }
    /// <summary>
    /// Tries to open a web request to a fixed address and returns true if opening succeeds; any
    /// exception, such as no network, gives false.
    /// </summary>
    public bool HasConnection()
    {
        try
        {
            using (WebClient client = new WebClient())
            using (client.OpenRead("http://www.google.com"))
                return true;
        }
        catch
        {
            return false;
        }
    }
}
