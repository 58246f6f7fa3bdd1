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
            // The fade is Sqr * 0.36 a second (17.64), taking 7 to 0 in about 0.4 s at any frame
            // rate, and it holds while time is stopped.
            gameObject.GetComponent<Light>().intensity -= Time.deltaTime * Sqr * 0.36f;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                // Destroys the whole object, not only the light, once intensity reaches zero or
                // below.
                Destroy(gameObject);
            }
        }
        
    }
}
