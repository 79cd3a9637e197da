/*
 * Kills each chicken that enters the trigger, which leaves a bone in its place, and on the first
 * kill by this flame spawns four more chickens at fixed points.
 */
using UnityEngine;

public class flame : MonoBehaviour
{
    BoxCollider2D col;
    private bool firstChicken = true;
    [SerializeField]
    private GameObject chickenObject;
    void Start()
    {
        col = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a collider that carries ChickenAI burns.
        ChickenAI chicken = collision.GetComponent<ChickenAI>();
        // Other colliders return here, so they neither burn nor spend the first-kill spawn.
        if (chicken == null) return;
        chicken.Die();
        if (firstChicken)
        {
            firstChicken = false;
            Instantiate(chickenObject, new Vector2(11, -9), transform.rotation);
            Instantiate(chickenObject, new Vector2(-9, -7), transform.rotation);
            Instantiate(chickenObject, new Vector2(6, 2), transform.rotation);
            Instantiate(chickenObject, new Vector2(4, -4), transform.rotation);
        }
    }


}
