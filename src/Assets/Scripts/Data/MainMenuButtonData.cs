using UnityEngine;

public enum MainMenuButtonTypes
{
    options,start,quit,delete_data,sound,music,backtomain,closeCredits,showCredits,showRating,
    Rate_yes,
    Rate_maybe,Rate_no,
    menuPortal
}
