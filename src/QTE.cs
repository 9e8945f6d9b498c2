using UnityEngine;

public class QTE : MonoBehaviour
{
    private const float QTE_FALL_SPEED = 400f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves down by 400 local units per second whatever the frame rate, so at 60 frames per
        // second each frame drops it by about 6.7 units.
        transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y - (QTE_FALL_SPEED * Time.deltaTime));
    }
}
