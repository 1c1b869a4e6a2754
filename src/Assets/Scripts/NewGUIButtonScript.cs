/*
 * Holds a button type; Start and the click handler are empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NewGUIButtonScript : MonoBehaviour
{
    public ButtonTypes buttonType;

    void Start()
    {
    }

    void OnBtnClick()
    {
    }
}
