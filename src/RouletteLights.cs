/*
 * Animates the wheel's lamps: while idle the whole on-group blinks, and during a spin a single lit
 * lamp runs around the ring. The roulette start and end events switch between the two modes. Each
 * mode is driven by a repeating Invoke that is cancelled before the other begins.
 */
using UnityEngine;

public class RouletteLights : MonoBehaviour
{
    public GameObject onLightsGroup;
    public GameObject offLightsGroup;

    [SerializeField]
    SpriteRenderer[] onLights;
    [SerializeField]
    SpriteRenderer[] offLights;

    bool isSpinning;
    int lightIndex;
    int lastLightIndex;

    private void Awake()
    {
        onLights = onLightsGroup.transform.GetComponentsInChildren<SpriteRenderer>();
        offLights = offLightsGroup.transform.GetComponentsInChildren<SpriteRenderer>();
    }

    void OnEnable()
    {
        EventsKF.OnRouletteStarts += BeginOfTry;
        EventsKF.OnRouletteEnds += EndOfTry;
        InitLights();
    }

    void InitLights()
    {
        OnLightsGroupFirstState();

        // After one second the group toggles every 0.67 seconds.
        InvokeRepeating("WaitingForSpin", 1, 0.67f);
    }

    void OnLightsGroupFirstState()
    {
        onLightsGroup.SetActive(true);
        foreach (SpriteRenderer l in onLights)
        {
            l.gameObject.SetActive(true);
        }
    }

    private void OnDisable()
    {
        EventsKF.OnRouletteStarts -= BeginOfTry;
        EventsKF.OnRouletteEnds -= EndOfTry;
        // Cancels both repeating modes so no lamp timer keeps running while the object is
        // disabled.
        CancelInvoke();
    }

    void WaitingForSpin ()
    {
        if (onLightsGroup.activeSelf)
        {
            onLightsGroup.SetActive(false);
        }
        else
        {
            onLightsGroup.SetActive(true);
        }
    }

    void BeginOfTry()
    {
        isSpinning = true;
        CancelInvoke("WaitingForSpin");

        OnLightsGroupWhileInitState();

        InvokeRepeating("WhileSpinning", 0.2f, 0.2f);
    }

    void OnLightsGroupWhileInitState()
    {
        onLightsGroup.SetActive(true);
        foreach (SpriteRenderer l in onLights)
        {
            l.gameObject.SetActive(false);
        }

        // The chase starts from the last lamp and moves toward index zero.
        lightIndex = onLights.Length-1;
    }

    void WhileSpinning()
    {
        // The lamp lit on the previous tick sits one index higher, wrapping at the end. With 8
        // lamps and lightIndex 7, this tick turns on 7 and off 0; the next tick turns on 6 and off
        // 7.
        lastLightIndex = (lightIndex == (onLights.Length - 1)) ? 0 : lightIndex + 1;

        onLights[lightIndex].gameObject.SetActive(true);
        onLights[lastLightIndex].gameObject.SetActive(false);

        lightIndex--;
        lightIndex = lightIndex < 0 ? onLights.Length - 1 : lightIndex;
    }

    void EndOfTry()
    {
        isSpinning = false;
        CancelInvoke("WhileSpinning");

        // InitLights turns every lamp back on before the idle blink resumes.
        InitLights();
    }
}
