/*
 * Turns pointer enter and exit over a UI element into control down and up on the level HUD for
 * this button's buttonType, so hovering acts as pressing. Pointer up and down do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonScript : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerExitHandler, IPointerEnterHandler
{
    public ButtonTypes buttonType;
    private LevelHudScript levelHud; 
    public bool doMouseEnterExit = true;

    public void Start()
    {
        // The HUD is cached from its singleton in Start, so it must exist by then, and pointer
        // events that arrive before Start would reach a null levelHud.
        levelHud = LevelHudScript.instance;
    }

    public void OnPointerUp(PointerEventData data)
    {
        
    }

    public void OnPointerDown(PointerEventData data)
    {
        
    }

    public void OnPointerEnter(PointerEventData data)
    {
        if(doMouseEnterExit)
            levelHud.SetControlDown(buttonType);        
    }

    public void OnPointerExit(PointerEventData data)
    {
        if(doMouseEnterExit)
            levelHud.SetControlUp(buttonType);
    }
}
