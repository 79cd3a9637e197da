using UnityEngine;
using UnityEngine.SceneManagement;

public class loadIndoors : MonoBehaviour
{
    BoxCollider2D door;
    // Start is called before the first frame update
    void Start()
    {
        door = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Any collider that enters the door trigger loads scene 1, the indoor round.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        SceneManager.LoadScene(1);
    }
}
