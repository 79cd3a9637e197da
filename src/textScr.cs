using UnityEngine;
using UnityEngine.UI;

public class textScr : MonoBehaviour
{
    public Text t;
    private float high;
    private float last;
    // Start is called before the first frame update
    void Start()
    {
        t.text = high.ToString() + "\n\n" + last.ToString();
    }

    void OnEnable()
    {
        high = PlayerPrefs.GetFloat("highScore");
        last = PlayerPrefs.GetFloat("lastScore");
        // Here a smaller last time, or the first one (an unsaved key reads as zero), wins, so the
        // stored high score is the fastest round.
        if(last < high || high == 0)
        {
            high = last;
            PlayerPrefs.SetFloat("highScore", last);
        }
    }
}
