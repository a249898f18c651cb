/*
 * Moves a background sprite by a fraction of the camera's x position, and shifts its anchor by one
 * sprite width whenever the camera passes it, so the layer keeps repeating. With parralaxEffect at
 * 0.3 and the camera at x 100, the sprite sits 30 units past its anchor.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{

    private float length, startPosition;
    GameObject camera;

    //parallax strenght adjustment
    [SerializeField]
    private float parralaxEffect;

    void Start()
    {
        camera = GameObject.Find("Virtual Camera");
        startPosition = transform.position.x;
        length = gameObject.GetComponent<SpriteRenderer>().bounds.size.x;
    }

    //movement based on distance, 1 is camera following, 0 is static
    void Update()
    {
        float tempDistance = camera.transform.position.x * (1 - parralaxEffect);
        float distance = camera.transform.position.x * parralaxEffect;

        transform.position = new Vector3(startPosition + distance, transform.position.y,transform.position.z);

        // tempDistance is the camera's movement that the layer has not followed; once it passes
        // one sprite width beyond the anchor, the anchor jumps one width forward, or back in the
        // other direction.
        if(tempDistance > startPosition + length)
        {
            startPosition = startPosition + length;
        }
        else if(tempDistance < startPosition - length)
        {
            startPosition = startPosition - length;
        }
    }
}
