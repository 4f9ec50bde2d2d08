/*
 * Test target that loops a scripted timing exercise. It turns red and spawns a timing circle,
 * turns blue for a one-second hit window, and then either slides or stays put before resetting.
 * OnTouch turns it green, spawns a hit effect and sets hit only when a touch begins while state is
 * Hit. Without such a touch it turns gray when the window closes. Each pass of DoTestingMove runs
 * two rounds, the first ending in a ten-unit eased slide to the left and the second with no
 * movement, and then starts itself again.
 */
using UnityEngine;
using System.Collections;

public class TestTouchlet : ITouchAware
{
    public enum State
    {
        Start,
        Hit,
        Move,
        Stop
    }

    State state;
    bool hit;

    public Transform TimingCircleEffect;
    public Transform TouchletHitEffect;
    public float animDuration = 1;

    void Start ()
    {
        StartCoroutine(DoTestingMove());
    }

    IEnumerator DoTestingMove()
    {
        Vector3 initPos = transform.localPosition;
        Easing easing = Easing.Get();
        GetComponent<Renderer>().material.color = Color.red;
        state = State.Start;
        // Cleared before the first hit window so a tap from the last cycle does not count again.
        hit = false;

        GameObject circle = Instantiate(TimingCircleEffect, transform.localPosition, transform.localRotation).gameObject;
        ParticleSystem ps = circle.GetComponent<ParticleSystem>();
        // Scales particle playback so the circle's full duration spans animDuration; for example,
        // a 2 s effect with animDuration 1 plays at speed 2.
        ps.playbackSpeed = ps.duration / animDuration;

        yield return new WaitForSeconds(1.5f);

        state = State.Hit;
        GetComponent<Renderer>().material.color = Color.blue;

        yield return new WaitForSeconds(1);
        if(!hit)
        {
            GetComponent<Renderer>().material.color = Color.gray;
        }

        state = State.Move;
        float time = 0;
        Vector3 start = transform.localPosition;
        Vector3 change = Vector3.left * 10;
        while(time <= animDuration)
        {
            transform.localPosition = easing.VectorTween(Easing.Type.IN_SIN, time, start, change, animDuration);
            time += Time.deltaTime;
            yield return null;
        }

        state = State.Stop;
        yield return new WaitForSeconds(1);
        // hit is cleared between rounds so that the second round's window judges only its own
        // taps.
        hit = false;
        GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(1);
        GetComponent<Renderer>().enabled = true;
        state = State.Start;
        transform.localPosition = initPos;
        GetComponent<Renderer>().material.color = Color.red;
        ps = Instantiate(TimingCircleEffect, transform.localPosition, transform.localRotation).GetComponent<ParticleSystem>();
        ps.playbackSpeed = ps.duration / animDuration;

        yield return new WaitForSeconds(1.5f);
        GetComponent<Renderer>().material.color = Color.blue;
        state = State.Hit;

        yield return new WaitForSeconds(1);
        state = State.Stop;
        if(!hit)
        {
            GetComponent<Renderer>().material.color = Color.gray;
        }
        yield return new WaitForSeconds(1);
        GetComponent<Renderer>().enabled = false;
        transform.localPosition = initPos;

        yield return new WaitForSeconds(.5f);
        GetComponent<Renderer>().enabled = true;

        // A fresh coroutine starts the next pass, which re-reads localPosition after it was reset
        // to initPos.
        StartCoroutine(DoTestingMove());
    }

    public override bool OnTouch(TouchPhase phase, Vector2 position, RaycastHit hitInfo)
    {
        if (phase == TouchPhase.Began && state == State.Hit)
        {
            GetComponent<Renderer>().material.color = Color.green;
            Instantiate(TouchletHitEffect, transform.localPosition, transform.localRotation);
            hit = true;
        }
        return false;
    }
}
