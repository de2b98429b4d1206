/*
 * Drives the prize wheel: it writes each try's prize labels, spins the wheel's Rigidbody with a
 * push scaled by the luck RouletteManager supplies, and watches for the wheel to settle. Once it
 * stops, it raises the roulette-ends event. A moment later it freezes the body and asks
 * RouletteManager to resolve the prize, which in turn sets up the next try's labels.
 */
using UnityEngine;

public class Roulette : MonoBehaviour
{
    public Transform regularRouletteTrf;
    public SpriteRenderer rouletteSprite;

    Transform refStopper;

    Quaternion origRotation;
    Vector3 origPos;

    Vector3 forcePos;

    Rigidbody thisRgbd;

    bool isSpinning;


    TextMesh[] prizesList = new TextMesh[8];

    private void Awake()
    {
        thisRgbd = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        Random.InitState((int)System.DateTime.Now.Ticks);
        refStopper = transform.Find("Tope_0");
        // The push is applied at the stopper's x and y, with z forced to zero.
        forcePos = new Vector3(refStopper.position.x, refStopper.position.y, 0);

        EventsKF.OnRouletteSetPrizes += SetNextTryPrizes;
        EventsKF.OnRouletteStarts += Spin;

        prizesList = regularRouletteTrf.GetComponentsInChildren<TextMesh>();

        origRotation = regularRouletteTrf.localRotation;
        origPos = regularRouletteTrf.localPosition;
    }

    private void Start()
    {
        SetNextTryPrizes(0); 
    }

    private void OnDisable()
    {
        EventsKF.OnRouletteSetPrizes -= SetNextTryPrizes;
        EventsKF.OnRouletteStarts -= Spin;
    }

    void SetNextTryPrizes(int tryNumber)
    {
        RouletteTry rouletteTry = RouletteTriesManager.GetTryByIndex(tryNumber);

        for (int i = 0; i < rouletteTry.tryConfig.Count; i++)
        {
            // Prizes above zero show as grouped numbers, e.g. 1500 becomes "1,500" in an English
            // culture; zero or less shows translated text. prizesList must hold at least as many
            // labels as the config has entries.
            prizesList[i].text = rouletteTry.tryConfig[i].x > 0 ? rouletteTry.tryConfig[i].x.ToString("N0") : SentencesReader.instance.Translation(35);
        }

        ResetRotation();

    }

    void ResetRotation()
    {
        regularRouletteTrf.localRotation = origRotation;
        regularRouletteTrf.localPosition = origPos;
    }

    void Spin()
    {
        float luck = 0;
        thisRgbd.isKinematic = false;
        luck = transform.root.GetComponent<RouletteManager>().CalculateLuck();

        // A luck of 0.8 gives a force of 800 along the x axis.
        thisRgbd.AddForceAtPosition((Vector3.right * luck * 1000), forcePos);

        // The delay lets the wheel pick up speed; checking at once would find it near rest and end
        // the spin immediately.
        Invoke("SetIsSpinning", 0.5f);
    }
    private void SetIsSpinning()
    {
        isSpinning = true;
    }

    private void LateUpdate()
    {
        if (!isSpinning)
            return;

        // A squared magnitude under 0.01 means an angular speed below 0.1 radians per second.
        if (thisRgbd.angularVelocity.sqrMagnitude < 0.01f)
        {
            isSpinning = false;
            Invoke("EndOfSpin", 1.5f);
        }
    }

    void EndOfSpin()
    {
        EventsKF.CallRouletteEnds();

        // The half-second gap lets handlers of the ends event, such as the stopper recorders in
        // RoulettePrizes, report before the prize is read.
        Invoke("CallToCalculatePrizes", 0.5f);
    }

    void CallToCalculatePrizes()
    {
        thisRgbd.isKinematic = true;
        transform.root.GetComponent<RouletteManager>().CalculatePrize();
    }

}
