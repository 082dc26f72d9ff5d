/*
 * Runs one round of a needle mini-game. Start shows the timer and voodoo canvases, enables a
 * random set of zone generators and clears the hit record. vooduCircul writes a 1 into
 * arrayOfVoodoo for each circle pierced, and vooduIgla spends the shared static needle count.
 * Update drains the clock and declares a win once the first countOfVoodoo slots are all 1, or a
 * loss when time or needles run out. Either way it reports to Controller, hides both canvases and
 * sets destroyObj so that other objects remove themselves.
 */
using UnityEngine;

public class HeadVoodoo : MonoBehaviour
{
    public int[] arrayOfVoodoo = new int[6];
    public int countOfVoodoo;
    /// <summary>
    /// Static so that the needle and canvas scripts can read and spend it; Start resets every
    /// static here because statics outlive this object.
    /// </summary>
    public static int countOfIgls = 7;
    public bool compliteVoodo;
    public GameObject[] zoneGen;
    public float Timer;
    public static bool destroyObj = false;
    public static bool timeOn = true;
    public static float TimerDown;
    public GameObject timerObject;
    public GameObject canvasVoodoo;
    private bool lost;
    private bool allTargetsHit;

    // Start is called before the first frame update
    void Start()
    {
        destroyObj = false;
        timeOn = true;
        countOfIgls = 7;
        timerObject = GameObject.Find("CanvasChiromancy");
        canvasVoodoo = GameObject.Find("CanvasVoodoo");
        canvasVoodoo.GetComponent<Canvas>().enabled = true;
        TimerDown = Timer;
        timerObject.GetComponent<Canvas>().enabled = true;
        // Integer Random.Range excludes the top value, so 2 to 5 zones are used. The loop retries
        // random indices until it finds a generator that is not yet enabled, and enabling one runs
        // its Start, which spawns a circle.
        countOfVoodoo = Random.Range(2, 6);
        for(int j = 1; j <= countOfVoodoo; j++)
        {
            bool searching = true;
            while (searching)
            {
                int i = Random.Range(0, 6);
                if (zoneGen[i].GetComponent<VooduGeneration>().enabled == false)
                {
                    zoneGen[i].GetComponent<VooduGeneration>().enabled = true;
                    searching = false;
                }
            }
        }
        for(int i=0; i<6; i++)
        {
            arrayOfVoodoo[i] = 0;
        }
    }

    private void win()
    {
        GameObject.Find("GameController").GetComponent<Controller>().Win();
        timerObject.GetComponent<Canvas>().enabled = false;
        canvasVoodoo.GetComponent<Canvas>().enabled = false;
        destroyObj = true;
        Destroy(gameObject);
    }
    private void lose()
    {
        GameObject.Find("GameController").GetComponent<Controller>().Lose();
        timerObject.GetComponent<Canvas>().enabled = false;
        canvasVoodoo.GetComponent<Canvas>().enabled = false;
        destroyObj = true;
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if ((compliteVoodo == false) && (timeOn) && lost == false)
        {
            if (TimerDown > 0)
            {
                TimerDown -= Time.deltaTime;
                // Example: with Timer 10 and TimerDown 2.5, the top fill is 0.25 and the bottom
                // fill is 0.75.
                GameObject.Find("ChiromancyClockTop").GetComponent<UnityEngine.UI.Image>().fillAmount = TimerDown / Timer;
                GameObject.Find("ChiromancyClockBot").GetComponent<UnityEngine.UI.Image>().fillAmount = 1 - TimerDown / Timer;
            }
            if (TimerDown < 0)
            {
                TimerDown = 0;
            }

            if (TimerDown == 0)
            {
                timeOn = false;
            }

            for (int i=0; i<countOfVoodoo; i++)
            {
                if (arrayOfVoodoo[i] == 0)
                {
                    allTargetsHit = false;
                    break;
                }
            }
            // allTargetsHit stays true only if the loop above found no zero; it is set back to
            // true after each failed check so that the next frame tests afresh.
            if (allTargetsHit)
            {
                Debug.Log("Win");
                compliteVoodo = true;
                win();
            } else
            {
                allTargetsHit = true;
            }

            //проигрыш 
            if (((timeOn == false) || (countOfIgls <= 0)) && (compliteVoodo == false))
            {
                Debug.Log("Lose");
                lost = true;
                lose();
            }
        }
    }
}
