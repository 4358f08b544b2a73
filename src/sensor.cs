/*
 * Holds a flag for each of the four box tags, all starting false.
 */
using System.Collections.Generic;
using UnityEngine;

public class sensor : MonoBehaviour
{
    [SerializeField]private Dictionary<string, bool> tagAvailability = new Dictionary<string, bool>
    {
        {"largeBox", false},
        {"longBox", false},
        {"smallBox", false},
        {"wideBox", false},
    };
}
