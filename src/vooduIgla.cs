/*
 * Moves the needle toward the mouse cursor each frame. On a click while needles remain, it spends
 * one needle, plays a sound and leaves a needle copy where the push point lies over the doll.
 */
using UnityEngine;

public class vooduIgla : MonoBehaviour
{
    private Vector3 heading;
    private float Timer;
    private float TimerDown;
    public bool mouseDown;
    public bool mouseOnCircul;
    public GameObject iglaObject;
    private Vector3 positionOfIgl;

    // Start is called before the first frame update
    void Start()
    {
        chengePos();
        Timer = 1.0f;
        TimerDown = Timer;
    }

    private void chengePos()
    {
        positionOfIgl = gameObject.transform.position;
        // Shifts the push point 0.25 left and 0.65 below the needle's position; it is recomputed
        // just before each push so that it follows the current position.
        positionOfIgl.x = positionOfIgl.x - 0.25f;
        positionOfIgl.y = positionOfIgl.y - 0.65f;
    }

    private void pushIgle()
    {
        Ray myRay = Camera.main.ScreenPointToRay(positionOfIgl);
        RaycastHit2D hit = Physics2D.Raycast(positionOfIgl, myRay.direction);

        gameObject.GetComponent<AudioSource>().Play();

        if (hit.collider != null)
        {
            if ((hit.collider.name == "VoodooDoll") || (hit.collider.name == "Voodu(Clone)"))
            {
                Instantiate(iglaObject, positionOfIgl, transform.rotation);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && HeadVoodoo.countOfIgls > 0)
        {
            // Both branches spend a needle, but only a click over a circle sets mouseDown.
            // vooduCircul reads mouseDown to complete that circle, and it stays set until the
            // button is released.
            if (mouseOnCircul) {
                HeadVoodoo.countOfIgls -= 1;
                mouseDown = true;
                chengePos();
                pushIgle();
            }
            else
            {
                chengePos();
                pushIgle();
                HeadVoodoo.countOfIgls -= 1;
            }
            }
            if (Input.GetMouseButtonUp(0))
            {
                mouseDown = false;
            }

        Vector3 targetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        targetPos.z = 0;
        targetPos.y -= 1;

        heading = targetPos - gameObject.transform.position;

        float sqd = heading.sqrMagnitude;

        // Beyond a squared distance of 1000 (about 31.6 units) the needle stays put. Within 1.5
        // (about 1.22 units) it aims at a point jittered up to 3 units each way and moves at half
        // speed, which makes it shake near the cursor.
        if (sqd < 1000) {
            Vector3 randPos = new Vector3(Random.Range(-3.0f, 3.0f), Random.Range(-3.0f, 3.0f), 0);
            if (sqd < 1.5f) {
                targetPos = targetPos + randPos;
                transform.position = Vector3.MoveTowards(gameObject.transform.position, targetPos, Time.deltaTime * 4);
            }
            else
            {
                transform.position = Vector3.MoveTowards(gameObject.transform.position, targetPos, Time.deltaTime * 8);
            }
        }
    }
}
