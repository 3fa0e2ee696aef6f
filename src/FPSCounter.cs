//
// class FPSCounter
//     - implement a FPS counter
//

using UnityEngine;
using System.Collections;

public class FPSCounter
{
    public float updateInterval = 0.5F;
    public float current;

    private float accum = 0; // FPS accumulated over the interval
    private int frames  = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    private float delta;

    public FPSCounter ()
    {
        timeleft = updateInterval;
    }

    /// <summary>
    /// A coroutine, since this class is not a MonoBehaviour; a MonoBehaviour has to run it.
    /// </summary>
    public IEnumerator Update ()
    {
        // The first frame's deltaTime is never counted.
        yield return null;

        while(true) {

            // Time.timeScale is 1.0f by default, which means 'realtime'. Setting it to 0 will
            // halt the game though, and Time.deltaTime would become 0 as well. This causing a
            // time-based animation to stop, which may be just what you conciously wanted if you
            // were implementing a pause feature.
            delta = Time.deltaTime;
            timeleft -= delta;
            // Adds that frame's rate: at 0.02 s per frame and timeScale 1 this adds 50.
            accum += Time.timeScale / delta;
            ++frames;

            // Interval ended - store the average and start new interval
            if( timeleft <= 0.0 )
            {
                // Mean of per-frame rates: frames of 0.01 s and 0.03 s give (100 + 33.3) / 2,
                // about 66.7.
                current = accum / frames;

                timeleft = updateInterval;
                accum = 0.0F;
                frames = 0;
            }

            yield return null;
        }
    }
}
