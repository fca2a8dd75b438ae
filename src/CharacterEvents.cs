/*
 * Charges the festival ticket once per visitor, the first time its collider enters a trigger
 * tagged FestivalEntrance; paid blocks any later charge.
 */
using UnityEngine;

public class CharacterEvents : MonoBehaviour
{

    private bool paid;
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("FestivalEntrance"))
        {
            if (!paid)
            {
                FestivalManager.AddMoneyTicket();
                paid = true;
            }
        }
    }
}
