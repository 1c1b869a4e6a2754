using UnityEngine;

public enum RatingTypes
{
    rate, reminder, norating
}
