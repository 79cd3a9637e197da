using UnityEngine;

public class bone : MonoBehaviour
{
    BoxCollider2D bc;
    // Start is called before the first frame update
    void Start()
    {
        bc = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Only a collider tagged "Player" counts; the Character lookup runs for every collider, but it
    /// is used only after the tag check passes.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Character character = collision.GetComponent<Character>();
        if(collision.tag == "Player")
        {
            Destroy(gameObject);
            character.bones=character.bones+1;
        }
        
    }
}
