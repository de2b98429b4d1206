/*
 * A trigger on a character's child object. For CPU-controlled characters, a collider leaving it
 * clears the parent's m_readyToShoot flag. ShootReloading shows the hit effect, disables the
 * trigger for shootReloadTime seconds, then re-enables it and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;

public class ShootTrigger : MonoBehaviour
{
    public GameObject hitFx;

    private CharacterAction ca;
    private Collider2D thisColl;

    private Transform ballTrf;
    private void Awake()
    {
        thisColl = GetComponent<Collider2D>();
        // The parent object must carry a CharacterAction component.
        ca = transform.parent.GetComponent<CharacterAction>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (ca.isCpu)
        {
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (ca.isCpu)
        {
            ca.m_readyToShoot = false;
        }
    }

    IEnumerator ShootReloading()
    {
        if (hitFx) hitFx.SetActive(true);
        thisColl.enabled = false;       

        yield return new WaitForSeconds(ca.shootReloadTime);

        thisColl.enabled = true;
        ca.m_readyToShoot = false;
    }
}
