using UnityEngine;

public class lightScript : MonoBehaviour
{

    bool Impact;
    public float Sqr;
    // Use this for initialization
    void Start ()
    {
        Impact = true;
        gameObject.GetComponent<Light>().intensity = 7;
        // Square of the intensity with its sign kept; with intensity 7 this is 49.
        Sqr = gameObject.GetComponent<Light>().intensity * gameObject.GetComponent<Light>().intensity * (gameObject.GetComponent<Light>().intensity<0?-1:1);
    }

    // Update is called once per frame
    void Update () {
        if (Impact)
        {
            // The step is Sqr * 0.0001 / deltaTime, so it grows as frames get shorter: at 60 fps
            // it is 0.0049 / 0.0167 ≈ 0.29, fading 7 to 0 in about 24 frames.
            gameObject.GetComponent<Light>().intensity -= 1 / Time.deltaTime * Sqr * 0.0001f;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                // Destroys the whole object, not only the light, once intensity reaches zero or
                // below.
                Destroy(gameObject);
            }
        }
        
    }
}
