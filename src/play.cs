using UnityEngine;

/// <summary>
/// Starts a run: marks it live and plays the background music while sound is on.
/// </summary>
public class play : MonoBehaviour
{
    public AudioSource backgroundsound;
    void Start()
    {
        PlayerPrefs.SetInt("life", 1);
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            backgroundsound.Play();
        }
    }
}
