/*
 * Shows the closing panel once every level is done: OpenPanel activates it, writes run totals from
 * MainScript into the text and places the scroll rect, which FixedUpdate then moves upward and
 * wraps. Its two buttons go to LevelHudScript as level-select and rate actions.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PanelEndScript : MonoBehaviour
{
    public Text levelCleared;
	public Text endLevelText;

    public RectTransform contentViewer;
    public Button levelSelectButton;
    public Button rateButton;

    public void Start()
    {
        levelSelectButton.onClick.AddListener(()=>LevelHudScript.instance.SetControlUp(ButtonTypes.backToLevelSelect));
        rateButton.onClick.AddListener(()=>LevelHudScript.instance.SetControlUp(ButtonTypes.rateInGameAtEnd));
    }

    void SetTextContent()
    {
        // The totals come packed in vectors: gems in x, bullets fired in y and pickups in z, then
        // monsters killed in x and workers freed in y.
        Vector3 gemBullet = MainScript.instance.GetTotalGemBulletPickupValues();
        Vector2 enemyWorker = MainScript.instance.GetTotalEnemyWorkerValues();

        levelCleared.text = "Congratulations!!";

        endLevelText.text = String.Format("Well done!{0}{0}You have successfully completed all levels!{0}New levels will be made available soon!{0}{0}",System.Environment.NewLine);
        endLevelText.text += String.Format("Total gems collected : {0}{1}",gemBullet.x,System.Environment.NewLine);
        endLevelText.text += String.Format("Total pickups found : {0}{1}",gemBullet.z,System.Environment.NewLine);
        endLevelText.text += String.Format("Total bullets fired : {0}{1}",gemBullet.y,System.Environment.NewLine);
        endLevelText.text += String.Format("Total monsters killed : {0}{1}",enemyWorker.x,System.Environment.NewLine);
        endLevelText.text += String.Format("Total workers freed : {0}{1}",enemyWorker.y,System.Environment.NewLine);
        endLevelText.text += String.Format("{0}Thank you for playing Crystal Hunt!",System.Environment.NewLine);
        endLevelText.text += String.Format("{0}Please, support us by rating it.",System.Environment.NewLine);
    }




        /// <summary>
        /// Inside FixedUpdate, Time.deltaTime is the fixed step, so the text rises 12.5 units per
        /// second; past 500 it wraps to 70, not to the 150 set by OpenPanel.
        /// </summary>
        void FixedUpdate()
    {
        contentViewer.anchoredPosition += Vector2.up * 12.5f * Time.deltaTime;
        if (contentViewer.anchoredPosition.y > 500f)
        {
            contentViewer.anchoredPosition = new Vector2(0, 70);
        }
    }

	public void OpenPanel()
	{
		gameObject.SetActive(true);
		SetTextContent();
		contentViewer.anchoredPosition = new Vector2(0,150);
	}
}
