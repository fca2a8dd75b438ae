/*
 * Switches rain on and off at random intervals of 80 to 150 seconds and, once the state is set,
 * turns mud overlays on or off one at a time. RainOrSnow is static so other code can read the
 * current weather. ShowMud and HideMud reschedule themselves through Invoke until every overlay is
 * on or every one is off, and each weather change cancels any pending mud step first.
 */
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
    [Header("Weather Effects")]
    public ParticleSystem rainObj;

    [Header("Mud Overlay")]
    public GameObject[] mudOverlayObjects;

    public static bool RainOrSnow = false;
    private bool isRaining = false;

    [SerializeField]
    private float currentTimerCheck = 100;
         
    void Start()
    {
        // Random.Range with int arguments gives 80 to 149 whole seconds; Update resets the timer
        // with the same range.
        currentTimerCheck = Random.Range(80, 150);
        ChangeWeather(); //call this to start the loop
    }

    // Update is called once per frame
    void Update()
    {
        currentTimerCheck -= Time.deltaTime;

        if (currentTimerCheck <= 0)
        {
            ChangeWeather();
            currentTimerCheck = Random.Range(80, 150);
        }
    }

    private void ChangeWeather()
    {
        if (!isRaining)
        {
            float sc = Random.value;
            // When dry, rain starts with a 20% chance per check.
            if (sc < 0.2f)
            {
                RainOrSnow = true;
            }
            else
            {
                RainOrSnow = false;
              
            }
        }
        else
        {
            //60 % chance to rain, 40% chance to stop raining
            RainOrSnow = Random.value > 0.4f;
        }
        // Cancels a mud sequence left over from the previous state, so showing and hiding never
        // interleave.
        CancelInvoke();

        if (RainOrSnow)
        {
            rainObj.gameObject.SetActive(true);
            isRaining = true;
            Invoke("ShowMud", Random.Range(2,4.5f));
        }
        else
        {
            rainObj.gameObject.SetActive(false);
            isRaining = false;
            Invoke("HideMud", Random.Range(2, 4.5f));
        }
    }

    private void ShowMud()
    {
        // A float range, so the next overlay appears 2 to 4.5 seconds later.
        float showMud = Random.Range(2, 4.5f);

        bool hasAllMud = true;
        for (int i = 0; i < mudOverlayObjects.Length; i++)
        {
            if (!mudOverlayObjects[i].activeSelf)
            {
                hasAllMud = false;
                break;
            }
        }

        if (!hasAllMud)
        {
            // Picks any index; if that overlay is already on, it retries at once through a
            // zero-delay Invoke until an off one is hit.
            int randomMud = Random.Range(0, mudOverlayObjects.Length);
            if (!mudOverlayObjects[randomMud].activeSelf)
            {
                mudOverlayObjects[randomMud].SetActive(true);
                Invoke("ShowMud", showMud);
            }
            else
            {
                Invoke("ShowMud", 0);
            }
        }
        else
        {
            CancelInvoke();
        }       
    }

    private void HideMud()
    {
        float hideMud = Random.Range(2, 4.5f);

        bool hasNoMud = true;
        for (int i = 0; i < mudOverlayObjects.Length; i++)
        {
            if (mudOverlayObjects[i].activeSelf)
            {
                hasNoMud = false;
                break;
            }
        }

        if (!hasNoMud)
        {
            int randomMudOff = Random.Range(0, mudOverlayObjects.Length);
            if (mudOverlayObjects[randomMudOff].activeSelf)
            {
                mudOverlayObjects[randomMudOff].SetActive(false);
                Invoke("HideMud", hideMud);
            }
            else
            {
                Invoke("HideMud", 0);
            }
        }
        else
        {
            CancelInvoke();
        }
    }
}
