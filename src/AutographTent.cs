/*
 * Holds an autograph tent's display texts, its takings and its per-autograph price, 5 by default.
 */
using UnityEngine;

public class AutographTent : MonoBehaviour
{
    public string title;
    public string itemNameString;
    public int MoneyMade;
    public int autographPrice = 5;
}
