using UnityEngine;

public class ChickenAI : MonoBehaviour
{
    public float speed = 5f; // User defined speed to move towards the hay, Def 5
    public float speedEscape = 10f; //User defined speed to move away from player, Def 10
    public float escapeTime = 1f; // User defined time before moving back towards the hay
    private Transform t; // Refrence to chickens location
    private Transform hay; // Refrence to where chickens want to go
    private Rigidbody2D rb; // Refrence to the chickens Rigidbody2D
    private Vector2 vec; // Refrence to normal vector towards target (hay)
    private bool hearsBark; // True if chicken has heard a bark and is running away from the player
    private Vector2 escapeRoute; // Normal vector away from the players location by a random factor
    private float timeWhenLastBark = float.NegativeInfinity; // The time that the chicken last heard a bark
    private float timer;
    [SerializeField]
    //The bone object that is created when a chicken dies
    private GameObject chickenBone;
    // Start is called before the first frame update
    void Start()
    {
        t = GetComponent<Transform>();
        hay = GameObject.Find("hay").transform;
        rb = GetComponent<Rigidbody2D>();
        hearsBark = false;
    }
    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        //If the chicken has not heard a bark
        if (!hearsBark)
        {
            float xDist = hay.position.x - t.position.x;
            float yDist = hay.position.y - t.position.y;
            // A 0.03 dead zone on each axis stops the chicken once it reaches the hay, so the
            // near-zero distance is never normalised and the chicken does not jitter.
            if (System.Math.Abs(xDist) > 0.03 || System.Math.Abs(yDist) > 0.03)
            {
                vec = new Vector2(xDist, yDist).normalized;
                rb.MovePosition(rb.position + (vec * Time.deltaTime * speed));
            }

        }
        else //if the chicken has heard a bark
        {
            //It will be moving away from the player RIGHT NOW, this movement happens every frame like the movement above
            rb.MovePosition(rb.position + (escapeRoute * Time.deltaTime * speedEscape));

            //After the chicken runs away for escapeTime units of time it will stop running and start moving again
            //towards the hay bale
            if (timer - timeWhenLastBark > escapeTime)
            {
                hearsBark = false;
            }
        }
    }

    //This function is called by the player during his attack and only
    //affects chickens within range
    public void setDog(float x, float y)
    {
        //If the chicken has already heard a bark recently, dont bother doing anything
        if (hearsBark || timer - timeWhenLastBark < escapeTime + .1f)
        {
            return;
        }
        //A random numbe is generated to affect the inner nuance of the chicken run away
        //to avoid both the chicken and player vecors having the exact same x and y coords
        float angleChange = Random.Range(-3f, 3f);
        //Drawing a vector from the player to the chicken (with angle change)
        escapeRoute = new Vector2((t.position.x - x) + angleChange, (t.position.y - y) + angleChange).normalized;
        //Starting the running away phase
        hearsBark = true;
        timeWhenLastBark = timer;
    }

    //The function that is called when the chicken is killed by a flame; a chickenbone is placed in its place
    public void Die()
    {


        // The bone keeps its prefab rotation and takes only the chicken's position.
        Instantiate(chickenBone,transform.position, chickenBone.transform.rotation);

        Destroy(gameObject);
    }

}
