using UnityEngine;

public enum PlatformDirection
{
    none, horizontal, vertical,circular
}
