using UnityEngine;

/// <summary>
/// A collectible ship part that removes itself once the astronaut picks it up.
/// </summary>
public class Parts : MonoBehaviour
{
    private GameObject myGO;
    Rigidbody2D rigidBody;

    // Start is called before the first frame update
    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
    }
    public void collector()
    {
        // Destruction takes effect at the end of the frame, so the caller can still use the part's
        // transform this frame.
        Object.DestroyObject(gameObject); //When this function is called, destroy the gameObject ("Parts")
    }
}
