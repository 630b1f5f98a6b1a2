/*
 * Scrolls the car list by setting the local y of the cars RectTransform every frame. A one-finger
 * drag adds half its vertical movement to y, and the up and down arrow keys move it 5 units per
 * frame. y is then clamped to 0..yLimit, so -12 becomes 0.
 */
using UnityEngine;
public class CarSelectMenu : MonoBehaviour {
    public GameObject cars;
    public float y;
    Touch touch;
    public float yLimit = 1800;

    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        // Only a single moving touch counts, so multi-touch gestures are ignored.
        if (Input.touchCount == 1)
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                touch = Input.GetTouch(0);
                y += touch.deltaPosition.y * 0.5f;
            }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            y -= 5;
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            y += 5;
        }

        if (y >= 0 && y <= yLimit)
        {
            cars.GetComponent<RectTransform>().localPosition = new Vector3(0, y, 0);
        }
        else if (y < 0)
        {
            y = 0;
            cars.GetComponent<RectTransform>().localPosition = new Vector3(0, y, 0);
        }
        else if (y > yLimit)
        {
            y = yLimit;
            cars.GetComponent<RectTransform>().localPosition = new Vector3(0, y, 0);
        }
    }
}
