/*
 * Moves the player body from axis input each frame, sets the running animation and left or right
 * facing, and while Fire1 is held tells chickens overlapping the bark collider to run from the
 * player's position. The timer counts seconds since enabling, and once bone pickups raise bones to
 * 5, scene 0 loads. Leaving scene 1 saves that timer as lastScore, and enabling in scene 0 folds
 * it into the saved high score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Character : MonoBehaviour
{
    Rigidbody2D rb;
    CircleCollider2D barkCol;
    public ContactFilter2D chickenTrigger;
    /// <summary>
    /// Length one, so OverlapCollider fills in at most one chicken per frame.
    /// </summary>
    Collider2D[] chickens = new Collider2D[1];
    Animator anim;
    public float speed = 5f;
    public int bones;
    private float timer;
    private float lastScore;
    private float highScore;

    // Start is called before the first frame update
    void Start()
    {

        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        barkCol = transform.Find("bark").GetComponent<CircleCollider2D>();
    }

    void Update()
    {
        timer += Time.deltaTime;
        if(bones == 5)
        {
            SceneManager.LoadScene(0);
        }
        float inputX = Input.GetAxis("Horizontal");
        float inputY = Input.GetAxis("Vertical");
        Vector2 movement = new Vector2(inputX, inputY);
        // With speed 5, full right input and a 0.02 second frame, the body moves 0.1 units.
        rb.MovePosition(rb.position + (movement * Time.deltaTime * speed));

        if(inputX != 0 || inputY != 0)
        {
            anim.SetBool("isRunning", true);
        }
        else
        {
            anim.SetBool("isRunning", false);
        }
        if(inputX < 0)
        {
            // Zero input keeps the last facing.
            transform.eulerAngles = new Vector3(0, 180f, 0);
        }
        else if(inputX > 0){
            transform.eulerAngles = new Vector3(0, 0f, 0);
        }
        if (Input.GetButton("Fire1"))
        {          
            int count = barkCol.OverlapCollider(chickenTrigger, chickens);
            for(int i = 0; i < count; i++)
            {
                chickens[i].gameObject.GetComponent<ChickenAI>().setDog(rb.position.x, rb.position.y);
            }
        }
    }
    private void OnDisable()
    {

        // Only a disable in scene 1 saves the time.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            PlayerPrefs.SetFloat("lastScore", timer);
        }
    }

    void OnEnable()
    {
        // Only in the menu scene: a smaller saved last time, or the first one, replaces the saved
        // high score, the fastest round, as textScr keeps it.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            lastScore = PlayerPrefs.GetFloat("lastScore");
            highScore = PlayerPrefs.GetFloat("highScore");
            if (lastScore < highScore || highScore == 0)
            {
                PlayerPrefs.SetFloat("highScore", lastScore);
                highScore = lastScore;
            }
        }
    }
}
