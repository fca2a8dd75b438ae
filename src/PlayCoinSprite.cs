using UnityEngine;

public class PlayCoinSprite : MonoBehaviour
{
    public SpriteRenderer spriteRender;

    /// <summary>
    /// Cycle: fade in over 1 second, then fade out over 1 second, then deactivate. Fade state is
    /// only set in Start, so reactivating the object does not replay the fade.
    /// </summary>
    bool fadeIn;

    bool fadeOut;

    Color sprColor;

    Camera cam;
    

    // Start is called before the first frame update
    void Start()
    {
        sprColor = Color.white;
        sprColor.a = 0;

        cam = Camera.main;

        fadeIn = true;
    }

    //i am using alpha values - not the entire object, hence the time 
    void Update()
    {
        // Turns the sprite toward the camera each frame so it stays visible.
        transform.LookAt(cam.transform.position);

        if (fadeIn)
        {
            sprColor.a += Time.deltaTime;

            // Alpha can go slightly over 1 or under 0 by one frame's delta. The colour clamps it
            // on display.
            if (sprColor.a >= 1f)
            {
                fadeOut = true;
                fadeIn = false;
            }

           
        }
        else if (fadeOut)
        {
            sprColor.a -= Time.deltaTime;

            if (sprColor.a <= 0)
            {
                gameObject.SetActive(false);
                fadeOut = false;
            }
        }

        spriteRender.color = sprColor;
    }
}
