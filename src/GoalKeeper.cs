/*
 * Moves the object up and down along its local x position, easing between lowerPosition and
 * higherPosition on a sine wave. The speed value sets the frequency.
 */
using UnityEngine;
using Hellmade.Sound;
using DG.Tweening;

public class GoalKeeper : MonoBehaviour
{
    public float lowerPosition;
    public float higherPosition;
    [Range(-10f, 10f)]
    public float speed;

    protected Transform m_KeeperTrf;

    protected Vector2 m_finalPosition;
    protected Vector2 m_initialPosition;

    private void Awake()
    {
        m_KeeperTrf = transform;

        m_finalPosition = new Vector2(m_KeeperTrf.localPosition.x, higherPosition);
        m_initialPosition = new Vector2(m_KeeperTrf.localPosition.x, lowerPosition);
    }

    private void Update()
    {
        // The sine wave from -1 to 1 is mapped to 0 to 1, so at time zero the keeper sits midway.
        m_KeeperTrf.localPosition = Vector3.Lerp(m_initialPosition, m_finalPosition, (Mathf.Sin(speed*Time.time) + 1) / 2);
    }    
}
