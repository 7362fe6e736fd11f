/*
 * Counts a timer down by scaled frame time while startCounter is set, borrowing a minute whenever
 * seconds reach zero and stopping at 0:00 when no minute is left.
 */
using UnityEngine;

public class TImerScript : MonoBehaviour
{
    public static TImerScript instance;
    public int minutes;
    public float seconds;
    public bool startCounter;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (startCounter)
        {
            seconds -= Time.deltaTime;
            if (seconds <= 0)
            {
                if (minutes > 0)
                {
                    minutes -= 1;
                    // Adds rather than sets, so the overshoot carries over: -0.01 seconds with 2
                    // minutes becomes 59.99 with 1 minute.
                    seconds += 60;
                }
                else
                {
                    seconds = 0;
                    startCounter = false;
                }
            }
        }
    }
}
